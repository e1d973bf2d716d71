// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI (GUI, GUIStyle, GUISkin), headless.
// Each call of a frame's OnGUI pass is recorded as a GUIDrawing in screen pixels; Button, Toggle and
// HorizontalSlider answer the frame's touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles)
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle();
		}
	}

	// One GUI call of the last frame. kind: "Label", "Button", "Toggle", "Slider", "Texture".
	public class GUIDrawing
	{
		public string kind;
		public string text;     // label/button/toggle text, texture name
		public string style;    // name of the GUIStyle passed, or null
		public float value;     // Toggle: 1 on / 0 off, Slider: its value (after this frame's touch)
		public Rect rect;       // screen pixels, top-left origin, after GUI.matrix and scroll views (clipped)
		public float alpha;     // GUI.color.a
		public bool enabled;    // GUI.enabled
		public override string ToString() => $"{kind} \"{text}\" {rect}";
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static Color color = Color.white;
		public static bool enabled = true;
		// What was drawn during the last completed frame's OnGUI pass.
		public static List<GUIDrawing> LastFrame = new List<GUIDrawing>();

		static List<GUIDrawing> frame = new List<GUIDrawing>();
		static readonly HashSet<int> usedTouches = new HashSet<int>();
		// Open scroll views: offset of their content (GUI units) and clip (screen pixels).
		static readonly Stack<(Vector2 offset, Rect clip)> scrolls = new Stack<(Vector2, Rect)>();

		internal static void BeginFrame()
		{
			frame = new List<GUIDrawing>();
			usedTouches.Clear();
			scrolls.Clear();
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			skin = null;
		}

		internal static void EndFrame()
		{
			LastFrame = frame;
		}

		static Vector2 Offset => scrolls.Count > 0 ? scrolls.Peek().offset : Vector2.zero;

		// The rect in screen pixels (GUI units moved by the open scroll view, then through the matrix).
		static Rect ToScreen(Rect r)
		{
			Vector2 o = Offset;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x + r.width, r.y + o.y + r.height, 0));
			return MinMax(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		}

		static Rect MinMax(float x0, float y0, float x1, float y1) => new Rect(x0, y0, Mathf.Max(0f, x1 - x0), Mathf.Max(0f, y1 - y0));

		static Rect Clip(Rect r)
		{
			if (scrolls.Count == 0) return r;
			Rect c = scrolls.Peek().clip;
			return MinMax(Mathf.Max(r.xMin, c.xMin), Mathf.Max(r.yMin, c.yMin), Mathf.Min(r.xMax, c.xMax), Mathf.Min(r.yMax, c.yMax));
		}

		// Records the call; null when a scroll view clips it away entirely.
		static GUIDrawing Record(string kind, Rect position, string text, GUIStyle style)
		{
			Rect r = Clip(ToScreen(position));
			if (r.width <= 0f || r.height <= 0f) return null;
			GUIDrawing d = new GUIDrawing { kind = kind, text = text, style = style?.name, rect = r, alpha = color.a, enabled = enabled };
			frame.Add(d);
			return d;
		}

		static Vector2 GuiPoint(Touch t) => new Vector2(t.position.x, Screen.height - t.position.y);

		// A touch that ends inside the drawing (each touch end presses one control only).
		static bool Pressed(GUIDrawing d)
		{
			if (d == null || !enabled) return false;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Ended && !usedTouches.Contains(i) && d.rect.Contains(GuiPoint(t)))
				{
					usedTouches.Add(i);
					return true;
				}
			}
			return false;
		}

		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

		public static bool Button(Rect position, string text) => Button(position, text, null);
		public static bool Button(Rect position, string text, GUIStyle style) => Pressed(Record("Button", position, text, style));

		public static bool Toggle(Rect position, bool value, string text) => Toggle(position, value, text, null);
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			GUIDrawing d = Record("Toggle", position, text, style);
			if (Pressed(d)) value = !value;
			if (d != null) d.value = value ? 1f : 0f;
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GUIDrawing d = Record("Slider", position, null, null);
			if (d == null) return value;
			for (int i = 0; enabled && i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				Vector2 p = GuiPoint(t);
				if ((t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) && d.rect.Contains(p))
				{
					value = Mathf.Lerp(leftValue, rightValue, (p.x - d.rect.x) / d.rect.width);
					break;
				}
			}
			d.value = value;
			return value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) return;
			Record("Texture", position, image.name, null);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) =>
			BeginScrollView(position, scrollPosition, viewRect, false, false);
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			// As in the engine, the scroll position stays within the content.
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, viewRect.xMin, Mathf.Max(viewRect.xMin, viewRect.xMax - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, viewRect.yMin, Mathf.Max(viewRect.yMin, viewRect.yMax - position.height));
			Rect clip = Clip(ToScreen(position));
			Vector2 o = Offset;
			scrolls.Push((new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y), clip));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (scrolls.Count > 0) scrolls.Pop();
		}
	}
}
