// The host's side of the engine stand-in (its own API, not the engine's): what the engine would
// do around the game's scripts. The example program and the tests use it to build scenes, step
// frames, feed input and read the screen. Other parts live in EngineHost.*.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static bool makingPrefab;
		static readonly List<GameObject> live = new List<GameObject> ();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type> ();
		static List<Component> deferredAwake;

		internal static bool Building { get { return deferredAwake != null; } }
		static float fixedAccumulator;

		/// <summary>Real seconds that one Step lasts (scaled by Time.timeScale for game time).</summary>
		public static float frameTime = 0.02f;

		/// <summary>Every line written by Debug.Log and print, in order.</summary>
		public static readonly List<string> Log = new List<string> ();

		/// <summary>Exceptions thrown by the game's scripts (the engine logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception> ();

		/// <summary>When true, log lines are also written to standard output.</summary>
		public static bool echo = true;

		static partial void ResetPhysics ();
		static partial void PhysicsStep ();
		static partial void ResetInput ();
		static partial void EndFrameInput ();
		static partial void ResetGui ();
		static partial void BeginGui ();
		static partial void EndGui ();
		static partial void ResetMedia ();

		/// <summary>Forgets every object, scene, resource and setting (between tests).</summary>
		public static void Reset ()
		{
			foreach (GameObject go in live.ToArray ())
				foreach (GameObject g in go.Tree ()) {
					g.destroyed = true;
					foreach (Component c in g.components)
						c.destroyed = true;
				}
			live.Clear ();
			scenes.Clear ();
			destroyQueue.Clear ();
			Resources.assets.Clear ();
			Coroutines.Reset ();
			deferredAwake = null;
			fixedAccumulator = 0f;
			Time.scaledTime = Time.frameDelta = Time.realTime = Time.levelTime = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			frameTime = 0.02f;
			Application.levelName = "";
			Application.pendingLevel = null;
			Application.pendingOperation = null;
			Application.quitRequested = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			PlayerPrefs.Forget ();
			Log.Clear ();
			Exceptions.Clear ();
			ResetPhysics ();
			ResetInput ();
			ResetGui ();
			ResetMedia ();
		}

		/// <summary>Folders behind Application.dataPath and persistentDataPath (PlayerPrefs sits beside the latter).</summary>
		public static void SetDataPaths (string dataPath, string persistentDataPath)
		{
			Application.dataFolder = Application.Made (dataPath);
			Application.persistentFolder = Application.Made (persistentDataPath);
			PlayerPrefs.Forget ();
		}

		public static void SetPlatform (RuntimePlatform platform) { Application.platform = platform; }

		/// <summary>What a scene of that name holds: run when the game loads the level.</summary>
		public static void RegisterScene (string name, Action build) { scenes [name] = build; }

		/// <summary>An asset the game finds with Resources.Load/LoadAll under this path.</summary>
		public static void RegisterResource (string path, Object asset) { Resources.assets.Add (new KeyValuePair<string, Object> (path, asset)); }

		/// <summary>A prefab: not in the scene, its scripts do not run; Instantiate makes live copies.</summary>
		public static GameObject Prefab (string name, Transform parent = null)
		{
			makingPrefab = true;
			GameObject go;
			try {
				go = new GameObject (name);
			} finally {
				makingPrefab = false;
			}
			if (parent != null)
				go.transform.AttachTo (parent);
			return go;
		}

		/// <summary>Creates objects as a scene holds them: every Awake runs after the builder is done.</summary>
		public static void Build (Action build)
		{
			List<Component> outer = deferredAwake;
			deferredAwake = new List<Component> ();
			List<Component> pending = deferredAwake;
			try {
				build ();
			} finally {
				deferredAwake = outer;
			}
			foreach (Component c in pending)
				if (!c.destroyed && !c.awoken && c.owner.activeInHierarchy)
					Awaken (c);
		}

		/// <summary>Loads a level now, as the engine does for the first scene.</summary>
		public static void LoadScene (string name)
		{
			Application.pendingLevel = name;
			LoadPendingLevel ();
		}

		/// <summary>Runs frames: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, destroys, level loads.</summary>
		public static void Step (int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame ();
		}

		/// <summary>Steps frames until this much game time has passed.</summary>
		public static void Run (float seconds)
		{
			float end = Time.time + seconds;
			int guard = 0;
			while (Time.time < end && guard++ < 1000000)
				Frame ();
		}

		static void Frame ()
		{
			Time.realTime += frameTime;
			Time.frameDelta = frameTime * Time.timeScale;
			Time.scaledTime += Time.frameDelta;
			Time.levelTime += Time.frameDelta;
			RunStarts ();
			fixedAccumulator += Time.frameDelta;
			// Catch-up has no limit here: a long frameTime, or a high Time.timeScale, runs every
			// fixed step it owes in this frame. Unity instead caps a frame's delta at
			// Time.maximumDeltaTime, which also bounds how many FixedUpdate calls one frame makes.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime * 0.999f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try {
					Broadcast ("FixedUpdate");
					PhysicsStep ();
					Coroutines.Resume ("fixed");
				} finally {
					Time.inFixedStep = false;
				}
			}
			Broadcast ("Update");
			Coroutines.Resume ("update");
			Coroutines.RunInvokes ();
			Broadcast ("LateUpdate");
			BeginGui ();
			Broadcast ("OnGUI");
			EndGui ();
			Coroutines.Resume ("endOfFrame");
			// Here a destroy that is due takes effect only after OnGUI and the end-of-frame
			// coroutines. Unity documents that destruction is done after the current Update loop
			// but before rendering, so objects destroyed earlier in this frame still draw here
			// where Unity would already have removed them.
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray ())
				if (d.Value <= Time.time) {
					destroyQueue.Remove (d);
					DestroyNow (d.Key);
				}
			LoadPendingLevel ();
			EndFrameInput ();
		}

		static void LoadPendingLevel ()
		{
			string name = Application.pendingLevel;
			if (name == null)
				return;
			AsyncOperation op = Application.pendingOperation;
			Application.pendingLevel = null;
			Application.pendingOperation = null;
			foreach (GameObject go in live.ToArray ())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
					DestroyNow (go);
			Application.levelName = name;
			Time.levelTime = 0f;
			Action build;
			if (scenes.TryGetValue (name, out build))
				Build (build);
			else
				Debug.LogError ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			if (op != null)
				op.isDone = true;
		}

		static void RunStarts ()
		{
			for (int pass = 0; pass < 100; pass++) {
				bool any = false;
				foreach (GameObject go in live.ToArray ())
					foreach (Component c in go.components.ToArray ()) {
						Behaviour b = c as Behaviour;
						if (b == null || b.started || !b.awoken || !b.enabled || b.destroyed || !go.activeInHierarchy)
							continue;
						b.started = true;
						any = true;
						Messages.Call (b, "Start", null, false);
					}
				if (!any)
					return;
			}
		}

		static void Broadcast (string message)
		{
			foreach (GameObject go in live.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray ()) {
					Behaviour b = c as Behaviour;
					if (b != null && b.started && b.enabled && !b.destroyed && go.activeInHierarchy)
						Messages.Call (b, message, null, false);
				}
			}
		}

		// called by the rest of the stand-in

		internal static void Register (GameObject go) { live.Add (go); }

		internal static IEnumerable<GameObject> LiveObjects ()
		{
			foreach (GameObject go in live.ToArray ())
				if (!go.destroyed)
					yield return go;
		}

		internal static void Awaken (Component c)
		{
			if (deferredAwake != null) {
				deferredAwake.Add (c);
				return;
			}
			c.awoken = true;
			Messages.Call (c, "Awake", null, false);
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !b.destroyed && b.owner.activeInHierarchy)
				Messages.Call (b, "OnEnable", null, false);
		}

		internal static void AwakenNew (List<GameObject> made)
		{
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray ())
					if (!c.destroyed && !c.awoken && go.activeInHierarchy)
						Awaken (c);
		}

		internal static void ActivationChanged (List<GameObject> tree, bool[] was)
		{
			for (int i = 0; i < tree.Count; i++) {
				GameObject go = tree [i];
				if (go.isPrefab || go.destroyed)
					continue;
				bool now = go.activeInHierarchy;
				if (now && !was [i]) {
					foreach (Component c in go.components.ToArray ()) {
						if (!c.awoken)
							Awaken (c);
						else if (c is Behaviour && ((Behaviour)c).enabled)
							Messages.Call (c, "OnEnable", null, false);
					}
				} else if (!now && was [i]) {
					foreach (Component c in go.components.ToArray ())
						if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
							Messages.Call (c, "OnDisable", null, false);
					Coroutines.StopOn (go);
				}
			}
		}

		internal static void ScheduleDestroy (Object obj, float delay)
		{
			destroyQueue.Add (new KeyValuePair<Object, float> (obj, Time.time + delay));
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				List<GameObject> tree = go.Tree ();
				bool[] wasActive = new bool[tree.Count];
				for (int i = 0; i < tree.Count; i++)
					wasActive [i] = tree [i].activeInHierarchy;
				for (int i = 0; i < tree.Count; i++)
					foreach (Component c in tree [i].components.ToArray ())
						Retire (c, wasActive [i]);
				foreach (GameObject g in tree) {
					g.destroyed = true;
					Coroutines.StopOn (g);
					live.Remove (g);
				}
				go.transform.AttachTo (null);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) {
				Debug.LogError ("Destroying the transform component is not allowed.");
				return;
			}
			if (comp != null) {
				Retire (comp, comp.owner.activeInHierarchy);
				comp.owner.components.Remove (comp);
				if (comp is MonoBehaviour)
					Coroutines.Stop ((MonoBehaviour)comp, null);
				return;
			}
			obj.destroyed = true;
		}

		static void Retire (Component c, bool active)
		{
			if (c.destroyed)
				return;
			if (c.awoken && active && c is Behaviour && ((Behaviour)c).enabled)
				Messages.Call (c, "OnDisable", null, false);
			if (c.awoken)
				Messages.Call (c, "OnDestroy", null, false);
			c.destroyed = true;
		}

		internal static Type FindComponentType (string name)
		{
			Type found;
			if (componentTypes.TryGetValue (name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type t = a.GetType (name) ?? a.GetType ("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom (t)) {
					found = t;
					break;
				}
			}
			if (found != null)
				componentTypes [name] = found;
			return found;
		}

		internal static void Write (string line)
		{
			Log.Add (line);
			if (echo)
				Console.WriteLine (line);
		}

		internal static void ReportException (Exception e)
		{
			Exceptions.Add (e);
			Write ("Exception: " + e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}
