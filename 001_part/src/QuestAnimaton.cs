using UnityEngine;

/// <summary>
/// On a mission accepted, the take-off animation plays where the player stood (the player itself
/// is hidden by AllInteractions).
/// </summary>
public class QuestAnimaton : MonoBehaviour {

	public GameObject takeOffAnimation;

	public void DoodleAnimation (Vector3 position) {
		GameObject takeOff = Instantiate(takeOffAnimation, position, takeOffAnimation.transform.rotation) as GameObject;
		if (takeOff.animation != null) {
			takeOff.animation.Play();
		}
	}
}
