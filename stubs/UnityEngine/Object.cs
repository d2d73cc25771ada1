// Stand-in for the Unity engine's Object (engine not available here): identity, destroy and
// instantiate. A destroyed object compares equal to null, as the engine documents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's base object. Each instance takes an id from a static counter, and the
	/// ==, != and bool operators treat a destroyed instance as null. Destroy and DestroyImmediate
	/// pass live objects to EngineHost. Instantiate passes them to Cloner, which rebuilds a
	/// GameObject's hierarchy, copies component fields with references remapped to the copies, and
	/// then wakes the new objects through EngineHost.
	/// </summary>
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID () { return id; }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object o) { return o is Object other ? this == other : (o == null && destroyed); }

		public override int GetHashCode () { return id; }

		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		public static Object Instantiate (Object original)
		{
			return Cloner.Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone (original, position, rotation);
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }

		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj))
				return;
			EngineHost.ScheduleDestroy (obj, t);
		}

		public static void DestroyImmediate (Object obj)
		{
			if (IsNull (obj))
				return;
			EngineHost.DestroyNow (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all [0] : null;
		}

		/// <summary>Objects and components of active objects in the scene (no prefabs, nothing destroyed).</summary>
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject go in EngineHost.LiveObjects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsAssignableFrom (typeof(GameObject)))
					found.Add (go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType (c))
						found.Add (c);
			}
			return found.ToArray ();
		}
	}

	/// <summary>
	/// Instantiate: copies a hierarchy with its components' serialized fields, as the engine does:
	/// engine components keep all their state, scripts their public and [SerializeField] fields of
	/// serializable types. References into the copied hierarchy point at the copies.
	/// </summary>
	static class Cloner
	{
		public static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject;
			if (original is Component)
				source = ((Component)original).gameObject;
			// Unity's Instantiate makes a new copy of any Object, including a ScriptableObject or
			// a material. This stub returns the very same instance for anything that is neither a
			// GameObject nor a Component.
			if (source == null)
				return original; // assets (clips, textures, materials) are shared
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (new RefEq ());
			List<GameObject> made = new List<GameObject> ();
			GameObject copy = CopyTree (source, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>> (map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			} else {
				copy.transform.position = source.transform.position;
				copy.transform.rotation = source.transform.rotation;
			}
			EngineHost.AwakenNew (made);
			return map [original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject (src.name, false);
			made.Add (go);
			map [src] = go;
			go.activeSelfFlag = src.activeSelfFlag;
			go.tagName = src.tagName;
			go.layer = src.layer;
			Transform t = go.transform;
			map [src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null)
				t.AttachTo (parent);
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance (c.GetType (), true);
				go.Attach (nc);
				map [c] = nc;
			}
			foreach (Transform child in src.transform.children.ToArray ())
				CopyTree (child.gameObject, t, map, made);
			return go;
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType (); t != typeof(Component) && t != null; t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engine) {
						if (f.IsDefined (typeof(NoCloneAttribute), false))
							continue;
					} else if (!Serialized (f))
						continue;
					object value = f.GetValue (src);
					f.SetValue (dst, value == null && !engine ? EmptyOf (f.FieldType, 0) : CopyValue (value, f.FieldType, map, 0, engine));
				}
			}
		}

		/// <summary>
		/// Gives a script's null serialized fields the values a saved scene or prefab holds: an empty
		/// string, array or list, a new serializable object.
		/// </summary>
		internal static void FillDefaults (Component c)
		{
			for (Type t = c.GetType (); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized (f) && f.GetValue (c) == null)
						f.SetValue (c, EmptyOf (f.FieldType, 0));
		}

		static object EmptyOf (Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance (t.GetElementType (), 0);
			if (typeof(Object).IsAssignableFrom (t) || depth > 7)
				return null;
			object made = Activator.CreateInstance (t, true);
			if (!(made is IList))
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (Serialized (f) && f.GetValue (made) == null)
						f.SetValue (made, EmptyOf (f.FieldType, depth + 1));
			return made;
		}

		static bool Serialized (FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined (typeof(NonSerializedAttribute), false))
				return false;
			if (!f.IsPublic && !f.IsDefined (typeof(SerializeField), false))
				return false;
			return Serializable (f.FieldType);
		}

		static bool Serializable (Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom (t))
				return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			if (t.IsArray)
				return t.GetArrayRank () == 1 && Serializable (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof(List<>))
				return Serializable (t.GetGenericArguments () [0]);
			return !t.IsGenericType && !t.IsAbstract && t.IsDefined (typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue (object value, Type type, Dictionary<Object, Object> map, int depth, bool engine)
		{
			if (value == null)
				return engine || type == null || !Serializable (type) ? null : EmptyOf (type, depth);
			Object uo = value as Object;
			if (!ReferenceEquals (uo, null)) {
				Object mapped;
				return map.TryGetValue (uo, out mapped) ? mapped : value;
			}
			if (value is string || value.GetType ().IsValueType)
				return value;
			if (value is Array) {
				Array a = (Array)value;
				Array n = Array.CreateInstance (a.GetType ().GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue (CopyValue (a.GetValue (i), a.GetType ().GetElementType (), map, depth + 1, engine), i);
				return n;
			}
			if (value is IList && value.GetType ().IsGenericType) {
				IList n = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object o in (IList)value)
					n.Add (CopyValue (o, null, map, depth + 1, engine));
				return n;
			}
			bool engineClass = value.GetType ().Assembly == typeof(Object).Assembly;
			if ((engine && !engineClass) || depth > 7)
				return value;
			object copy = Activator.CreateInstance (value.GetType (), true);
			foreach (FieldInfo f in value.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (engineClass ? !f.IsDefined (typeof(NoCloneAttribute), false) : Serialized (f))
					f.SetValue (copy, CopyValue (f.GetValue (value), f.FieldType, map, depth + 1, engineClass));
			return copy;
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals (Object a, Object b) { return ReferenceEquals (a, b); }
			public int GetHashCode (Object o) { return o.GetInstanceID (); }
		}
	}

	/// <summary>Marks an engine field that Instantiate must not copy (links to the owner).</summary>
	[AttributeUsage (AttributeTargets.Field)]
	sealed class NoCloneAttribute : Attribute
	{
	}
}

namespace UnityEngine
{
	/// <summary>A data asset: an Object that lives outside any scene.</summary>
	public class ScriptableObject : Object
	{
		/// <summary>
		/// Unity calls Awake and OnEnable on a ScriptableObject made this way. This stub only runs
		/// the type's constructor through Activator, so neither method is called.
		/// </summary>
		public static ScriptableObject CreateInstance (System.Type type) { return (ScriptableObject)System.Activator.CreateInstance (type, true); }

		public static T CreateInstance<T> () where T : ScriptableObject { return (T)CreateInstance (typeof(T)); }
	}
}
