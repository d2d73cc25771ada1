/*
 * Each OnSpawned call takes turns mirroring the object vertically and restoring it, and the first
 * call mirrors it.
 */
using UnityEngine;

public class FlipScript : MonoBehaviour {
	bool flip;


	void OnSpawned () {
		if(flip) {
			transform.localScale = new Vector3(1,1,1);
			flip = false;
		} else {
			transform.localScale = new Vector3(1,-1,1);
			flip = true;
		}
	}	
}
