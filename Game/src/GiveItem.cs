using UnityEngine;

/// <summary>
/// Drops pickups at its NPC: the reward of a mission (ItemToss) or, once, its own items
/// (GiveMyItems). Each is placed at tossOffset from the NPC and, if it has a rigidbody, thrown
/// with tossVelocity.
/// </summary>
public class GiveItem : MonoBehaviour {

	public GameObject[] items;
	public Vector3 tossOffset;
	public Vector3 tossVelocity;

	public void ItemToss (GameObject item) {
		GameObject tossed = Instantiate(item, transform.position + tossOffset, item.transform.rotation) as GameObject;
		if (tossed.rigidbody != null) {
			tossed.rigidbody.velocity = tossVelocity;
		}
	}

	public void GiveMyItems () {
		foreach (GameObject item in items) {
			ItemToss(item);
		}
	}
}
