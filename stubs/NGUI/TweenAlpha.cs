// Stand-in for NGUI's TweenAlpha (the UI library is not available here): tweens the alpha of the UIPanel on its object, or else of its widget.
using UnityEngine;

public class TweenAlpha : UITweener {

	public float from = 1f;
	public float to = 1f;

	protected override void Sample (float factor) {
		float a = from * (1f - factor) + to * factor;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			panel.alpha = a;
			return;
		}
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
			widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.alpha = a;
	}
}
