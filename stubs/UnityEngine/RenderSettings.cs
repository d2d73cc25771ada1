// Stand-in for the Unity engine's RenderSettings, QualitySettings, Gizmos and SystemInfo (engine not
// available here): settings kept in memory; gizmos draw nothing.
using System.IO;

namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;

		static RenderSettings ()
		{
			ResetStatics ();
		}

		// A new scene's defaults.
		internal static void ResetStatics ()
		{
			fogColor = new Color (0.5f, 0.5f, 0.5f, 1f);
			fogStartDistance = 0f;
			fogEndDistance = 300f;
		}
	}

	public static class QualitySettings
	{
		static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		internal const int DefaultLevel = 3;
		internal static int level = DefaultLevel;

		// A copy of the level names, lowest first.
		public static string[] names {
			get { return (string[])levelNames.Clone (); }
		}

		// Indexes past either end give the nearest level.
		public static void SetQualityLevel (int index, bool applyExpensiveChanges)
		{
			level = Mathf.Clamp (index, 0, levelNames.Length - 1);
		}
	}

	// Editor drawing aids: nothing is drawn.
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine (Vector3 from, Vector3 to)
		{
		}

		public static void DrawRay (Vector3 from, Vector3 direction)
		{
		}

		public static void DrawWireCube (Vector3 center, Vector3 size)
		{
		}
	}

	public static class SystemInfo
	{
		// The machine's model as the firmware names it, or "Unknown".
		public static string deviceModel {
			get {
				try {
					string model = File.ReadAllText ("/sys/class/dmi/id/product_name").Trim ();
					if (model != "")
						return model;
				} catch (IOException) {
				} catch (System.UnauthorizedAccessException) {
				}
				return "Unknown";
			}
		}
	}
}
