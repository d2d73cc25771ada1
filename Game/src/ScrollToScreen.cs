/*
 * While time runs and z is below 0, moves the object along its forward axis with its child
 * colliders set as triggers, then makes the colliders solid.
 */
using UnityEngine;

public class ScrollToScreen : MonoBehaviour {
	float softZ;
	public float speed;
	Collider[] collideObjects;
	bool triggers = true;

	// Use this for initialization
	void Start () {
		collideObjects = GetComponentsInChildren<Collider>();
		foreach(Collider col in collideObjects) {
			col.isTrigger = true;
		}
		triggers = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale > 0) {
			if(transform.position.z < 0) {
				// Multiplying by deltaTime * 60 makes speed a distance per frame at 60 fps, so a
				// speed of 0.5 covers 30 units per second.
				transform.Translate(Vector3.back * -speed * Time.deltaTime *60);
			} else if(triggers) {
				for(int i = 0; i < collideObjects.Length; i++) {
					Collider col = collideObjects[i];
					col.isTrigger = false;
					if(i == collideObjects.Length - 1) {
						triggers = false;
					}
				}
			}
		}
	}
}
