// Stand-in for the Unity engine's immediate-mode GUI (engine not available here): nothing is drawn; each
// control is recorded (EngineHost.GuiDraws) and a button answers a click the host queued.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill = 0
	}

	public enum EventType
	{
		Repaint = 7
	}

	// The GUI event that OnGUI is answering: the host runs one OnGUI pass a frame, its repaint.
	public sealed class Event
	{
		static readonly Event repaint = new Event ();

		public static Event current { get { return repaint; } }

		public EventType type { get { return EventType.Repaint; } }
	}

	public static class GUI
	{
		static GUISkin currentSkin;
		static Color currentColor = Color.white;
		static int currentDepth;
		// Open groups: their screen rects, innermost last. A control's rect is relative to the innermost one.
		static readonly List<Rect> groups = new List<Rect> ();

		public static GUISkin skin {
			get {
				if (currentSkin == null)
					currentSkin = GUISkin.Default;
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		// Tints every control drawn after it; kept with each recorded draw.
		public static Color color {
			get { return currentColor; }
			set { currentColor = value; }
		}

		// Sorting of the OnGUI scripts (lower is in front); kept with each recorded draw.
		public static int depth {
			get { return currentDepth; }
			set { currentDepth = value; }
		}

		public static bool Button (Rect position, string text)
		{
			return Button (position, text, skin.button);
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			GuiDraw d = Record ("Button", position, text, null, style);
			return EngineHost.TakeClick (d);
		}

		public static void Label (Rect position, string text)
		{
			Label (position, text, skin.label);
		}

		public static void Label (Rect position, string text, GUIStyle style)
		{
			Record ("Label", position, text, null, style);
		}

		public static void Label (Rect position, Texture image)
		{
			Record ("Label", position, "", image, skin.label);
		}

		public static void Box (Rect position, string text)
		{
			Box (position, text, skin.box);
		}

		public static void Box (Rect position, string text, GUIStyle style)
		{
			Record ("Box", position, text, null, style);
		}

		public static void Box (Rect position, Texture image)
		{
			Box (position, image, skin.box);
		}

		public static void Box (Rect position, Texture image, GUIStyle style)
		{
			Record ("Box", position, "", image, style);
		}

		// No style: the texture is drawn as it is.
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Record ("Texture", position, "", image, null);
		}

		// A click on the toggle (by its text, style or a point inside) flips the value.
		public static bool Toggle (Rect position, bool value, string text)
		{
			GuiDraw d = Record ("Toggle", position, text, null, skin.toggle);
			if (EngineHost.TakeClick (d))
				value = !value;
			d.value = value ? 1f : 0f;
			return value;
		}

		// A click at a point inside the slider moves it there (left edge = leftValue, right edge =
		// rightValue); the value is kept between the two ends.
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue)
		{
			GuiDraw d = Record ("Slider", position, "", null, skin.horizontalSlider);
			Vector2 point;
			if (EngineHost.TakePointClick (d, out point) && d.rect.width > 0f)
				value = leftValue + (point.x - d.rect.x) / d.rect.width * (rightValue - leftValue);
			float lo = Mathf.Min (leftValue, rightValue), hi = Mathf.Max (leftValue, rightValue);
			value = Mathf.Clamp (value, lo, hi);
			d.value = value;
			return value;
		}

		// Following controls are placed relative to the group's corner and clipped to it.
		public static void BeginGroup (Rect position)
		{
			groups.Add (ToScreen (position));
		}

		public static void EndGroup ()
		{
			if (groups.Count > 0)
				groups.RemoveAt (groups.Count - 1);
		}

		static Rect ToScreen (Rect r)
		{
			if (groups.Count == 0)
				return r;
			Rect g = groups [groups.Count - 1];
			return new Rect (r.x + g.x, r.y + g.y, r.width, r.height);
		}

		static GuiDraw Record (string kind, Rect position, string text, Texture image, GUIStyle style)
		{
			GuiDraw d = new GuiDraw ();
			d.kind = kind;
			d.text = text ?? "";
			d.image = image != null ? image.name : null;
			d.style = style != null && style.name != null ? style.name : "";
			d.rect = ToScreen (position);
			d.color = currentColor;
			d.depth = currentDepth;
			// What shows of the control: the part inside every open group.
			Rect clip = d.rect;
			foreach (Rect g in groups)
				clip = Intersect (clip, g);
			d.visible = clip;
			EngineHost.RecordDraw (d);
			return d;
		}

		static Rect Intersect (Rect a, Rect b)
		{
			float x0 = Mathf.Max (a.x, b.x), y0 = Mathf.Max (a.y, b.y);
			float x1 = Mathf.Min (a.x + a.width, b.x + b.width), y1 = Mathf.Min (a.y + a.height, b.y + b.height);
			return new Rect (x0, y0, Mathf.Max (0f, x1 - x0), Mathf.Max (0f, y1 - y0));
		}

		// Start of a frame's GUI pass: the engine begins each pass with the default skin, white
		// colour and no open group.
		internal static void BeginPass ()
		{
			currentSkin = null;
			currentColor = Color.white;
			groups.Clear ();
		}

		// End of the pass: groups left open are closed.
		internal static void EndPass ()
		{
			groups.Clear ();
		}

		internal static void Reset ()
		{
			BeginPass ();
			currentDepth = 0;
		}
	}
}
