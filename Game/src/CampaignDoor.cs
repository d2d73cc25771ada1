/*
 * Queues one door animation when the player enters the trigger and another when they leave, both
 * only while the campaign is unlocked.
 */
using UnityEngine;
using System.Collections;

public class CampaignDoor : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player" && Singleton.campaignUnlocked){
			animation.Play("campaignDoor", AnimationPlayMode.Queue);
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player" && Singleton.campaignUnlocked){
			animation.Play("campaignDoor2", AnimationPlayMode.Queue);
		}
	}
	
}
