/*
 * Fades the main camera to black through its FadeToBlack component, then loads the next scene,
 * using the mobile scene name on Android and iPhone.
 */
using UnityEngine;

public class EndScene : MonoBehaviour {
	public string nextScene = "default";
	public string nextScene_mobile = "default mobile";
	

	public void FadeOut() {
		Camera.main.GetComponent<FadeToBlack>().fadeOut = true;
	}
	
	public void ChangeScene() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			Singleton.LoadLevel(nextScene_mobile);
		} else {
			Singleton.LoadLevel(nextScene);
		}
	}
}
