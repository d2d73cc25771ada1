// Stand-in for EasyTouch's EasyButton (the touch-controls library is not available here): an on-screen touch button; pressing it raises the static On_ButtonDown event with its buttonName.
using UnityEngine;

public class EasyButton : MonoBehaviour {

	public delegate void ButtonDownHandler (string buttonName);

	public static event ButtonDownHandler On_ButtonDown;

	public string buttonName = "";

	// A touch coming down on the button (the host calls this; no touch screen is read here).
	// An inactive or disabled button takes no touch.
	public void Press () {
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		if (On_ButtonDown != null)
			On_ButtonDown(buttonName);
	}
}
