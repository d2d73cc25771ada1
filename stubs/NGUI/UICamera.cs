// Stand-in for NGUI's UICamera (the UI library is not available here): the UI cameras, the current one and the pointer of the event being processed. The host sends the UI events (OnClick) itself.
using UnityEngine;
using System.Collections.Generic;

public class UICamera : MonoBehaviour {

	// A pointer (the mouse or a touch) as the events see it.
	public class MouseOrTouch {
		public Vector2 pos;				// screen position
	}

	// The camera and the pointer of the event being processed.
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;

	static List<UICamera> mList = new List<UICamera>();

	// The camera of the first UI camera.
	public static Camera mainCamera {
		get {
			foreach (UICamera uc in mList)
				if (uc != null && uc.enabled && uc.gameObject.activeInHierarchy)
					return uc.GetComponent<Camera>();
			return null;
		}
	}

	void Awake () {
		mList.Add(this);
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	void OnDestroy () {
		mList.Remove(this);
	}
}
