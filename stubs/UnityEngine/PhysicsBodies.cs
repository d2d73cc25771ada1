// Stand-in for the Unity engine's Rigidbody and colliders (engine not available here): a body moved
// by its velocity each fixed step, and box/sphere colliders whose world bounds the contact pass reads.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		Vector3 linearVelocity;
		Vector3 spin;
		Vector3 pendingForce;
		bool gravity = true;
		bool kinematic;
		float bodyMass = 1f;

		public Vector3 velocity {
			get { return linearVelocity; }
			set { linearVelocity = value; }
		}

		/// <summary>World-space spin in radians per second.</summary>
		public Vector3 angularVelocity {
			get { return spin; }
			set { spin = value; }
		}

		public bool useGravity {
			get { return gravity; }
			set { gravity = value; }
		}

		/// <summary>A kinematic body is not moved by velocity, gravity or forces.</summary>
		public bool isKinematic {
			get { return kinematic; }
			set { kinematic = value; }
		}

		public float mass {
			get { return bodyMass; }
			set { bodyMass = value; }
		}

		/// <summary>A continuous force (world space): it changes the velocity at the next fixed step by force / mass * step.</summary>
		public void AddForce (Vector3 force)
		{
			pendingForce += force;
		}

		/// <summary>AddForce with the force given in the body's local space.</summary>
		public void AddRelativeForce (Vector3 force)
		{
			pendingForce += transform.TransformDirection (force);
		}

		/// <summary>One fixed step: forces and gravity change the velocity, velocity moves the object.</summary>
		internal void Step (float dt)
		{
			Vector3 force = pendingForce;
			pendingForce = new Vector3 (0f, 0f, 0f);
			if (kinematic)
				return;
			if (bodyMass > 0f)
				linearVelocity += force / bodyMass * dt;
			if (gravity)
				linearVelocity += Physics.gravity * dt;
			Transform t = transform;
			t.position += linearVelocity * dt;
			float rate = spin.magnitude;
			if (rate > 0f)
				t.Rotate (spin / rate, (float)(rate * dt * 180.0 / Math.PI), Space.World);
		}
	}

	public class Collider : Component
	{
		bool isEnabled = true;
		bool trigger;
		PhysicMaterial physicMaterial;

		/// <summary>A disabled collider takes no part in contacts or raycasts.</summary>
		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isTrigger {
			get { return trigger; }
			set { trigger = value; }
		}

		/// <summary>Kept for the game; the contact response uses the default material's friction whatever it holds.</summary>
		public PhysicMaterial material {
			get { return physicMaterial; }
			set { physicMaterial = value; }
		}

		/// <summary>The Rigidbody on this object or the nearest one up the hierarchy, else null.</summary>
		internal Rigidbody Body ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody body = t.GetComponent<Rigidbody> ();
				if (body != null)
					return body;
			}
			return null;
		}

		/// <summary>The world-space box that encloses the collider.</summary>
		internal virtual void WorldBox (out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}

		/// <summary>A live collider is enabled, not destroyed and on an active object.</summary>
		internal static bool Live (Collider c)
		{
			return c != null && c.isEnabled && c.gameObject.activeInHierarchy;
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 boxCenter = Vector3.zero;
		Vector3 boxSize = new Vector3 (1f, 1f, 1f);

		/// <summary>Centre of the box in the object's local space.</summary>
		public Vector3 center {
			get { return boxCenter; }
			set { boxCenter = value; }
		}

		/// <summary>Size of the box in the object's local space.</summary>
		public Vector3 size {
			get { return boxSize; }
			set { boxSize = value; }
		}

		// the box's eight corners in the world, and the axis-aligned box around them
		internal override void WorldBox (out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 half = boxSize * 0.5f;
			min = max = t.TransformPoint (boxCenter - half);
			for (int i = 1; i < 8; i++) {
				Vector3 w = t.TransformPoint (boxCenter + new Vector3 ((i & 1) == 0 ? -half.x : half.x,
					(i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				min = new Vector3 (Math.Min (min.x, w.x), Math.Min (min.y, w.y), Math.Min (min.z, w.z));
				max = new Vector3 (Math.Max (max.x, w.x), Math.Max (max.y, w.y), Math.Max (max.z, w.z));
			}
		}
	}

	public class SphereCollider : Collider
	{
		Vector3 sphereCenter = Vector3.zero;
		float sphereRadius = 0.5f;

		/// <summary>Radius in local space; the world radius uses the largest axis of the object's scale.</summary>
		public float radius {
			get { return sphereRadius; }
			set { sphereRadius = value; }
		}

		internal override void WorldBox (out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float scale = Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z)));
			float r = Math.Abs (sphereRadius) * scale;
			Vector3 c = transform.TransformPoint (sphereCenter);
			min = new Vector3 (c.x - r, c.y - r, c.z - r);
			max = new Vector3 (c.x + r, c.y + r, c.z + r);
		}
	}

	/// <summary>A physic material asset (friction, bounce); only carried by colliders here.</summary>
	public class PhysicMaterial : Object
	{
	}
}
