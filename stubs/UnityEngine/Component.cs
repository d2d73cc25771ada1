// Stand-in for the Unity engine's Component and Behaviour (engine not available here): a part
// of a GameObject, with the shortcuts of Unity 3/4 and the enabled switch of behaviours.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Each shortcut forwards to the owning GameObject; Behaviour's enabled switch sends OnEnable
	/// or OnDisable only once the component has awoken, while its owner is active in the hierarchy
	/// and it is not destroyed.
	/// </summary>
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get { return owner; } }

		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner != null ? owner.name : base.name; }
			set {
				if (owner != null)
					owner.name = value;
				else
					base.name = value;
			}
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag (string tag) { return owner.CompareTag (tag); }

		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }

		public T GetComponentInChildren<T> () where T : Component { return owner.GetComponentInChildren<T> (); }

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T> (includeInactive); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }

		public void SendMessage (string methodName) { owner.SendMessage (methodName); }

		public void SendMessage (string methodName, object value) { owner.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && owner != null && owner.activeInHierarchy && !destroyed)
					Messages.Call (this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}
}
