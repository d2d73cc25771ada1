// Stand-in for the Unity engine's Input (engine not available here): there are no devices, so
// buttons, keys, axes, the mouse, touches and joysticks read what the host set (EngineHost.Input.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Switches<string> buttons = new Switches<string> ();
		internal static readonly Switches<KeyCode> keys = new Switches<KeyCode> ();
		internal static readonly Switches<int> mouseButtons = new Switches<int> ();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		internal static Vector3 mouse;
		internal static Touch[] fingers = new Touch[0];
		internal static string[] joysticks = new string[0];

		/// <summary>True while the virtual button is held.</summary>
		public static bool GetButton (string buttonName) { return buttons.Held (buttonName); }

		/// <summary>True in the frame the virtual button went down.</summary>
		public static bool GetButtonDown (string buttonName) { return buttons.Down (buttonName); }

		/// <summary>True in the frame the virtual button was released.</summary>
		public static bool GetButtonUp (string buttonName) { return buttons.Up (buttonName); }

		/// <summary>The axis value the host set, 0 when none.</summary>
		public static float GetAxis (string axisName)
		{
			float value;
			return axes.TryGetValue (axisName, out value) ? value : 0f;
		}

		public static bool GetKeyDown (KeyCode key) { return keys.Down (key); }

		public static bool GetKeyUp (KeyCode key) { return keys.Up (key); }

		/// <summary>Button 0 is the left, 1 the right, 2 the middle button.</summary>
		public static bool GetMouseButton (int button) { return mouseButtons.Held (button); }

		public static bool GetMouseButtonDown (int button) { return mouseButtons.Down (button); }

		public static bool GetMouseButtonUp (int button) { return mouseButtons.Up (button); }

		/// <summary>In screen pixels, bottom left 0,0.</summary>
		public static Vector3 mousePosition { get { return mouse; } }

		public static int touchCount { get { return fingers.Length; } }

		public static Touch[] touches { get { return (Touch[])fingers.Clone (); } }

		public static Touch GetTouch (int index) { return fingers [index]; }

		public static string[] GetJoystickNames () { return (string[])joysticks.Clone (); }

		/// <summary>
		/// End of a frame: down and up last one frame, a tapped switch is released (its up shows in
		/// the next frame); touches that began or moved rest in place, ended ones are lifted.
		/// </summary>
		internal static void EndFrame ()
		{
			buttons.EndFrame ();
			keys.EndFrame ();
			mouseButtons.EndFrame ();
			List<Touch> left = new List<Touch> ();
			foreach (Touch t in fingers) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					continue;
				left.Add (new Touch (t.position, Vector2.zero, TouchPhase.Stationary));
			}
			fingers = left.ToArray ();
		}

		internal static void Reset ()
		{
			buttons.Clear ();
			keys.Clear ();
			mouseButtons.Clear ();
			axes.Clear ();
			mouse = Vector3.zero;
			fingers = new Touch[0];
			joysticks = new string[0];
		}
	}

	/// <summary>Held, down-this-frame and up-this-frame states of a set of buttons.</summary>
	sealed class Switches<T>
	{
		readonly HashSet<T> held = new HashSet<T> ();
		readonly HashSet<T> down = new HashSet<T> ();
		readonly HashSet<T> up = new HashSet<T> ();
		readonly HashSet<T> tapped = new HashSet<T> ();

		public bool Held (T id) { return held.Contains (id); }

		public bool Down (T id) { return down.Contains (id); }

		public bool Up (T id) { return up.Contains (id); }

		public void Press (T id)
		{
			if (held.Add (id))
				down.Add (id);
		}

		public void Release (T id)
		{
			tapped.Remove (id);
			if (held.Remove (id))
				up.Add (id);
		}

		public void Tap (T id)
		{
			Press (id);
			tapped.Add (id);
		}

		public void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
			foreach (T id in tapped) {
				held.Remove (id);
				up.Add (id);
			}
			tapped.Clear ();
		}

		public void Clear ()
		{
			held.Clear ();
			down.Clear ();
			up.Clear ();
			tapped.Clear ();
		}
	}

	public struct Touch
	{
		Vector2 touchPosition;
		Vector2 touchDelta;
		TouchPhase touchPhase;

		public Touch (Vector2 position, Vector2 deltaPosition, TouchPhase phase)
		{
			touchPosition = position;
			touchDelta = deltaPosition;
			touchPhase = phase;
		}

		/// <summary>In screen pixels, bottom left 0,0.</summary>
		public Vector2 position { get { return touchPosition; } }

		/// <summary>How far it moved since the last frame.</summary>
		public Vector2 deltaPosition { get { return touchDelta; } }

		public TouchPhase phase { get { return touchPhase; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>The keys the game reads (the engine's numbering is not needed here).</summary>
	public enum KeyCode
	{
		Return,
		Escape,
		Space,
		Period,
		G,
		P,
		UpArrow,
		DownArrow
	}
}
