using UnityEngine;

/// <summary>
/// A switch an NPC throws from its dialogue ("/switch"): it plays its own animation, if any, and
/// switches on the objects it is wired to.
/// </summary>
public class ThrowSwitch : MonoBehaviour {

	public GameObject[] switchedObjects;

	public void TurnItOn () {
		if (animation != null) {
			animation.Play();
		}
		foreach (GameObject go in switchedObjects) {
			go.SetActiveRecursively(true);
		}
	}
}
