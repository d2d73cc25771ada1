// Stand-in for EasyTouch's EasyJoystick (the touch-controls library is not available here): an on-screen stick; JoystickValue is the stick's offset (-1..1 on each axis) times speed.
using UnityEngine;

public class EasyJoystick : MonoBehaviour {

	// Value of a full offset on each axis.
	public Vector2 speed = new Vector2(1f, 1f);

	Vector2 mAxis = Vector2.zero;

	public Vector2 JoystickValue {
		get { return new Vector2(mAxis.x * speed.x, mAxis.y * speed.y); }
	}

	// Holds the stick at offset (length at most 1); Vector2.zero lets it go (the host calls this;
	// no touch screen is read here).
	public void MoveStick (Vector2 offset) {
		Vector3 v = offset;
		mAxis = (v.magnitude > 1f) ? (Vector2)v.normalized : offset;
	}
}
