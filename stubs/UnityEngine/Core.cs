// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, and Engine, the host's side of it (scene, frames, messages,
// coroutines). In memory only; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = a, bLive = b;
			if (!aLive || !bLive) return !aLive && !bLive;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject source = component ? component.gameObject : (GameObject)original;
			GameObject copy = Engine.Clone(source, position, rotation);
			if (!component) return copy;
			return copy.components[source.components.IndexOf(component)];
		}

		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			// Destroys only a GameObject, and does so at once; Unity also destroys a component
			// passed here, and delays any destruction to the end of the frame.
			if (go) Engine.DestroyTree(go);
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool asset;
		public string tag = "Untagged";
		/// <summary>
		/// A plain field in this stub: changing it sends no OnDisable or OnEnable, unlike Unity,
		/// where deactivating an object disables its scripts.
		/// </summary>
		public bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.Assets;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!asset) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		internal bool activeInHierarchy { get { return active && !destroyed && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			// Gathers from inactive children as well, unlike Unity, whose GetComponentsInChildren
			// skips inactive objects unless asked to include them.
			Engine.Walk(this, go => found.AddRange(go.components.OfType<T>()));
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (asset || destroyed) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(b, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		/// <summary>Turning a live script off or on calls its OnDisable or OnEnable.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				// Sends OnEnable even on an inactive GameObject, whereas Unity sends it only to
				// scripts on active objects.
				if (b && Engine.behaviours.Contains(b)) Engine.Call(b, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine waitFor;
		internal float waitUntil;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.Step(c);
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}
	}

	public class Transform : Component
	{
		Vector3 _position;
		Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// A plain field: setting it neither turns nor moves the children, unlike Unity, where a
		/// parent's rotation carries its children.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		/// <summary>World position; setting it moves the children with it.</summary>
		public Vector3 position
		{
			get { return _position; }
			set
			{
				Vector3 delta = value - _position;
				_position = value;
				foreach (Transform child in children) child.position += delta;
			}
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent) _parent.children.Remove(this);
				_parent = value;
				if (value) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Matches direct children by name only; Unity's Find also takes a path such as a/b down
		/// the hierarchy.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	/// <summary>
	/// The host's side of the stand-in: the scene's objects, the frame loop, message dispatch by
	/// reflection, coroutines and cloning.
	/// </summary>
	public static class Engine
	{
		/// <summary>While true, new GameObjects are assets (prefabs): outside the scene, with no messages.</summary>
		public static bool Assets;
		public const float FixedStep = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Destroys the whole scene and sets time, input, settings and assets back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.transform.parent) DestroyTree(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.Reset();
			Physics.contacts.Clear();
			PlayerPrefs.DeleteAll();
			Resources.assets.Clear();
			Random.generator = new System.Random(1);
		}

		static List<Component> loading;

		/// <summary>Loads a scene as Unity does: the objects that build makes get Awake, then OnEnable, once all are there with their settings.</summary>
		public static void Load(Action build)
		{
			loading = new List<Component>();
			build();
			List<Component> added = loading;
			loading = null;
			Awaken(added);
		}

		internal static void Register(Component c)
		{
			if (!(c is MonoBehaviour) || c.gameObject.asset) return;
			if (loading != null) { loading.Add(c); return; }
			Awaken(new List<Component> { c });
		}

		static void Awaken(List<Component> added)
		{
			foreach (MonoBehaviour b in added.OfType<MonoBehaviour>()) behaviours.Add(b);
			foreach (MonoBehaviour b in added.OfType<MonoBehaviour>()) if (b) Call(b, "Awake", null, false);
			foreach (MonoBehaviour b in added.OfType<MonoBehaviour>()) if (b && b.enabled) Call(b, "OnEnable", null, false);
		}

		internal static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Runs the given number of frames.</summary>
		public static void Run(int frames)
		{
			for (int f = 0; f < frames; f++)
			{
				Time.deltaTime = FixedStep * Time.timeScale;
				Time.time += Time.deltaTime;
				Input.BeginFrame();
				StartNew();
				Phase("FixedUpdate");
				Phase("Update");
				foreach (Coroutine c in coroutines.ToArray())
				{
					// A coroutine is dropped only when its owner is destroyed; Unity also stops it
					// when the owner's GameObject is deactivated.
					if (!c.owner) { coroutines.Remove(c); continue; }
					if ((c.waitFor != null && !c.waitFor.done) || Time.time < c.waitUntil) continue;
					Step(c);
					if (c.done) coroutines.Remove(c);
				}
				Phase("LateUpdate");
				// Animations advance after LateUpdate here; Unity evaluates them between Update
				// and LateUpdate.
				foreach (Animation a in Each<Animation>()) a.Advance(Time.deltaTime);
				StartNew();
				// Physics steps once per frame after LateUpdate here, whereas Unity steps it right
				// after each FixedUpdate.
				Physics.Simulate(Time.deltaTime);
				Phase("OnGUI");
				Input.EndFrame();
			}
		}

		/// <summary>Start for the live behaviours that have not had it: before their first update or physics message.</summary>
		static void StartNew()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!Live(b) || b.started) continue;
				b.started = true;
				MethodInfo start = Find(b.GetType(), "Start");
				if (start == null) continue;
				IEnumerator routine = Invoke(b, start, null) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
		}

		/// <summary>The program quits: the live behaviours get OnApplicationQuit.</summary>
		public static void Quit() { Phase("OnApplicationQuit"); }

		static void Phase(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b)) Call(b, method, null, false);
		}

		internal static IEnumerable<T> Each<T>() where T : Component
		{
			return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		internal static void Step(Coroutine c)
		{
			c.waitFor = null;
			if (!c.routine.MoveNext()) { c.done = true; return; }
			object current = c.routine.Current;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null) c.waitUntil = Time.time + wait.seconds;
			c.waitFor = current as Coroutine;
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message method if the behaviour has one; true when it has.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			if (p.Length == 0) { Invoke(b, m, null); return true; }
			if (!hasValue || (value != null && !p[0].ParameterType.IsInstanceOfType(value)))
			{
				Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": the parameter does not match");
				return true;
			}
			Invoke(b, m, new object[] { value });
			return true;
		}

		static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try { return m.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
		}

		internal static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, action);
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			if (go.transform.parent) go.transform.parent = null;
			Walk(go, o =>
			{
				// Only OnDisable is sent; Unity also sends OnDestroy to the scripts of an active
				// object when it is destroyed.
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
					if (!o.asset && b.enabled) Call(b, "OnDisable", null, false);
				foreach (Component c in o.components) c.destroyed = true;
				o.destroyed = true;
				objects.Remove(o);
			});
			behaviours.RemoveAll(b => !b);
		}

		/// <summary>A live copy of a GameObject and its children: public fields of scripts are copied, and all of the engine's own components' state but what is [NonSerialized].</summary>
		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			bool assets = Assets;
			Assets = false;
			List<Component> added = new List<Component>();
			GameObject copy = CloneTree(source, null, added);
			Assets = assets;
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Awaken(added);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, List<Component> added)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.parent = parent;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					bool engine = t.Namespace == "UnityEngine";
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((field.IsPublic || engine) && !field.IsNotSerialized) field.SetValue(n, field.GetValue(c));
				}
				copy.components.Add(n);
				added.Add(n);
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, added);
			return copy;
		}
	}
}
