using UnityEngine;

/// <summary>
/// On a mission accepted, the take-off animation plays where the player stood (the player itself
/// is hidden by AllInteractions); when it has played, the mission goes through the customizer.
/// </summary>
public class QuestAnimaton : MonoBehaviour {

	public GameObject takeOffAnimation;

	public void DoodleAnimation (Vector3 position) {
		GameObject takeOff = Instantiate(takeOffAnimation, position, takeOffAnimation.transform.rotation) as GameObject;
		float length = 0f;
		if (takeOff.animation != null) {
			takeOff.animation.Play();
			length = takeOff.animation.clip.length;
		}
		Invoke("LaunchMission", length);
	}

	// As the pause menu's mission buttons launch a mission.
	void LaunchMission () {
		Application.LoadLevel("customizer");
		Singleton.flight = false;
		Singleton.customize = true;
		GameObject.Find("Singleton").GetComponent<Singleton>().PrepareLevel();
	}
}
