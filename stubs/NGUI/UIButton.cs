// Stand-in for the game's modified copy of NGUI's UIButton (the UI library is not available here): tints its targets on hover and, when clicked, hands its message to a bpuGUI script.
using UnityEngine;

public class UIButton : MonoBehaviour {

	// The game's changes: a click calls buttonTarget.UIMessage(gameObject, buttonMessage).
	public string buttonMessage;
	public bpuGUI buttonTarget;

	// Objects whose widgets take the hover color; none means this object.
	public GameObject[] tweenTarget;
	public Color hover = new Color(0.75f, 1f, 0.5f, 1f);

	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mDefaultKnown;
	bool mTinted;

	// The color the targets show when not hovered; unless set, the first target widget's color.
	public Color defaultColor {
		get { InitDefaultColor(); return mDefaultColor; }
		set { mDefaultColor = value; mDefaultKnown = true; }
	}

	void Awake () {
		if (tweenTarget == null || tweenTarget.Length == 0)
			tweenTarget = new GameObject[] { gameObject };
	}

	void Start () {
		InitDefaultColor();
	}

	void InitDefaultColor () {
		if (mDefaultKnown)
			return;
		mDefaultKnown = true;
		if (tweenTarget != null) {
			foreach (GameObject target in tweenTarget) {
				UIWidget w = (target != null) ? target.GetComponent<UIWidget>() : null;
				if (w != null) {
					mDefaultColor = w.color;
					return;
				}
			}
		}
	}

	void SetTargetColor (Color c) {
		if (tweenTarget == null)
			return;
		foreach (GameObject target in tweenTarget) {
			UIWidget w = (target != null) ? target.GetComponent<UIWidget>() : null;
			if (w != null)
				w.color = c;
		}
	}

	// Sent by UICamera when the pointer enters or leaves the button; the gamepad cursor calls it too.
	public void OnHover (bool isOver) {
		if (!enabled)
			return;
		InitDefaultColor();
		SetTargetColor(isOver ? hover : mDefaultColor);
		mTinted = true;
	}

	// A button that has tinted its targets gives them back its default color when disabled.
	void OnDisable () {
		if (mTinted)
			SetTargetColor(mDefaultColor);
	}

	// Sent by UICamera when the button is pressed and released under the pointer.
	void OnClick () {
		if (enabled)
			SendMessage();
	}

	public void SendMessage () {
		if (buttonTarget != null) {
			buttonTarget.UIMessage(gameObject, buttonMessage);
		} else {
			print(name + " has no target for its button presses! This is a problem!");
		}
	}
}
