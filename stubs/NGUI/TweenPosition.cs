// Stand-in for NGUI's TweenPosition (the UI library is not available here): tweens the local position from one point to another.
using UnityEngine;

public class TweenPosition : UITweener {

	public Vector3 from;
	public Vector3 to;

	protected override void Sample (float factor) {
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}
