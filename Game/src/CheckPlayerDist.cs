/*
 * While the player is inside this trigger (acting starts true), modifier tracks closeness as 20
 * minus the distance, clamped to 0..16: 6 units away gives 14, and 4 units gives 16.
 */
using UnityEngine;

public class CheckPlayerDist : MonoBehaviour {
	
	
	public bool acting = true;
	public float modifier;
	
	void Start () {
		
	}
	
	void Update () {
		if(acting && Singleton.thePlayer != null){
			modifier = 20 - Vector3.Distance(transform.position, Singleton.thePlayer.transform.position);
			modifier = Mathf.Clamp(modifier, 0, 16);
			
			
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player"){
			acting = true;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player"){
			acting = false;
		}
	}
}
