// Stand-in for the Messenger library that the scripts use for global messages: listeners by
// message name, with no argument, one or two. Broadcast calls every listener of the message; a
// message with no listener does nothing.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

static class MessengerTable<D> where D : class
{
	static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void Add(string eventType, D handler)
	{
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		listeners[eventType] = Delegate.Combine(d, handler as Delegate);
	}

	public static void Remove(string eventType, D handler)
	{
		Delegate d;
		if (listeners.TryGetValue(eventType, out d)) listeners[eventType] = Delegate.Remove(d, handler as Delegate);
	}

	public static D Get(string eventType)
	{
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		return d as D;
	}
}

public static class Messenger
{
	public static void AddListener(string eventType, Callback handler) { MessengerTable<Callback>.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback handler) { MessengerTable<Callback>.Remove(eventType, handler); }
	public static void Broadcast(string eventType) { Callback c = MessengerTable<Callback>.Get(eventType); if (c != null) c(); }
}

public static class Messenger<T>
{
	public static void AddListener(string eventType, Callback<T> handler) { MessengerTable<Callback<T>>.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T> handler) { MessengerTable<Callback<T>>.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1) { Callback<T> c = MessengerTable<Callback<T>>.Get(eventType); if (c != null) c(arg1); }
}

public static class Messenger<T, U>
{
	public static void AddListener(string eventType, Callback<T, U> handler) { MessengerTable<Callback<T, U>>.Add(eventType, handler); }
	public static void RemoveListener(string eventType, Callback<T, U> handler) { MessengerTable<Callback<T, U>>.Remove(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { Callback<T, U> c = MessengerTable<Callback<T, U>>.Get(eventType); if (c != null) c(arg1, arg2); }
}
