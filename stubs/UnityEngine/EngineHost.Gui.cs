// Stand-in host API for the immediate-mode GUI (the stand-in's own, not the engine's): read the controls
// the last OnGUI pass drew, and queue clicks that the next pass's buttons answer.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	/// <summary>One control drawn in an OnGUI pass. rect is in screen (GUI) coordinates: origin at the
	/// top left, y down, group offsets applied.</summary>
	public class GuiDraw
	{
		public string kind;   // Button, Label, Box, Texture, Toggle, Slider
		public string text;   // the control's text ("" when none)
		public string image;  // name of the texture shown, or null
		public string style;  // name of the style ("" for DrawTexture)
		public Rect rect;
		public Color color;   // GUI.color when drawn
		public int depth;     // GUI.depth when drawn
		public float value;   // a slider's value, a toggle's 1 or 0
		internal Rect visible; // the part inside the open groups (where a point click reaches it)

		public override string ToString ()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			StringBuilder b = new StringBuilder ();
			b.Append (kind).Append (" [").Append (text).Append ("]");
			if (image != null)
				b.Append (" <").Append (image).Append (">");
			if (style != "")
				b.Append (" ").Append (style);
			b.Append (" (").Append (rect.x.ToString ("0.#", c)).Append (",").Append (rect.y.ToString ("0.#", c))
				.Append (" ").Append (rect.width.ToString ("0.#", c)).Append ("x").Append (rect.height.ToString ("0.#", c)).Append (")");
			if (kind == "Slider")
				b.Append (" =").Append (value.ToString ("0.###", c));
			else if (kind == "Toggle")
				b.Append (value != 0f ? " on" : " off");
			if (color.a < 1f)
				b.Append (" alpha ").Append (color.a.ToString ("0.##", c));
			return b.ToString ();
		}
	}

	public static partial class EngineHost
	{
		class QueuedClick
		{
			public string name;       // text or style name, or null for a point
			public Vector2 point;
			public bool textOnly;     // the last pass showed a control with this text: styles don't match
		}

		static List<GuiDraw> shownDraws = new List<GuiDraw> ();
		static List<GuiDraw> drawing = new List<GuiDraw> ();
		static readonly List<QueuedClick> queuedClicks = new List<QueuedClick> ();
		// Clicks being offered to the controls of the current pass.
		static readonly List<QueuedClick> passClicks = new List<QueuedClick> ();
		static bool lastClickMatched;

		/// <summary>The controls drawn by the last complete OnGUI pass, in drawing order.</summary>
		public static IList<GuiDraw> GuiDraws {
			get { return shownDraws.AsReadOnly (); }
		}

		/// <summary>True when the last click offered to an OnGUI pass was taken by a control.</summary>
		public static bool LastClickMatched {
			get { return lastClickMatched; }
		}

		/// <summary>Queues a click for the next OnGUI pass: the first button or toggle drawn whose text
		/// is textOrStyle takes it; when the last pass showed no control with that text, the first
		/// whose style has that name. Unmatched, it is dropped after that pass.</summary>
		public static void Click (string textOrStyle)
		{
			QueuedClick q = new QueuedClick ();
			q.name = textOrStyle;
			queuedClicks.Add (q);
		}

		/// <summary>Queues a click at a screen point (GUI coordinates: top left origin, y down): the
		/// first button, toggle or slider of the next pass whose visible rect holds it takes it.</summary>
		public static void ClickAt (Vector2 point)
		{
			QueuedClick q = new QueuedClick ();
			q.point = point;
			queuedClicks.Add (q);
		}

		/// <summary>The last pass as text, one control a line, e.g. "Button [New Game] button (10,60 200x40)".</summary>
		public static string GuiText ()
		{
			StringBuilder b = new StringBuilder ();
			foreach (GuiDraw d in shownDraws)
				b.Append (d.ToString ()).Append ('\n');
			return b.ToString ();
		}

		static partial void BeginGui ()
		{
			GUI.BeginPass ();
			drawing = new List<GuiDraw> ();
			passClicks.Clear ();
			foreach (QueuedClick q in queuedClicks) {
				if (q.name != null)
					foreach (GuiDraw d in shownDraws)
						if ((d.kind == "Button" || d.kind == "Toggle") && d.text == q.name)
							q.textOnly = true;
				passClicks.Add (q);
			}
			queuedClicks.Clear ();
		}

		static partial void EndGui ()
		{
			// Clicks no control took are dropped.
			if (passClicks.Count > 0)
				lastClickMatched = false;
			passClicks.Clear ();
			shownDraws = drawing;
			GUI.EndPass ();
		}

		static partial void ResetGui ()
		{
			GUI.Reset ();
			shownDraws = new List<GuiDraw> ();
			drawing = new List<GuiDraw> ();
			queuedClicks.Clear ();
			passClicks.Clear ();
			lastClickMatched = false;
		}

		internal static void RecordDraw (GuiDraw d)
		{
			drawing.Add (d);
		}

		// A button or toggle takes the first click of this pass that names it or falls inside it.
		internal static bool TakeClick (GuiDraw d)
		{
			for (int i = 0; i < passClicks.Count; i++) {
				QueuedClick q = passClicks [i];
				bool hit;
				if (q.name == null)
					hit = d.visible.Contains (q.point);
				else
					hit = (d.text == q.name || (!q.textOnly && d.style == q.name));
				if (hit) {
					passClicks.RemoveAt (i);
					lastClickMatched = true;
					return true;
				}
			}
			return false;
		}

		// A slider takes the first point click of this pass inside it.
		internal static bool TakePointClick (GuiDraw d, out Vector2 point)
		{
			for (int i = 0; i < passClicks.Count; i++) {
				QueuedClick q = passClicks [i];
				if (q.name == null && d.visible.Contains (q.point)) {
					passClicks.RemoveAt (i);
					lastClickMatched = true;
					point = q.point;
					return true;
				}
			}
			point = Vector2.zero;
			return false;
		}
	}
}
