// Stand-in for NGUI's TweenScale (the UI library is not available here): tweens the local scale from one size to another.
using UnityEngine;

public class TweenScale : UITweener {

	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample (float factor) {
		transform.localScale = from * (1f - factor) + to * factor;
	}
}
