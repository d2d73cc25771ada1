// Stand-in for NGUI's UISprite (the UI library is not available here): a widget that shows one sprite of an atlas, chosen by name.
using UnityEngine;

public class UISprite : UIWidget {

	[SerializeField] string mSpriteName = "";
	// No atlas is loaded here, so a sprite's pixel size is the size the widget had (its local
	// scale) when it was first made pixel perfect; later calls bring it back to that size.
	[SerializeField] bool mSizeKnown;
	[SerializeField] Vector2 mPixelSize;

	public string spriteName {
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public override void MakePixelPerfect () {
		Transform t = transform;
		if (!mSizeKnown) {
			mPixelSize = new Vector2(Mathf.Round(t.localScale.x), Mathf.Round(t.localScale.y));
			mSizeKnown = true;
		}
		t.localScale = new Vector3(mPixelSize.x, mPixelSize.y, 1f);
		base.MakePixelPerfect();
	}
}
