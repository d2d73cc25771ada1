using UnityEngine;

/// <summary>
/// A level exit. The player walking in loads nextLevel and comes out at exit nextLevelExit of that
/// scene (its SceneControl.levelExits index). A player arriving here is placed offset along x from
/// it (SceneControl).
/// </summary>
public class LevelEnd : MonoBehaviour {

	public string nextLevel;
	public int nextLevelExit;
	public float offset;

	private bool leaving;

	void OnTriggerEnter (Collider other) {
		if (other.transform.tag == "Player" && !leaving) {
			leaving = true;
			Singleton.LoadNextLevel(nextLevel, nextLevelExit);
		}
	}
}
