using UnityEngine;

/// <summary>
/// An NPC walking back and forth along x, up to walkDistance either side of where it started,
/// at walkSpeed. It stands still while quest is set (the player is talking to it).
/// </summary>
public class NPCmover : MonoBehaviour {

	public bool quest;
	public float walkDistance;
	public float walkSpeed;

	private float startX;
	private int direction = 1;

	void Start () {
		startX = transform.position.x;
	}

	void Update () {
		if (quest) {
			return;
		}
		float x = transform.position.x + direction * walkSpeed * Time.deltaTime;
		if (x >= startX + walkDistance) {
			x = startX + walkDistance;
			direction = -1;
		} else if (x <= startX - walkDistance) {
			x = startX - walkDistance;
			direction = 1;
		}
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
}
