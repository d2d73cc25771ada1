// Stand-in for the Unity engine's Transform (engine not available here): local position,
// rotation and scale under a parent, the world values derived from them, and the child list.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's Transform. Each transform keeps only its local position, rotation and
	/// scale, its parent and its child list. Every world value is computed on demand by walking up
	/// the parents.
	/// </summary>
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		[NoClone] Transform parentTransform;
		[NoClone] internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint (localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRot.eulerAngles; }
			set { localRot = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScl : Vector3.Scale (parentTransform.lossyScale, localScl); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPos = position;
				Quaternion worldRot = rotation;
				List<GameObject> tree = gameObject.Tree ();
				bool[] was = new bool[tree.Count];
				for (int i = 0; i < tree.Count; i++)
					was [i] = tree [i].activeInHierarchy;
				// Unity's parent setter also keeps the world scale. This stub restores only the
				// world position and rotation, so localScale stays as it was and the world scale
				// changes with the new parent.
				AttachTo (value);
				position = worldPos;
				rotation = worldRot;
				EngineHost.ActivationChanged (tree, was);
			}
		}

		internal void AttachTo (Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add (this);
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children [index]; }

		/// <summary>A child by name, or a path of names "a/b" below this transform.</summary>
		public Transform Find (string name)
		{
			Transform current = this;
			foreach (string part in name.Split ('/')) {
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string name) { return Find (name); }

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 inParent = localRot * Vector3.Scale (localScl, p) + localPos;
			return parentTransform == null ? inParent : parentTransform.TransformPoint (inParent);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint (p);
			Vector3 v = Quaternion.Inverse (localRot) * (inParent - localPos);
			return new Vector3 (Div (v.x, localScl.x), Div (v.y, localScl.y), Div (v.z, localScl.z));
		}

		static float Div (float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection (translation);
		}

		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z), Space.Self); }

		public void Rotate (Vector3 eulerAngles) { Rotate (eulerAngles, Space.Self); }

		public void Rotate (Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (eulerAngles);
			if (relativeTo == Space.Self)
				localRot = localRot * q;
			else
				rotation = q * rotation;
		}

		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z), Space.Self); }

		public void Rotate (Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis (angle, relativeTo == Space.Self ? TransformDirection (axis) : axis);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }

		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero)
				rotation = Quaternion.LookRotation (dir, worldUp);
		}
	}
}
