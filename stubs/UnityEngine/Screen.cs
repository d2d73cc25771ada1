// Stand-in for the Unity engine's Screen (engine not available here): the size of a display that is
// not there (1280x720 unless the host or SetResolution changes it), the cursor flag and the modes.
namespace UnityEngine
{
	public static class Screen
	{
		const int defaultWidth = 1280, defaultHeight = 720;

		static int screenWidth = defaultWidth, screenHeight = defaultHeight;
		static bool cursorShown = true;
		static bool full;

		// the display modes, lowest first, as the engine lists them
		static readonly Resolution[] modes = {
			new Resolution (800, 600),
			new Resolution (1024, 768),
			new Resolution (1280, 720),
			new Resolution (1366, 768),
			new Resolution (1600, 900),
			new Resolution (1920, 1080)
		};

		public static int width { get { return screenWidth; } }

		public static int height { get { return screenHeight; } }

		public static bool showCursor {
			get { return cursorShown; }
			set { cursorShown = value; }
		}

		/// <summary>Set by SetResolution's last argument.</summary>
		public static bool fullScreen {
			get { return full; }
		}

		public static Resolution[] resolutions { get { return (Resolution[])modes.Clone (); } }

		public static void SetResolution (int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
			full = fullscreen;
		}

		internal static void Reset ()
		{
			screenWidth = defaultWidth;
			screenHeight = defaultHeight;
			cursorShown = true;
			full = false;
		}
	}

	public struct Resolution
	{
		int modeWidth, modeHeight;

		internal Resolution (int width, int height)
		{
			modeWidth = width;
			modeHeight = height;
		}

		public int width {
			get { return modeWidth; }
		}

		public int height {
			get { return modeHeight; }
		}
	}
}
