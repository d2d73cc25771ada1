/*
 * Calls ChangePosition on lerpingObject's OnOffLerp, with true when a "Player"-tagged collider
 * enters this trigger and false when it leaves.
 */
using UnityEngine;

public class TriggerLerp : MonoBehaviour {
	public GameObject lerpingObject;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player"){
			lerpingObject.GetComponent<OnOffLerp>().ChangePosition(true);
		}
	}
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player"){
			lerpingObject.GetComponent<OnOffLerp>().ChangePosition(false);
		}
	}
}
