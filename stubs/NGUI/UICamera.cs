// Stand-in for NGUI's UICamera (the UI library is not available here): on a UI camera, it turns the mouse or the first touch into the UI events (OnHover, OnPress, OnDrag, OnClick) sent to the object under the pointer.
using UnityEngine;
using System.Collections.Generic;

public class UICamera : MonoBehaviour {

	// A pointer (the mouse or a touch) as the events see it.
	public class MouseOrTouch {
		public Vector2 pos;				// screen position
		public Vector2 delta;			// movement since the last frame
		public GameObject current;		// object under the pointer
		public GameObject pressed;		// object the pointer went down on
	}

	// The camera and the pointer of the event being processed.
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;

	static List<UICamera> mList = new List<UICamera>();

	MouseOrTouch mMouse = new MouseOrTouch();
	MouseOrTouch mTouch = new MouseOrTouch();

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
		mMouse.pos = Input.mousePosition;
		if (currentCamera == null)
			currentCamera = GetComponent<Camera>();
	}

	void OnDestroy () {
		mList.Remove(this);
	}

	void Update () {
		Camera cam = GetComponent<Camera>();
		if (cam == null || !cam.enabled)
			return;
		currentCamera = cam;
		if (Input.touchCount > 0) {
			Touch t = Input.GetTouch(0);
			bool down = t.phase == TouchPhase.Began;
			bool up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			ProcessPointer(cam, mTouch, t.position, down, !up, up, false);
		} else {
			ProcessPointer(cam, mMouse, Input.mousePosition, Input.GetMouseButtonDown(0),
				Input.GetMouseButton(0), Input.GetMouseButtonUp(0), true);
		}
	}

	void ProcessPointer (Camera cam, MouseOrTouch p, Vector2 pos, bool down, bool held, bool up, bool hovers) {
		p.delta = down ? Vector2.zero : pos - p.pos;
		p.pos = pos;
		currentTouch = p;

		GameObject hit = Raycast(cam, pos);
		if (hovers && hit != p.current) {
			if (p.current != null)
				Notify(p.current, "OnHover", false);
			if (hit != null)
				Notify(hit, "OnHover", true);
		}
		p.current = hit;

		if (down) {
			p.pressed = hit;
			if (hit != null)
				Notify(hit, "OnPress", true);
		} else if (held && p.pressed != null && p.delta != Vector2.zero) {
			Notify(p.pressed, "OnDrag", p.delta);
		}

		if (up) {
			if (p.pressed != null) {
				Notify(p.pressed, "OnPress", false);
				if (p.pressed == hit)
					Notify(hit, "OnClick", null);
			}
			p.pressed = null;
			if (!hovers)
				p.current = null;
		}
		currentTouch = null;
	}

	// The first collider under the screen point that is on this camera's layer.
	GameObject Raycast (Camera cam, Vector2 pos) {
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(pos), out hit, Mathf.Infinity)) {
			GameObject go = hit.collider.gameObject;
			if (go.layer == gameObject.layer)
				return go;
		}
		return null;
	}

	static void Notify (GameObject go, string message, object arg) {
		if (go == null)
			return;
		if (arg == null)
			go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
