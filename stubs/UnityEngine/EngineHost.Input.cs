// The host's side of the input and screen stand-in (its own API, not the engine's): what the
// devices report. A press shows as down in the next frame the host steps; down and up last one frame.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>The virtual button goes down (GetButtonDown this frame) and stays held.</summary>
		public static void PressButton (string name) { Input.buttons.Press (name); }

		/// <summary>The held virtual button is let go (GetButtonUp this frame).</summary>
		public static void ReleaseButton (string name) { Input.buttons.Release (name); }

		/// <summary>Down this frame and released at its end, so GetButtonUp shows in the next frame.</summary>
		public static void TapButton (string name) { Input.buttons.Tap (name); }

		public static void PressKey (KeyCode key) { Input.keys.Press (key); }

		public static void ReleaseKey (KeyCode key) { Input.keys.Release (key); }

		public static void TapKey (KeyCode key) { Input.keys.Tap (key); }

		/// <summary>0 left, 1 right, 2 middle.</summary>
		public static void PressMouseButton (int button) { Input.mouseButtons.Press (button); }

		public static void ReleaseMouseButton (int button) { Input.mouseButtons.Release (button); }

		public static void TapMouseButton (int button) { Input.mouseButtons.Tap (button); }

		/// <summary>Input.GetAxis returns this until it is set again (0 for an axis never set).</summary>
		public static void SetAxis (string name, float value) { Input.axes [name] = value; }

		/// <summary>In screen pixels, bottom left 0,0.</summary>
		public static void SetMousePosition (Vector3 position) { Input.mouse = position; }

		/// <summary>
		/// The fingers on the screen. At the end of each frame a finger that began or moved rests
		/// (Stationary, no delta) and an ended or cancelled one is lifted, as on a device.
		/// </summary>
		public static void SetTouches (params Touch[] touches) { Input.fingers = (Touch[])touches.Clone (); }

		/// <summary>The connected joysticks (none by default).</summary>
		public static void SetJoystickNames (params string[] names) { Input.joysticks = (string[])names.Clone (); }

		/// <summary>The display size behind Screen.width/height and the cameras (1280x720 by default).</summary>
		public static void SetScreen (int width, int height) { Screen.SetResolution (width, height, Screen.fullScreen); }

		static partial void EndFrameInput ()
		{
			Input.EndFrame ();
		}

		/// <summary>Nothing pressed, no touches or joysticks, mouse at 0,0; the screen back to 1280x720 with the cursor shown.</summary>
		static partial void ResetInput ()
		{
			Input.Reset ();
			Screen.Reset ();
		}
	}
}
