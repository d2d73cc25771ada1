/*
 * Deals 35000 health loss to any enemy-tagged collider with a HealthScript that enters this
 * trigger.
 */
using UnityEngine;

public class SkechAmmoDamager : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if( other.transform.tag=="enemy"  && other.gameObject.GetComponent<HealthScript>()!=null)
		{
			other.gameObject.GetComponent<HealthScript>().HealthLoss(35000,false);
		}
	}
	
}
