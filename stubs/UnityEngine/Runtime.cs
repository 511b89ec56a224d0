// Stand-in for the rest of the Unity engine that the scripts use: time, screen, input (set by the
// host), the camera's orthographic projection, renderers and materials, sound, legacy animation,
// particles, logging, PlayerPrefs and Resources. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it: the mouse, touches, buttons and axes held this frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouseWasHeld;
		static Vector3 lastMousePosition;

		/// <summary>
		/// Only button 0 can report held here, unlike Unity, which also tracks the right and middle
		/// buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseHeld && !mouseWasHeld; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }

		internal static void Reset()
		{
			mouseHeld = mouseWasHeld = false;
			mousePosition = lastMousePosition = Vector3.zero;
			touches.Clear(); buttons.Clear(); axes.Clear();
		}

		/// <summary>Makes this frame's GUI event from the mouse.</summary>
		internal static void BeginFrame()
		{
			EventType type = EventType.Repaint;
			if (mouseHeld && !mouseWasHeld) type = EventType.MouseDown;
			else if (!mouseHeld && mouseWasHeld) type = EventType.MouseUp;
			else if (mouseHeld && mousePosition != lastMousePosition) type = EventType.MouseDrag;
			Event.current = new Event { type = type, mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y) };
		}

		internal static void EndFrame()
		{
			mouseWasHeld = mouseHeld;
			lastMousePosition = mousePosition;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, unlike Unity, which writes PlayerPrefs to
		/// disk so that they persist between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		/// <summary>The assets by path, as the host registers them.</summary>
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material() { }
		public Material(Material source)
		{
			color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
		/// <summary>Only the main texture ("_MainTex") is kept.</summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { mainTextureScale = scale; }
	}

	public class Font : Object
	{
		public Material material = new Material();
	}

	/// <summary>Shares its materials with the prefab it was copied from until material or materials is read: then it gets its own copies.</summary>
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[] { new Material() };
		[NonSerialized] bool instanced;
		public Material[] materials
		{
			get
			{
				if (!instanced) sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
				instanced = true;
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = (Material[])value.Clone(); instanced = false; }
		}
		public Material material
		{
			get { return materials[0]; }
			set { Material[] m = (Material[])sharedMaterials.Clone(); m[0] = value; sharedMaterials = m; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		[NonSerialized] float playedUntil;
		public void Play() { playedUntil = clip ? Time.time + clip.length : 0; }
		public bool isPlaying { get { return Time.time < playedUntil; } }
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float length = 1f;
		public float speed = 1f;
	}

	/// <summary>Legacy animation: a state per clip name; the playing state's time advances each frame.</summary>
	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] AnimationState playing;
		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				AnimationState s;
				// An unknown name creates a new state here, unlike Unity, whose indexer returns
				// null when the object has no clip of that name.
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		/// <summary>Switches to the named clip from its start; the clip already playing goes on.</summary>
		public void CrossFade(string name)
		{
			// The switch is immediate in this stub, unlike Unity, which fades over 0.3 seconds by
			// default while both clips are weighted.
			AnimationState s = this[name];
			if (s == playing) return;
			playing = s;
			s.time = 0;
		}
		public bool IsPlaying(string name) { return playing != null && playing.name == name; }
		internal void Advance(float deltaTime) { if (playing != null && enabled) playing.time += deltaTime * playing.speed; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera mainCamera { get { return Engine.Each<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Only the camera's position is used here, unlike Unity, which projects through the
			// camera's full transform and uses its field of view when the camera is perspective.
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * Aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * orthographicSize * Aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
		}
	}
}
