using UnityEngine;

/// <summary>
/// The "saved" popup on guiObject, shown and hidden by Singleton.
/// </summary>
public class SaveGui : MonoBehaviour {

	public TweenPosition saveTween;

	public void SavePopup (bool show) {
		saveTween.enabled = true;
		saveTween.Play(show);
	}
}
