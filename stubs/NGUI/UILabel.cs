// Stand-in for NGUI's UILabel (the UI library is not available here): a widget that shows a text.
using UnityEngine;

public class UILabel : UIWidget {

	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
