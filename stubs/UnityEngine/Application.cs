// Stand-in for the Unity engine's Application, Time, Resources, Debug and WWW (engine not
// available here). Scenes are not files: a level load runs what the host registered for its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		internal static string levelName = "";
		internal static string pendingLevel;
		internal static AsyncOperation pendingOperation;
		internal static string dataFolder;
		internal static string persistentFolder;

		/// <summary>
		/// Fixed at LinuxPlayer unless the host sets it, whereas Unity reports the platform the
		/// player really runs on.
		/// </summary>
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

		/// <summary>
		/// Always NotReachable in this stub; Unity reports the device's current connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static string loadedLevelName { get { return levelName; } }

		public static bool isLoadingLevel { get { return pendingLevel != null; } }

		/// <summary>Set by Quit: the host reads it and stops.</summary>
		public static bool quitRequested { get; internal set; }

		public static string dataPath {
			get { return dataFolder ?? (dataFolder = Made (Path.Combine (Directory.GetCurrentDirectory (), "UnityData", "Data"))); }
		}

		public static string persistentDataPath {
			get { return persistentFolder ?? (persistentFolder = Made (Path.Combine (Directory.GetCurrentDirectory (), "UnityData", "Persistent"))); }
		}

		/// <summary>Creates a data folder once, when it is first set or used.</summary>
		internal static string Made (string path)
		{
			Directory.CreateDirectory (path);
			return path;
		}

		/// <summary>Switches the scene at the end of this frame.</summary>
		public static void LoadLevel (string name)
		{
			pendingLevel = name;
			pendingOperation = null;
		}

		public static AsyncOperation LoadLevelAsync (string name)
		{
			pendingLevel = name;
			pendingOperation = new AsyncOperation ();
			return pendingOperation;
		}

		public static void Quit ()
		{
			// Unity closes the player here; this stub only raises quitRequested and logs a line.
			quitRequested = true;
			Debug.Log ("Application.Quit");
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	/// <summary>No network here: a request finishes at once with an error.</summary>
	public sealed class WWW
	{
		public readonly string url;

		public WWW (string url) { this.url = url; }

		/// <summary>
		/// Always true here; Unity's WWW stays false until the download has finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public static class Time
	{
		internal static float scaledTime, frameDelta, realTime, levelTime;
		internal static bool inFixedStep;

		public static float time { get { return scaledTime; } }

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale { get; set; } = 1f;

		public static float realtimeSinceStartup { get { return realTime; } }

		public static float timeSinceLevelLoad { get { return levelTime; } }
	}

	public static class Resources
	{
		internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>> ();

		public static Object Load (string path)
		{
			foreach (KeyValuePair<string, Object> a in assets)
				if (a.Key == path)
					return a.Value;
			return null;
		}

		/// <summary>Everything registered in the folder path (and below it).</summary>
		public static Object[] LoadAll (string path)
		{
			return LoadAll (path, typeof(Object));
		}

		public static Object[] LoadAll (string path, Type type)
		{
			string folder = path.TrimEnd ('/') + "/";
			List<Object> found = new List<Object> ();
			foreach (KeyValuePair<string, Object> a in assets)
				if ((a.Key.StartsWith (folder) || path == "") && type.IsInstanceOfType (a.Value))
					found.Add (a.Value);
			return found.ToArray ();
		}
	}

	public static class Debug
	{
		public static void Log (object message) { EngineHost.Write (message == null ? "Null" : message.ToString ()); }

		public static void LogWarning (object message) { EngineHost.Write ("Warning: " + message); }

		public static void LogError (object message) { EngineHost.Write ("Error: " + message); }

		/// <summary>
		/// The body is empty, so nothing is drawn, whereas Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Kept in memory and in one file beside (not inside) persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath {
			get { return Path.Combine (Path.GetDirectoryName (Application.persistentDataPath.TrimEnd ('/', '\\')), "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FilePath))
						foreach (string line in File.ReadAllLines (FilePath)) {
							int tab = line.IndexOf ('\t');
							if (tab > 0)
								values [Uri.UnescapeDataString (line.Substring (0, tab))] = Uri.UnescapeDataString (line.Substring (tab + 1));
						}
				}
				return values;
			}
		}

		internal static void Forget () { values = null; }

		public static bool HasKey (string key) { return Values.ContainsKey (key); }

		public static string GetString (string key) { return GetString (key, ""); }

		public static string GetString (string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue (key, out v) ? v : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Values [key] = value;
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add (Uri.EscapeDataString (kv.Key) + "\t" + Uri.EscapeDataString (kv.Value));
			// Every SetString rewrites the whole file, while Unity writes PlayerPrefs to disk only
			// on Save or when the application quits.
			File.WriteAllLines (FilePath, lines);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
