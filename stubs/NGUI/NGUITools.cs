// Stand-in for NGUI's NGUITools (the UI library is not available here): the text helper the game calls.
using UnityEngine;

public static class NGUITools {

	// Removes NGUI's color codes from a text: [RRGGBB] (six hex digits) and [-].
	public static string StripSymbols (string text) {
		if (text == null)
			return null;
		for (int i = 0; i < text.Length; ) {
			if (text[i] == '[') {
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') {
					text = text.Remove(i, 3);
					continue;
				}
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text.Substring(i + 1, 6))) {
					text = text.Remove(i, 8);
					continue;
				}
			}
			++i;
		}
		return text;
	}

	static bool IsHex (string s) {
		foreach (char c in s)
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
				return false;
		return true;
	}
}
