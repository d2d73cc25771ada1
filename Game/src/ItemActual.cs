using UnityEngine;

/// <summary>
/// A pickup in the world. When the player touches it, it gives its linked part, or else its
/// sparkValue of ink, or else (neither) it is a trophy and goes to the trophy list.
/// </summary>
public class ItemActual : MonoBehaviour {

	public Texture2D icon;
	public int sparkValue;
	public Item linkedItem;

	bool taken;

	void OnTriggerEnter (Collider other) {
		if (taken || other.transform.tag != "Player") {
			return;
		}
		taken = true;

		if (linkedItem != null) {
			Singleton.Instance.AddItem(linkedItem.gameObject);
		} else if (sparkValue > 0) {
			Singleton.deltaSparks += sparkValue;
			Singleton.sparks += sparkValue;
		} else {
			// Trophies are listed by prefab name (TrophyViewer loads "trophies/" + name).
			string trophyName = gameObject.name;
			if (trophyName.EndsWith("(Clone)")) {
				trophyName = trophyName.Substring(0, trophyName.Length - "(Clone)".Length);
			}
			Singleton.trophyList.Add(trophyName);
		}
		Destroy(gameObject);
	}
}
