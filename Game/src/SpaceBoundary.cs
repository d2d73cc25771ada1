/*
 * Despawns any Ammunition that enters this trigger and kills any HealthScript holder that is not
 * an ally, a boss or a boss part.
 */
using UnityEngine;

public class SpaceBoundary : MonoBehaviour {
	
	void OnTriggerEnter (Collider other) {
        Ammunition am = other.gameObject.GetComponent<Ammunition>();
		if(am)
		{
            am.DespawnAmmo();
		}
		HealthScript enm = other.gameObject.GetComponent<HealthScript>();
		AllyBehavoir ally = other.gameObject.GetComponent<AllyBehavoir>();
		if(enm && !ally && !enm.boss && !enm.bossPart)
		{
				print ("boundary box killed " + other.gameObject.name);
				enm.Kill(other.transform);
		}
		
	}
}
