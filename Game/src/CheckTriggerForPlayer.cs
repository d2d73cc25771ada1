using UnityEngine;

/// <summary>
/// Added by NotifyGUI to its child trigger: the player coming in or going out switches the
/// parent's NotifyGUI prompt on or off (active and notify).
/// </summary>
public class CheckTriggerForPlayer : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "Player") {
			SetNotify(true);
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.transform.tag == "Player") {
			SetNotify(false);
		}
	}

	// active stays on after leaving: NotifyGUI's OnGUI, which runs only while active, takes the
	// prompt down once notify is off.
	void SetNotify (bool near) {
		NotifyGUI notifyScript = transform.parent.GetComponent<NotifyGUI>();
		notifyScript.active = true;
		notifyScript.notify = near;
	}
}
