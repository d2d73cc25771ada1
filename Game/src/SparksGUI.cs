using UnityEngine;

/// <summary>
/// The ink counter on guiObject: shows Singleton.shownSparks, spawns the spark a dead enemy drops,
/// and moves the counter out of the joystick's way when the controls change.
/// </summary>
public class SparksGUI : MonoBehaviour {

	public GameObject sparkPrefab;
	public UILabel sparksLabel;
	public TweenPosition joystickTween;

	/// <summary>
	/// Set when the control scheme changes; the counter tweens in for joystick controls and back
	/// for the others.
	/// </summary>
	static public bool needsJoystickTween = false;

	void Update () {
		sparksLabel.text = Singleton.shownSparks.ToString();

		if (needsJoystickTween) {
			needsJoystickTween = false;
			joystickTween.enabled = true;
			joystickTween.Play(Singleton.controls == "joystick");
		}
	}

	public void SpawnSpark (Vector2 position, int value) {
		Transform spark = PoolManager.Pools["SinglePool"].Spawn(sparkPrefab.transform, position, Quaternion.identity);
		spark.GetComponent<Spark>().sparkValue = value;
	}
}
