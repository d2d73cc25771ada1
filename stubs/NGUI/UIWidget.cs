// Stand-in for NGUI's UIWidget (the UI library is not available here): the base of the drawn UI elements, with a tint color, an alpha and a pivot.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour {

	// Which point of the widget sits on its transform's position.
	public enum Pivot {
		Center,
		Right,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha {
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public Pivot pivot {
		get { return mPivot; }
		set { mPivot = value; }
	}

	// Snaps the widget to whole pixels: its local position and its size (the local scale's x and y).
	public virtual void MakePixelPerfect () {
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = t.localScale;
		t.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
	}
}
