// Stand-in for the Unity engine's Physics (engine not available here): gravity, raycasts against
// collider bounds, and the fixed-step pass that moves bodies, pushes them out of solid colliders and
// sends trigger/collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static readonly Vector3 defaultGravity = new Vector3 (0f, -9.81f, 0f);
		const int ignoreRaycastLayer = 2;
		// the default material's friction, and how deep a pushed-out body is left so that it still touches
		const float friction = 0.6f, skin = 0.001f;
		static Vector3 worldGravity = defaultGravity;

		// pairs touching at the end of the last fixed step, keyed by the two colliders' ids
		static Dictionary<long, Contact> touching = new Dictionary<long, Contact> ();

		public static Vector3 gravity {
			get { return worldGravity; }
			set { worldGravity = value; }
		}

		/// <summary>A ray of unlimited length from origin along direction.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Cast (origin, direction, float.PositiveInfinity, out hitInfo);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance)
		{
			return Cast (ray.origin, ray.direction, distance, out hitInfo);
		}

		/// <summary>
		/// Nearest live collider whose world box the ray enters within maxDistance. As the engine
		/// documents, a collider that holds the origin is not hit, and the Ignore Raycast layer is skipped.
		/// </summary>
		static bool Cast (Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit ();
			float length = direction.magnitude;
			if (length == 0f)
				return false;
			Vector3 dir = direction / length;
			float best = maxDistance;
			bool found = false;
			foreach (Collider c in LiveColliders ()) {
				if (c.gameObject.layer == ignoreRaycastLayer)
					continue;
				Vector3 min, max;
				c.WorldBox (out min, out max);
				float enter;
				if (!RayEnters (origin, dir, min, max, out enter) || enter > best)
					continue;
				best = enter;
				hitInfo = new RaycastHit (c);
				found = true;
			}
			return found;
		}

		// slab test: the distance at which the ray enters the box; false when it misses or starts inside
		static bool RayEnters (Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float enter)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool crosses = Slab (origin.x, dir.x, min.x, max.x, ref near, ref far)
				&& Slab (origin.y, dir.y, min.y, max.y, ref near, ref far)
				&& Slab (origin.z, dir.z, min.z, max.z, ref near, ref far);
			enter = near;
			return crosses && near >= 0f;
		}

		// narrows [near, far] to where the ray is between lo and hi on one axis
		static bool Slab (float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (d == 0f)
				return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max (near, Math.Min (t1, t2));
			far = Math.Min (far, Math.Max (t1, t2));
			return near <= far;
		}

		static List<Collider> LiveColliders ()
		{
			List<Collider> live = new List<Collider> ();
			foreach (Object o in Object.FindObjectsOfType (typeof(Collider))) {
				Collider c = (Collider)o;
				if (Collider.Live (c))
					live.Add (c);
			}
			return live;
		}

		/// <summary>
		/// The fixed step: hinge motors set their bodies' spin, every body on an active object moves
		/// and is pushed out of the solid colliders it sank into, then each pair of live colliders
		/// whose bounds overlap, where a Rigidbody is involved, gets its Enter/Stay messages, and
		/// pairs that came apart get Exit. A pair that ends because a collider was disabled,
		/// destroyed or deactivated is dropped without a message, as the engine does.
		/// </summary>
		internal static void Simulate (float dt)
		{
			foreach (Object o in Object.FindObjectsOfType (typeof(HingeJoint)))
				((HingeJoint)o).Drive ();
			foreach (Object o in Object.FindObjectsOfType (typeof(Rigidbody)))
				((Rigidbody)o).Step (dt);

			List<Collider> live = LiveColliders ();
			PushOut (live);
			Vector3[] mins = new Vector3[live.Count], maxs = new Vector3[live.Count];
			Rigidbody[] bodies = new Rigidbody[live.Count];
			for (int i = 0; i < live.Count; i++) {
				live [i].WorldBox (out mins [i], out maxs [i]);
				bodies [i] = live [i].Body ();
			}

			Dictionary<long, Contact> now = new Dictionary<long, Contact> ();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Rigidbody bi = bodies [i], bj = bodies [j];
					if (bi == null && bj == null)
						continue;
					if (bi != null && bi == bj)
						continue;
					if (!Overlap (mins [i], maxs [i], mins [j], maxs [j]))
						continue;
					bool trigger = live [i].isTrigger || live [j].isTrigger;
					// collisions need a body that the physics moves; triggers take any body
					if (!trigger && !Dynamic (bi) && !Dynamic (bj))
						continue;
					Contact c = live [i].GetInstanceID () < live [j].GetInstanceID ()
						? new Contact (live [i], live [j], trigger) : new Contact (live [j], live [i], trigger);
					now [c.Key] = c;
				}
			}

			Dictionary<long, Contact> before = touching;
			touching = now;
			foreach (Contact c in now.Values) {
				Contact old;
				if (!before.TryGetValue (c.Key, out old))
					c.Send ("Enter");
				else if (old.trigger == c.trigger)
					c.Send ("Stay");
				else {
					old.Send ("Exit");
					c.Send ("Enter");
				}
			}
			foreach (Contact old in before.Values)
				if (!now.ContainsKey (old.Key) && Collider.Live (old.a) && Collider.Live (old.b))
					old.Send ("Exit");
		}

		/// <summary>
		/// The only contact response: a non-kinematic body's solid collider sunk into a solid collider
		/// without a Rigidbody is pushed back out along the axis of least overlap, and its velocity
		/// into that surface is dropped; friction takes up to 0.6 of the dropped speed off its
		/// sliding along the surface. No solver beyond that.
		/// </summary>
		static void PushOut (List<Collider> live)
		{
			foreach (Collider mover in live) {
				Rigidbody body = mover.Body ();
				if (mover.isTrigger || !Dynamic (body))
					continue;
				foreach (Collider solid in live) {
					if (solid.isTrigger || solid.Body () != null)
						continue;
					Vector3 amin, amax, bmin, bmax, normal;
					mover.WorldBox (out amin, out amax);
					solid.WorldBox (out bmin, out bmax);
					if (!Overlap (amin, amax, bmin, bmax))
						continue;
					float depth = LeastOverlap (amin, amax, bmin, bmax, out normal);
					if (depth <= skin)
						continue;
					body.transform.position += normal * (depth - skin);
					float into = Vector3.Dot (body.velocity, normal);
					if (into >= 0f)
						continue;
					Vector3 slide = body.velocity - normal * into;
					float speed = slide.magnitude;
					body.velocity = speed > 0f ? slide * (Math.Max (0f, speed + into * friction) / speed) : slide;
				}
			}
		}

		/// <summary>How far box a must move to leave box b the shortest way, and the unit normal (from b toward a) along which.</summary>
		static float LeastOverlap (Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, out Vector3 normal)
		{
			float sx, sy, sz;
			float x = Shortest (amin.x, amax.x, bmin.x, bmax.x, out sx);
			float y = Shortest (amin.y, amax.y, bmin.y, bmax.y, out sy);
			float z = Shortest (amin.z, amax.z, bmin.z, bmax.z, out sz);
			if (y <= x && y <= z) {
				normal = new Vector3 (0f, sy, 0f);
				return y;
			}
			if (x <= z) {
				normal = new Vector3 (sx, 0f, 0f);
				return x;
			}
			normal = new Vector3 (0f, 0f, sz);
			return z;
		}

		// the shorter way out along one axis: its length, and its side (1 past b's top, -1 past its bottom)
		static float Shortest (float amin, float amax, float bmin, float bmax, out float side)
		{
			float up = bmax - amin, down = amax - bmin;
			side = up <= down ? 1f : -1f;
			return Math.Min (up, down);
		}

		internal static void Reset ()
		{
			worldGravity = defaultGravity;
			touching = new Dictionary<long, Contact> ();
		}

		static bool Dynamic (Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		static bool Overlap (Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x <= bmax.x && bmin.x <= amax.x
				&& amin.y <= bmax.y && bmin.y <= amax.y
				&& amin.z <= bmax.z && bmin.z <= amax.z;
		}

		/// <summary>Two touching colliders (a has the lower id) and whether they touch as a trigger.</summary>
		sealed class Contact
		{
			public readonly Collider a, b;
			public readonly bool trigger;

			public Contact (Collider a, Collider b, bool trigger)
			{
				this.a = a;
				this.b = b;
				this.trigger = trigger;
			}

			public long Key { get { return ((long)a.GetInstanceID () << 32) | (uint)b.GetInstanceID (); } }

			/// <summary>Sends OnTrigger{phase} or OnCollision{phase} to both sides.</summary>
			public void Send (string phase)
			{
				if (trigger) {
					Deliver (a, "OnTrigger" + phase, b);
					Deliver (b, "OnTrigger" + phase, a);
				} else {
					Deliver (a, "OnCollision" + phase, MakeCollision (a, b));
					Deliver (b, "OnCollision" + phase, MakeCollision (b, a));
				}
			}

			// to the collider's object, and to its body's object when the body sits on a parent
			static void Deliver (Collider receiver, string message, object argument)
			{
				if (!Collider.Live (receiver))
					return;
				GameObject go = receiver.gameObject;
				Rigidbody body = receiver.Body ();
				go.SendMessage (message, argument, SendMessageOptions.DontRequireReceiver);
				if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
					body.gameObject.SendMessage (message, argument, SendMessageOptions.DontRequireReceiver);
			}

			// what self sees: the other collider, with one contact whose normal points from other
			// toward self along the axis where the boxes overlap least
			static Collision MakeCollision (Collider self, Collider other)
			{
				Vector3 smin, smax, omin, omax, normal;
				self.WorldBox (out smin, out smax);
				other.WorldBox (out omin, out omax);
				LeastOverlap (smin, smax, omin, omax, out normal);
				return new Collision (other, new ContactPoint[] { new ContactPoint (normal) });
			}
		}
	}

	/// <summary>What a collision message hands over: the other side of the contact.</summary>
	public class Collision
	{
		readonly Collider otherCollider;
		readonly Rigidbody otherBody;
		readonly ContactPoint[] points;

		internal Collision (Collider other, ContactPoint[] contacts)
		{
			otherCollider = other;
			otherBody = other.Body ();
			points = contacts;
		}

		/// <summary>The Rigidbody that was hit, or null for a collider without one.</summary>
		public Rigidbody rigidbody { get { return otherBody; } }

		/// <summary>The object whose collider was hit.</summary>
		public GameObject gameObject { get { return otherCollider.gameObject; } }

		/// <summary>The hit Rigidbody's transform, else the hit collider's.</summary>
		public Transform transform { get { return otherBody != null ? otherBody.transform : otherCollider.transform; } }

		public ContactPoint[] contacts { get { return points; } }
	}

	public struct ContactPoint
	{
		readonly Vector3 contactNormal;

		internal ContactPoint (Vector3 normal)
		{
			contactNormal = normal;
		}

		/// <summary>Points away from the other collider.</summary>
		public Vector3 normal { get { return contactNormal; } }
	}

	public struct RaycastHit
	{
		readonly Collider hitCollider;

		internal RaycastHit (Collider collider)
		{
			hitCollider = collider;
		}

		public Collider collider { get { return hitCollider; } }
	}
}
