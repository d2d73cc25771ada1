// Stand-in for the Unity engine's Renderer, MeshRenderer and LineRenderer (engine not available here):
// nothing is drawn; a renderer holds its material and says whether a camera's view holds it.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material assigned;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// This renderer's own copy of its material, made on first use so that changing it leaves
		// the shared asset alone ("Name (Instance)"). With no material a blank default one is used.
		public Material material {
			get {
				if (assigned == null || assigned.instanceOf != this) {
					Material copy = assigned != null ? new Material (assigned) : new Material (Shader.Find ("Diffuse"));
					copy.name = (assigned != null ? assigned.name : "Default-Diffuse") + " (Instance)";
					copy.instanceOf = this;
					assigned = copy;
				}
				return assigned;
			}
			set { assigned = value; }
		}

		// Enabled, on an active object, and inside the view of an enabled camera (past its near
		// plane). The renderer's extent is a unit cube scaled by the object's scale.
		public bool isVisible {
			get {
				if (!isEnabled || gameObject == null || !gameObject.activeInHierarchy)
					return false;
				foreach (Object o in FindObjectsOfType (typeof(Camera))) {
					Camera cam = (Camera)o;
					if (cam.enabled && InView (cam))
						return true;
				}
				return false;
			}
		}

		bool InView (Camera cam)
		{
			Vector3 c = transform.position;
			Vector3 s = transform.lossyScale;
			Vector3 e = new Vector3 (Mathf.Abs (s.x), Mathf.Abs (s.y), Mathf.Abs (s.z)) * 0.5f;
			bool inFront = false;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			for (int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3 (c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
				Vector3 v = cam.WorldToViewportPoint (corner);
				if (v.z < cam.nearClipPlane)
					continue;
				inFront = true;
				minX = Mathf.Min (minX, v.x);
				maxX = Mathf.Max (maxX, v.x);
				minY = Mathf.Min (minY, v.y);
				maxY = Mathf.Max (maxY, v.y);
			}
			return inFront && maxX >= 0f && minX <= 1f && maxY >= 0f && minY <= 1f;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}
}
