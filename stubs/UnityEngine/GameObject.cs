// Stand-in for the Unity engine's GameObject (engine not available here): a named, tagged holder
// of components with a Transform, the Unity 3/4 activation calls and the scene searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeSelfFlag = true;
		internal bool isPrefab;
		internal bool keepOnLoad;
		internal string tagName = "Untagged";
		Transform ownTransform;
		/// <summary>
		/// Any int is accepted, while Unity rejects a layer outside 0..31 with an error.
		/// </summary>
		public int layer;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name) : this (name, EngineHost.makingPrefab)
		{
		}

		internal GameObject (string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			ownTransform = new Transform ();
			Attach (ownTransform);
			if (!prefab)
				EngineHost.Register (this);
		}

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public Transform transform { get { return ownTransform; } }

		public GameObject gameObject { get { return this; } }

		public string tag {
			get { return tagName; }
			// Any string is stored, while Unity throws for a tag that is not defined in its tag
			// manager.
			set { tagName = value; }
		}

		/// <summary>
		/// Compares plain strings, while Unity reports an error when the tag is not defined.
		/// </summary>
		public bool CompareTag (string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				if (!activeSelfFlag || destroyed)
					return false;
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Unity 3 form: reads activeInHierarchy, sets this object only.</summary>
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive (value); }
		}

		public void SetActive (bool value)
		{
			List<GameObject> tree = Tree ();
			bool[] was = ActiveStates (tree);
			activeSelfFlag = value;
			EngineHost.ActivationChanged (tree, was);
		}

		public void SetActiveRecursively (bool state)
		{
			List<GameObject> tree = Tree ();
			bool[] was = ActiveStates (tree);
			foreach (GameObject go in tree)
				go.activeSelfFlag = state;
			EngineHost.ActivationChanged (tree, was);
		}

		internal List<GameObject> Tree ()
		{
			List<GameObject> list = new List<GameObject> ();
			AddTree (list);
			return list;
		}

		void AddTree (List<GameObject> list)
		{
			list.Add (this);
			foreach (Transform child in ownTransform.children)
				child.gameObject.AddTree (list);
		}

		static bool[] ActiveStates (List<GameObject> tree)
		{
			bool[] states = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++)
				states [i] = tree [i].activeInHierarchy;
			return states;
		}

		// components

		public Component AddComponent (Type componentType)
		{
			if (componentType == typeof(Transform))
				return ownTransform;
			Component c = (Component)Activator.CreateInstance (componentType, true);
			Attach (c);
			if (isPrefab || EngineHost.Building)
				Cloner.FillDefaults (c);
			if (!isPrefab && activeInHierarchy)
				EngineHost.Awaken (c);
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		/// <summary>Adds a component by class name, engine or game class.</summary>
		public Component AddComponent (string className)
		{
			Type t = EngineHost.FindComponentType (className);
			if (t == null) {
				Debug.LogError ("AddComponent: no class named " + className);
				return null;
			}
			return AddComponent (t);
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public T GetComponent<T> () where T : Component { return GetComponent (typeof(T)) as T; }

		public Component[] GetComponents (Type type)
		{
			List<Component> list = new List<Component> ();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType (c))
					list.Add (c);
			return list.ToArray ();
		}

		/// <summary>Searches this object and then its children, depth first; active objects only.</summary>
		public Component GetComponentInChildren (Type type)
		{
			if (!activeInHierarchy && !isPrefab)
				return null;
			Component c = GetComponent (type);
			if (c != null)
				return c;
			foreach (Transform child in ownTransform.children) {
				c = child.gameObject.GetComponentInChildren (type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T> () where T : Component { return GetComponentInChildren (typeof(T)) as T; }

		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component> ();
			foreach (GameObject go in Tree ())
				if (includeInactive || isPrefab || go.activeInHierarchy)
					list.AddRange (go.GetComponents (type));
			return list.ToArray ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll (GetComponentsInChildren (typeof(T), includeInactive), c => (T)c);
		}

		// the Unity 3/4 component shortcuts
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		// messages

		public void SendMessage (string methodName) { SendMessage (methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, object value) { SendMessage (methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		public void SendMessage (string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray ())
				if (!c.destroyed && c is MonoBehaviour)
					received |= Messages.Call (c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// options is ignored and each object is sent DontRequireReceiver, so no missing-receiver
		/// error is ever logged, unlike Unity, which honours RequireReceiver.
		/// </summary>
		public void BroadcastMessage (string methodName, SendMessageOptions options)
		{
			foreach (GameObject go in Tree ())
				go.SendMessage (methodName, SendMessageOptions.DontRequireReceiver);
		}

		// searches over the active objects of the scene

		/// <summary>By name, or by path "a/b" from a root object.</summary>
		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.TrimStart ('/').Split (new char[] { '/' }, 2);
				foreach (GameObject go in EngineHost.LiveObjects ())
					if (go.transform.parent == null && go.name == parts [0] && go.activeInHierarchy) {
						Transform t = go.transform.Find (parts [1]);
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in EngineHost.LiveObjects ())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			GameObject[] all = FindGameObjectsWithTag (tag);
			return all.Length > 0 ? all [0] : null;
		}

		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject go in EngineHost.LiveObjects ())
				if (go.tagName == tag && go.activeInHierarchy)
					list.Add (go);
			return list.ToArray ();
		}
	}
}
