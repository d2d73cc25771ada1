/*
 * Marks quest whichQuest done when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class SetGroundQuest : MonoBehaviour {

	public int whichQuest = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "Player"){
			Singleton.groundQuests[whichQuest] = true;
		}

	}
}
