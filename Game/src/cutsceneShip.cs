/*
 * Start copies the ship's four part slots once. Slots 0 to 2 go onto attachmentJoints 0 to 2, and
 * slot 3 is copied onto each of the eight wings. Every fallback copy gets an AdjustColor whose
 * newColor is black. When customizeTutorials[4] is set and a slot is empty, that slot stays bare
 * and its field stays null.
 */
using UnityEngine;

/// <summary>
/// Builds a still copy of the ship for cutscenes from the current ship, falling back to black
/// preview parts when a slot is empty and customizeTutorials[4] is not set.
/// </summary>
public class cutsceneShip : MonoBehaviour {
	/// <summary>
	/// Start needs wings to hold at least 8 entries and attachmentJoints at least 3, or the
	/// indexing throws.
	/// </summary>
	void Start () {
		// The size of 8 matches both wing loops below.
		smallWings = new GameObject[8];
		
		// One variable is reused for every AdjustColor added, and only its newColor is set.
		AdjustColor temp = null;
		if (Singleton.currentShip[0] != null) {
			// The copy spawns at the joint's world position with the source's local rotation taken
			// as a world rotation. Setting parent afterwards keeps that world pose.
			mainGun1 = Instantiate(Singleton.currentShip[0], attachmentJoints[0].position, Singleton.currentShip[0].transform.localRotation) as GameObject;
			mainGun1.transform.parent = attachmentJoints[0];
			// Current parts shrink to a fifth only when scaleDown is set; the preview fallback
			// always shrinks.
			if (scaleDown) {
				// For example, a part of scale (1,1,1) becomes (0.2,0.2,0.2) here.
				mainGun1.transform.localScale *= .2f;
			}
		} else if (!Singleton.customizeTutorials[4]) {
			mainGun1 = Instantiate(Singleton.previewShip[0], attachmentJoints[0].position, Singleton.previewShip[0].transform.localRotation) as GameObject;
			mainGun1.transform.parent = attachmentJoints[0];
			mainGun1.transform.localScale *= .2f;
			temp = mainGun1.AddComponent<AdjustColor>();
			temp.newColor = Color.black;
		}
		
		if (Singleton.currentShip[1] != null) {
			mainGun2 = Instantiate (Singleton.currentShip[1], attachmentJoints[1].position, Singleton.currentShip[1].transform.localRotation) as GameObject;
			mainGun2.transform.parent = attachmentJoints[1];
			if (scaleDown) {
				mainGun2.transform.localScale *= .2f;	
			}
			// Here the second gun is mirrored in x, unlike the z mirror used in play and in the
			// preview.
			mainGun2.transform.localScale = new Vector3 (-mainGun2.transform.localScale.x, mainGun2.transform.localScale.y, mainGun2.transform.localScale.z);
		} else if (!Singleton.customizeTutorials[4]) {
			mainGun2 = Instantiate (Singleton.previewShip[1], attachmentJoints[1].position, Singleton.previewShip[1].transform.localRotation) as GameObject;
			mainGun2.transform.parent = attachmentJoints[1];
			// This is the same fifth shrink as *= .2f in the other slots.
			mainGun2.transform.localScale = mainGun2.transform.localScale * .2f;
			temp = mainGun2.AddComponent<AdjustColor>();
			temp.newColor = Color.black;
		}
		
		if (Singleton.currentShip[2] != null) {
			specialAttachment = Instantiate (Singleton.currentShip[2], attachmentJoints[2].position, Singleton.currentShip[2].transform.localRotation) as GameObject;
			specialAttachment.transform.parent = attachmentJoints[2];
			if (scaleDown) {
				specialAttachment.transform.localScale *= .2f;
			}
		} else if (!Singleton.customizeTutorials[4]) {
			specialAttachment = Instantiate (Singleton.previewShip[2], attachmentJoints[2].position, Singleton.previewShip[2].transform.localRotation) as GameObject;
			specialAttachment.transform.parent = attachmentJoints[2];
			specialAttachment.transform.localScale *= .2f;
			temp = specialAttachment.AddComponent<AdjustColor>();
			temp.newColor = Color.black;
		}
		
		if (Singleton.currentShip[3] != null) {
			// Wings ignore scaleDown. Each copy is parented first, and then it takes the source's
			// own local rotation, position and scale, so it sits on its wing exactly as the source
			// is set up.
			for (int i = 0; i < 8; i++) {
				smallWings[i] = Instantiate (Singleton.currentShip[3], wings[i].transform.position, wings[i].transform.localRotation) as GameObject;
				smallWings[i].transform.parent = wings[i].transform;
				smallWings[i].transform.localRotation = Singleton.currentShip[3].transform.localRotation;
				smallWings[i].transform.localPosition = Singleton.currentShip[3].transform.localPosition;
				smallWings[i].transform.localScale = Singleton.currentShip[3].transform.localScale;	
			}
		} else if (!Singleton.customizeTutorials[4]) {
			for (int i = 0; i < 8; i++) {
				smallWings[i] = Instantiate (Singleton.previewShip[3], wings[i].transform.position, wings[i].transform.localRotation) as GameObject;
				smallWings[i].transform.parent = wings[i].transform;
				smallWings[i].transform.localRotation = Singleton.previewShip[3].transform.localRotation;
				smallWings[i].transform.localPosition = Singleton.previewShip[3].transform.localPosition;
				smallWings[i].transform.localScale = Singleton.previewShip[3].transform.localScale;	
				temp = smallWings[i].AddComponent<AdjustColor>();
				temp.newColor = Color.black;
			}
		}
		
		// Clearing the tags keeps these copies from being found by tag as real guns.
		if (mainGun1 != null) {
			// Only the two guns lose their tag, and the nose and wing copies keep theirs.
			mainGun1.tag = "Untagged";
		}
		if (mainGun2 != null) {
			mainGun2.tag = "Untagged";
		}
	}
	
	public GameObject[] wings;
	public Transform[] attachmentJoints;	
	/// <summary>
	/// This flag affects only parts copied from the current ship, not the fallback copies.
	/// </summary>
	public bool scaleDown = true;
	
	private GameObject[] smallWings;
	private GameObject wing;
	private GameObject mainGun1;
	private GameObject mainGun2;
	private GameObject specialAttachment;	
	private GameObject destroyWing;
}
