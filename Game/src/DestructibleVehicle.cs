/*
 * BlowUp spawns destroyedObject at this object's position and rotation, then destroys this object.
 */
using UnityEngine;

public class DestructibleVehicle : MonoBehaviour {
	
	public GameObject destroyedObject;
	
	
	public void BlowUp(){
		Instantiate(destroyedObject, transform.position, transform.rotation);
		Destroy(gameObject);
	}
	

}
