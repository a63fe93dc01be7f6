// Engine stand-in (not the engine, no renderer): the immediate-mode GUI, GUITexture, screen,
// input and camera that src/ calls. What a frame draws is recorded in Host.drawn so that the
// host can print it; clicks, keys and touches come from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleToFit }
	public enum TextAnchor { UpperLeft, MiddleCenter }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape, Alpha1 }

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public float fixedHeight;
		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
		// A style named by a string is the skin's style of that name.
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public class GUISkin : Object
	{
		public GUIStyle horizontalScrollbar = "horizontalscrollbar";
		public GUIStyle horizontalScrollbarThumb = "horizontalscrollbarthumb";
	}

	// OnGUI runs once a frame here, as the repaint.
	public enum EventType { Repaint }
	public class Event
	{
		public static readonly Event current = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class GUI
	{
		static readonly GUISkin builtin = new GUISkin { name = "builtin" };
		static GUISkin current;
		internal static Vector2? click;
		static Vector2 offset;
		static Rect? clip;

		public static GUISkin skin { get { return current ?? builtin; } set { current = value; } }
		// A disabled button is drawn but takes no click.
		public static bool enabled = true;

		internal static void BeginFrame()
		{
			Host.drawn.Clear();
			offset = Vector2.zero;
			clip = null;
		}

		// GUITextures are drawn by the engine, not by OnGUI; the click lasts one frame.
		internal static void EndFrame()
		{
			foreach (GUITexture g in Host.ActiveObjects().SelectMany(o => o.components.OfType<GUITexture>()).Where(g => g.enabled))
				Host.drawn.Add(new Drawn("guitexture", Name(g.texture), g.ScreenRect()));
			click = null;
		}

		static string Name(Object o) { return o ? o.name : "(none)"; }

		// Where a rect lands on screen inside the current scroll view, clipped to it.
		static bool Place(Rect r, out Rect s)
		{
			s = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			if (clip is Rect c)
			{
				float x0 = Math.Max(s.x, c.x), y0 = Math.Max(s.y, c.y);
				float x1 = Math.Min(s.x + s.width, c.x + c.width), y1 = Math.Min(s.y + s.height, c.y + c.height);
				if (x1 <= x0 || y1 <= y0) return false;
				s = new Rect(x0, y0, x1 - x0, y1 - y0);
			}
			return true;
		}

		static void Record(string kind, string what, Rect r)
		{
			if (Place(r, out Rect s)) Host.drawn.Add(new Drawn(kind, what, s));
		}

		public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }

		// True in the frame of a click inside it, for the first button drawn that holds the click.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (!Place(position, out Rect s)) return false;
			Host.drawn.Add(new Drawn("button", style.name, s));
			if (enabled && click is Vector2 p && s.Contains(p))
			{
				click = null;
				return true;
			}
			return false;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
			offset = new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			clip = position;
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			offset = Vector2.zero;
			clip = null;
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		// Its transform's x and y are fractions of the screen; the origin is the bottom left.
		internal Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return ScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y)); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 600;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> releaseAfterFrame = new HashSet<string>();
		static readonly HashSet<string> newlyHeld = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly List<Touch> pending = new List<Touch>();
		static Touch[] current = new Touch[0];

		internal static void Hold(string key)
		{
			if (held.Add(key)) newlyHeld.Add(key);
		}

		internal static void BeginFrame()
		{
			down.UnionWith(newlyHeld);
			newlyHeld.Clear();
			current = pending.ToArray();
			pending.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			held.ExceptWith(releaseAfterFrame);
			releaseAfterFrame.Clear();
			current = new Touch[0];
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// A plain perspective from the camera's transform over the whole screen; y counts up.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
			float depth = Math.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
			return new Vector3(Screen.width / 2f + local.x / depth * scale, Screen.height / 2f + local.y / depth * scale, local.z);
		}
	}
}
