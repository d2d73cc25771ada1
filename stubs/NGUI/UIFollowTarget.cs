// Stand-in for NGUI's UIFollowTarget (the UI library is not available here): keeps a UI object over the screen point of a world object, and hides its widgets while that object is off screen.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour {

	public Transform target;

	bool mVisible = true;

	void Update () {
		if (target == null)
			return;
		Camera gameCamera = Camera.main;
		Camera uiCamera = UICamera.mainCamera;
		if (gameCamera == null || uiCamera == null)
			return;
		Vector3 pos = gameCamera.WorldToViewportPoint(target.position);
		bool visible = pos.z > 0f && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;
		if (visible != mVisible) {
			mVisible = visible;
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
				w.enabled = visible;
		}
		if (visible) {
			transform.position = uiCamera.ViewportToWorldPoint(pos);
			Vector3 local = transform.localPosition;
			transform.localPosition = new Vector3(Mathf.Round(local.x), Mathf.Round(local.y), 0f);
		}
	}
}
