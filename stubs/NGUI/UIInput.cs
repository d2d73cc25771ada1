// Stand-in for NGUI's UIInput (the UI library is not available here): a text field; while selected it takes typed characters, and Enter submits it by sending OnSubmit to the scripts of its object.
using UnityEngine;

public class UIInput : MonoBehaviour {

	[SerializeField] string mText = "";
	bool mSelected;

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// Whether the field has the keyboard focus.
	public bool selected {
		get { return mSelected; }
		set { mSelected = value; }
	}

	// Typed characters, as NGUI's UICamera sends them: a backspace deletes the last character,
	// Enter (\n or \r) submits and unselects the field.
	void OnInput (string input) {
		if (!mSelected)
			return;
		foreach (char c in input) {
			if (c == '\b') {
				if (mText.Length > 0)
					mText = mText.Substring(0, mText.Length - 1);
			} else if (c == '\n' || c == '\r') {
				mSelected = false;
				gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
				return;
			} else if (c >= ' ') {
				mText += c;
			}
		}
	}
}
