// Stand-in for NGUI's UITextList (the UI library is not available here): a list of text lines shown in a label, keeping the newest maxEntries.
using UnityEngine;
using System.Collections.Generic;

public class UITextList : MonoBehaviour {

	// The label that shows the lines; none means a label on this object.
	public UILabel textLabel;
	public int maxEntries = 50;

	List<string> mLines = new List<string>();

	public void Add (string text) {
		mLines.Add(text);
		while (mLines.Count > maxEntries)
			mLines.RemoveAt(0);
		if (textLabel == null)
			textLabel = GetComponent<UILabel>();
		if (textLabel != null)
			textLabel.text = string.Join("\n", mLines.ToArray());
	}
}
