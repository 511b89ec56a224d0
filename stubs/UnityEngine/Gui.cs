// Stand-in for the Unity engine's immediate-mode GUI (GUI, Event, skins and styles) and the
// GUITexture and GUIText components. One event a frame, made from the host's mouse; buttons
// answer clicks, and nothing is drawn.
namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, mouseDown = 0, mouseUp = 1 }

	public class Event
	{
		public static Event current = new Event { type = EventType.Repaint };
		public EventType type;
		/// <summary>In GUI coordinates: y from the top, relative to the current window or scroll view.</summary>
		public Vector2 mousePosition;
	}

	public class GUIContent
	{
		public string text, tooltip;
		public Texture image;
		public GUIContent(string text) : this(text, null, string.Empty) { }
		public GUIContent(string text, Texture image) : this(text, image, string.Empty) { }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyle
	{
		public RectOffset border = new RectOffset();
		public float fixedWidth;
		/// <summary>8 pixels a character, 20 high.</summary>
		public Vector2 CalcSize(GUIContent content) { return new Vector2(8 * content.text.Length + border.left + border.right, 20 + border.top + border.bottom); }
	}

	public class GUISkin : Object
	{
		public GUIStyle window = new GUIStyle { border = new RectOffset { left = 8, right = 8, top = 18, bottom = 8 } };
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle GetStyle(string styleName) { return styleName == "window" ? window : styleName == "verticalScrollbar" ? verticalScrollbar : box; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin = new GUISkin();
		static readonly Vector2 Outside = new Vector2(-1e6f, -1e6f);

		/// <summary>True on the mouse-up event inside its rect.</summary>
		public static bool Button(Rect position, GUIContent content)
		{
			return Event.current.type == EventType.MouseUp && position.Contains(Event.current.mousePosition);
		}
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Box(Rect position, string text) { }

		/// <summary>Calls the window's function with the mouse relative to the window (and nowhere when outside it).</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Vector2 mouse = Event.current.mousePosition;
			Event.current.mousePosition = clientRect.Contains(mouse) ? mouse - new Vector2(clientRect.x, clientRect.y) : Outside;
			func(id);
			Event.current.mousePosition = mouse;
			return clientRect;
		}

		static System.Collections.Generic.Stack<Vector2> views = new System.Collections.Generic.Stack<Vector2>();
		/// <summary>A press or drag on the vertical scrollbar, skin.verticalScrollbar.fixedWidth wide at the right, scrolls in proportion.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Vector2 mouse = Event.current.mousePosition;
			views.Push(mouse);
			Rect bar = new Rect(position.xMax - skin.verticalScrollbar.fixedWidth, position.y, skin.verticalScrollbar.fixedWidth, position.height);
			bool onBar = viewRect.height > position.height && bar.Contains(mouse);
			if (onBar && (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseDrag))
				scrollPosition.y = Mathf.Clamp01((mouse.y - position.y) / position.height) * (viewRect.height - position.height);
			Event.current.mousePosition = position.Contains(mouse) && !onBar ? mouse - new Vector2(position.x, position.y) + scrollPosition : Outside;
			return scrollPosition;
		}
		public static void EndScrollView() { Event.current.mousePosition = views.Pop(); }
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
		/// <summary>The inset is placed at the object's position read as a viewport point.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position;
			Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return enabled && r.Contains(screenPosition);
		}
	}

	public class GUIText : Behaviour
	{
		public static Font defaultFont = new Font();
		public string text = string.Empty;
		public Material material;
		public Font font = defaultFont;
	}
}
