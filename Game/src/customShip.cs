/*
 * Builds a spinning preview ship from the four prefabs in Singleton.previewShip: entries 0 and 1
 * are guns on attachment joints 0 and 1, entry 2 is the nose on joint 2, and entry 3 is a wing
 * copied onto each of eight wing anchors. Start builds every part once. Update then compares each
 * part's name with its prefab and rebuilds only the parts whose prefab has changed. Each rebuilt
 * part's AdjustColor gets white when the prefab is in an inventory and black otherwise.
 */
using UnityEngine;

public class customShip : MonoBehaviour {
	void Start () {
		// Update rotates this transform every frame, so the scene needs an object named "wings".
		wingsControl = GameObject.Find ("wings").transform;
		// There are eight slots to match the ChangeWings loop, so the public wings array needs at
		// least eight entries.
		smallWings = new GameObject[8];
		ChangeWeap1 ();
		ChangeWeap2();
		ChangeNose ();
		ChangeWings ();
	}
	
	void ChangeWings () {	
		for (int i = 0; i < 8; i++) {
			// The previous wing in this slot is removed before its replacement is made.
			Destroy (smallWings[i]);
			smallWings[i] = Instantiate (Singleton.previewShip[3], wings[i].transform.position, wings[i].transform.localRotation) as GameObject;
			smallWings[i].GetComponent<Item>().wingNum = i;
			// The name is the prefab name followed by the slot index, so slot 0 gets the prefab
			// name plus "0". Update checks this name to detect a wing change.
			smallWings[i].name = Singleton.previewShip[3].name + i;
			smallWings[i].transform.parent = wings[i].transform;
			// After parenting, the prefab's local values are copied so each wing sits the same way
			// relative to its own anchor.
			smallWings[i].transform.localRotation = Singleton.previewShip[3].transform.localRotation;
			smallWings[i].transform.localPosition = Singleton.previewShip[3].transform.localPosition;
			smallWings[i].transform.localScale = Singleton.previewShip[3].transform.localScale;	
			AdjustColor temp = smallWings[i].GetComponent<AdjustColor>();
			if (temp == null) {
				temp = smallWings[i].AddComponent<AdjustColor>();
			}
			if (!CheckForOwnedItem (Singleton.previewShip[3])) {
				temp.newColor = Color.black;
			} else {
				temp.newColor = Color.white;
			}
		}
	}
	
	void ChangeWeap1 () {
		if (mainGun1 != null)
			Destroy (mainGun1);
		
		print (Singleton.previewShip[0]);
		// Instantiate names the copy after the prefab plus "(Clone)", and Update's change check
		// depends on that name.
		mainGun1 = Instantiate(Singleton.previewShip[0], attachmentJoints[0].position, Singleton.previewShip[0].transform.localRotation) as GameObject;
		mainGun1.transform.parent = attachmentJoints[0];
		
		AdjustColor temp = mainGun1.GetComponent<AdjustColor>();
		if (temp == null) {
			temp = mainGun1.AddComponent<AdjustColor>();
		}
		if (!CheckForOwnedItem (Singleton.previewShip[0])) {
			temp.newColor = Color.black;
		} else {
			temp.newColor = Color.white;
		}
	}
	
	void ChangeWeap2 () {
		if (mainGun2 != null)
			Destroy (mainGun2);
		
		print (Singleton.previewShip[1]);
		mainGun2 = Instantiate (Singleton.previewShip[1], attachmentJoints[1].position, Singleton.previewShip[1].transform.localRotation) as GameObject;
		mainGun2.transform.parent = attachmentJoints[1];
		
		// Negating local z mirrors the second gun against the first.
		mainGun2.transform.localScale = new Vector3 (mainGun2.transform.localScale.x, mainGun2.transform.localScale.y, -mainGun2.transform.localScale.z);

		AdjustColor temp = mainGun2.GetComponent<AdjustColor>();
		if (temp == null) {
			temp = mainGun2.AddComponent<AdjustColor>();
		}
		if (!CheckForOwnedItem (Singleton.previewShip[1])) {
			temp.newColor = Color.black;
		} else {
			temp.newColor = Color.white;
		}
	}
	
	void ChangeNose () {
		if (specialAttachment != null)
			Destroy (specialAttachment);
		
		specialAttachment = Instantiate (Singleton.previewShip[2], attachmentJoints[2].position, Singleton.previewShip[2].transform.localRotation) as GameObject;
		specialAttachment.transform.parent = attachmentJoints[2];
		
		AdjustColor temp = specialAttachment.GetComponent<AdjustColor>();
		if (temp == null) {
			temp = specialAttachment.AddComponent<AdjustColor>();
		}
		if (!CheckForOwnedItem (Singleton.previewShip[2])) {
			temp.newColor = Color.black;
		} else {
			temp.newColor = Color.white;
		}
	}
	
	void Update () {
		// This turns the wing holder 60 degrees per second about x.
		wingsControl.Rotate (Vector3.right * Time.deltaTime * 60);
		// When a previewShip entry is swapped, its name no longer matches, so that part is rebuilt
		// on the next frame.
		if (mainGun1.name != Singleton.previewShip[0].name + "(Clone)")
			ChangeWeap1();
		if (mainGun2.name != Singleton.previewShip[1].name + "(Clone)")
			ChangeWeap2();
		if (specialAttachment.name != Singleton.previewShip[2].name + "(Clone)")
			ChangeNose();
		if (smallWings[0].name !=Singleton.previewShip[3].name + "0")
			ChangeWings();
	}
	
	bool CheckForOwnedItem (GameObject theItem) {
		if (Singleton.weaponInventory.Contains(theItem) || Singleton.noseInventory.Contains(theItem) || Singleton.wingInventory.Contains(theItem)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Colours are only set during a rebuild, so this rebuilds every part even when the prefabs are
	/// unchanged, which refreshes ownership colours.
	/// </summary>
	public void ForceShipRebuild () {
		ChangeWeap1();
		ChangeWeap2();
		ChangeNose();
		ChangeWings();
	}
	
	public GameObject[] wings;
	public Transform[] attachmentJoints;
	private GameObject[] smallWings;
	private GameObject wing;
	private GameObject mainGun1;
	private GameObject mainGun2;
	private GameObject specialAttachment;	
	private GameObject destroyWing;
	private Transform wingsControl;	
}
