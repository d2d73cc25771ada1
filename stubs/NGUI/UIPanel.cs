// Stand-in for NGUI's UIPanel (the UI library is not available here): the group that draws the widgets under it; it keeps its clipping rectangle and the alpha it would draw them with.
using UnityEngine;

public class UIPanel : MonoBehaviour {

	// Clipping area in the panel's local space: center x, center y, width, height.
	public Vector4 clipRange;

	[SerializeField] float mAlpha = 1f;

	public float alpha {
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}
}
