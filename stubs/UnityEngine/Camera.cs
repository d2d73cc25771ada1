// Stand-in for the Unity engine's Camera (engine not available here): no rendering, only the
// projection between world, viewport and screen from its transform, field of view and the screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float fov = 60f;
		float near = 0.3f;
		Color background = new Color (0.192f, 0.302f, 0.475f, 0f);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Object o in FindObjectsOfType (typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.CompareTag ("MainCamera"))
						return c;
				}
				return null;
			}
		}

		/// <summary>Unity 3 name of Camera.main.</summary>
		public static Camera mainCamera { get { return main; } }

		/// <summary>Distance of the near plane, where ScreenPointToRay starts its rays.</summary>
		public float nearClipPlane {
			get { return near; }
		}

		public Color backgroundColor {
			get { return background; }
			set { background = value; }
		}

		/// <summary>The camera renders to the whole screen.</summary>
		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		/// <summary>Viewport (0..1 across the view, bottom left 0,0) and z the depth in world units in front of the camera.</summary>
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float halfWidth, halfHeight;
			HalfView (local.z, out halfWidth, out halfHeight);
			return new Vector3 (0.5f + 0.5f * local.x / halfWidth, 0.5f + 0.5f * local.y / halfHeight, local.z);
		}

		/// <summary>The world point at viewport x, y and z world units in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			float halfWidth, halfHeight;
			HalfView (position.z, out halfWidth, out halfHeight);
			Vector3 local = new Vector3 ((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Screen pixels (bottom left 0,0), z the depth in world units in front of the camera.</summary>
		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return ViewportToWorldPoint (new Vector3 (position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		/// <summary>A ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			Vector3 start = ScreenToWorldPoint (new Vector3 (position.x, position.y, near));
			return new Ray (start, start - transform.position);
		}

		// half the size of the view at the given depth
		void HalfView (float depth, out float halfWidth, out float halfHeight)
		{
			halfHeight = depth * (float)System.Math.Tan (fov * 0.5f * Mathf.Deg2Rad);
			halfWidth = halfHeight * pixelWidth / pixelHeight;
		}
	}
}
