// Stand-in for the Unity engine's Bounds (engine not available here): an axis-aligned box by center and size, as colliders report it.
using System;

namespace UnityEngine {
	public struct Bounds {
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size) {
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center {
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size {
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 extents {
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		// Faces count as inside.
		public bool Contains(Vector3 point) {
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		// True when the boxes overlap or touch.
		public bool Intersects(Bounds bounds) {
			Vector3 lo = min, hi = max, olo = bounds.min, ohi = bounds.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		// Distance along the ray to where it enters the box (0 when it starts inside); false when it misses.
		public bool IntersectRay(Ray ray, out float distance) {
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			double tNear = double.NegativeInfinity, tFar = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				double oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				double di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				double loi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				double hii = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-12) {
					if (oi < loi || oi > hii) {
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (loi - oi) / di, t2 = (hii - oi) / di;
				if (t1 > t2) {
					double t = t1;
					t1 = t2;
					t2 = t;
				}
				tNear = Math.Max(tNear, t1);
				tFar = Math.Min(tFar, t2);
			}
			if (tNear > tFar || tFar < 0.0) {
				distance = 0f;
				return false;
			}
			distance = (float)Math.Max(0.0, tNear);
			return true;
		}

		public override string ToString() {
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
