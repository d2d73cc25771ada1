/*
 * While a collider tagged "Player" is inside this trigger, the OscillatePlatform and Rotate
 * components on each listed object are enabled; they are disabled when it leaves and at Start, so
 * they stay still until the first entry. With toggleGameObjects set, the listed objects and their
 * children are also switched on and off.
 */
using UnityEngine;

public class TriggerComponents : MonoBehaviour {
	public GameObject[] whichObjects;
	public bool toggleGameObjects;

	// Use this for initialization
	void Start () {
		ChangeOscilate(false);
		ChangeRotate(false);
		if(toggleGameObjects){
			ToggleGameObject(false);
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player"){
			ChangeOscilate(true);
			ChangeRotate(true);
			if(toggleGameObjects){
				ToggleGameObject(true);
			}
			
		}
	}
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player"){
			ChangeOscilate(false);
			ChangeRotate(false);
			if(toggleGameObjects){
				ToggleGameObject(false);
			}
		}
	}

	void ToggleGameObject(bool enabled){
		foreach(GameObject go in whichObjects){
			go.SetActiveRecursively(enabled);
		}
	}

	void ChangeOscilate(bool enabled){
		foreach (GameObject go in whichObjects){
			// Objects without an OscillatePlatform are skipped, so one list can mix platforms and
			// rotators.
			if(go.GetComponent<OscillatePlatform>()){
				go.GetComponent<OscillatePlatform>().enabled = enabled;
			}
		}
	}
	
	void ChangeRotate(bool enabled){
		foreach (GameObject go in whichObjects){
			if(go.GetComponent<Rotate>()){
				go.GetComponent<Rotate>().enabled = enabled;
			}
		}
	}
}
