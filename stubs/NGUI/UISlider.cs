// Stand-in for the game's copy of NGUI's UISlider (the UI library is not available here): a 0..1 value set by code or by UpdateDrag (the point under the pointer), shown by the width of its foreground; each change is handed to a bpuGUI script like the game's UIButton does.
using UnityEngine;

public class UISlider : MonoBehaviour {

	// The bar that grows with the value (a child of the slider); its position is the value 0 point.
	public Transform foreground;
	// Length (x) and thickness (y) of the full bar; zero means the foreground's scale at start.
	public Vector2 fullSize = Vector2.zero;

	// A change calls sliderTarget.UIMessage(gameObject, sliderMessage).
	public bpuGUI sliderTarget;
	public string sliderMessage = "SliderChange";

	[SerializeField] float mValue = 1f;

	public float sliderValue {
		get { return mValue; }
		set {
			float v = Mathf.Clamp(value, 0f, 1f);
			if (v == mValue)
				return;
			mValue = v;
			UpdateForeground();
			if (sliderTarget != null)
				sliderTarget.UIMessage(gameObject, sliderMessage);
		}
	}

	void Awake () {
		if (fullSize == Vector2.zero && foreground != null)
			fullSize = new Vector2(foreground.localScale.x, foreground.localScale.y);
		UpdateForeground();
	}

	void UpdateForeground () {
		if (foreground != null && fullSize.x > 0f)
			foreground.localScale = new Vector3(fullSize.x * mValue, fullSize.y, 1f);
	}

	// Moves the value to the point of the bar under UICamera.currentTouch.
	public void UpdateDrag () {
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
		Vector3 normal = transform.rotation * Vector3.back;
		float facing = Vector3.Dot(ray.direction, normal);
		if (facing == 0f || fullSize.x <= 0f)
			return;
		float distance = Vector3.Dot(transform.position - ray.origin, normal) / facing;
		Vector3 local = transform.InverseTransformPoint(ray.origin + ray.direction * distance);
		float start = (foreground != null) ? foreground.localPosition.x : 0f;
		sliderValue = (local.x - start) / fullSize.x;
	}
}
