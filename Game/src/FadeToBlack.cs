/*
 * Draws a full-screen black texture whose alpha rises during a fade-out and falls during a
 * fade-in. The pause button is disabled while the screen is dark. Start begins a fade-in, and
 * other code sets fadeOut to darken the screen.
 */
using UnityEngine;

public class FadeToBlack : MonoBehaviour {
	public Texture2D blackTexture;
	Rect blackRect;
	public bool fadeOut;
	public bool fadeIn;
	public float alphaFadeValue;
	public float waitTime = 1.5f;
	GameObject guiObject;
	PauseMenuGui thePauseMenu;

	// Use this for initialization
	void Start () {
		fadeIn = true;
		// Alpha starts above 1 (1.5 by default) and drops by about 1 per second. The screen
		// therefore stays fully black for roughly half a second before it visibly lightens.
		alphaFadeValue = waitTime;
		guiObject = GameObject.Find("guiObject");

		if(guiObject != null) {
			thePauseMenu = guiObject.GetComponent<PauseMenuGui>();
			thePauseMenu.pauseButton.buttonMessage = "NoClick";
			thePauseMenu.pauseButton.enabled = false;
			thePauseMenu.pauseButtonTween.Play(true);
		}
	}
	public void FadeOut() {
		fadeOut = true;
	}

	void OnGUI () {
		// The GUI object is searched for again on each call until it is found, so a pause menu
		// that appears after Start is still picked up.
		if(guiObject == null) {
			guiObject = GameObject.Find("guiObject");
			if(guiObject != null) {
				if(thePauseMenu == null) {
					thePauseMenu = guiObject.GetComponent<PauseMenuGui>();
				}
			}
		}

		GUI.depth = 0;
		if(fadeOut) {
			alphaFadeValue += Mathf.Clamp01(Time.deltaTime / 1);
			GUI.color = new Color(0,0,0,alphaFadeValue);
			blackRect = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(blackRect, blackTexture,ScaleMode.StretchToFill, true, 10);
			if(thePauseMenu != null) {
				thePauseMenu.pauseButton.buttonMessage = "NoClick";
				thePauseMenu.pauseButton.enabled = false;
				thePauseMenu.pauseButtonTween.Play(true);
			}
		} if(fadeIn) {
			// The fade-in ends only once alpha falls below zero. The pause button comes back only
			// if guiObject exists, customize is off and its TutorialGui is not in a tutorial.
			if(alphaFadeValue >= 0) {
				alphaFadeValue -= Mathf.Clamp01(Time.deltaTime / 1);
			} else {
				fadeIn = false;
				print("fade in completed!");
				if(GameObject.Find("guiObject") != null) {
					if(Singleton.customize == false) {
						if(GameObject.Find("guiObject").GetComponent<TutorialGui>().inTutorial == false) {
							if(thePauseMenu != null) {
								thePauseMenu.pauseButton.buttonMessage = "Click";
								thePauseMenu.pauseButton.enabled = true;
								thePauseMenu.pauseButtonTween.Play(false);
							}
						}
					}
				}
			}
			GUI.color = new Color(0,0,0,alphaFadeValue);
			blackRect = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(blackRect, blackTexture,ScaleMode.StretchToFill, true, 10);
		}
	}
}
