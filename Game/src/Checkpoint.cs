/*
 * Saves the game when the player touches this hovering pickup, then spins it and holds off further
 * saves for a cooldown. triggerT counts up in Update, and a save needs it at 5 together with
 * Singleton.canSaveNow; a save resets it to 3, which gives two seconds of recharge spin. Outside
 * homeGarden the checkpoint position becomes the respawn point and campaign placement, and a
 * main-quest checkpoint also marks its ground quest.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	private Vector3 initPos;
	public float hoverAmt = 1;
	public float hoverSpeed = 3;
	
	private float hover;
	public float spinDegrade = 12;
	private float spinSpeed;
	
	public float activeSpeed = 10;
	
	private CharacterMover_Physics charScript;
	private float triggerT = 4.5f;
	
	public AudioClip checkPtAudio;
	
	public bool noAnimComponent;
	
	private Singleton singScript;
	
	private float rechargeSpeed = -2;
	
	public bool mainQuest;
	public int whichQuest;
	
	public bool dontShowSave;
	
	void Start () {
		triggerT = 4;
		initPos = transform.position;
		if(Singleton.thePlayer != null){charScript = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();}
	}
	
	void Update () {
		
		if(Time.timeScale > 0){
			
			if(singScript == null){
				singScript = GameObject.Find("Singleton").GetComponent<Singleton>(); 
			}
			
			// Once the cooldown ends, canSaveNow is forced true every frame, so a flag cleared
			// elsewhere comes back on the next frame.
			if(triggerT < 5){
				triggerT += Time.deltaTime;
				if(!noAnimComponent){Recharge();}
			}else{
				Singleton.canSaveNow = true;
			}
			
			
			if(!noAnimComponent){
				hover = Mathf.Sin(Time.time * hoverSpeed) * hoverAmt;
				transform.position = new Vector3(initPos.x, initPos.y + hover, initPos.z);
				
				// Spin loses 1/spinDegrade of itself each frame: 10 becomes about 9.17 with
				// spinDegrade at 12.
				spinSpeed -= spinSpeed / spinDegrade;
				transform.Rotate(new Vector3(0, spinSpeed, 0));
			}
			
		}
	}
	
	void Recharge(){
		transform.Rotate(new Vector3(0, rechargeSpeed, 0));
	}
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player" && triggerT >= 5 && Singleton.canSaveNow == true){
			if(charScript == null){charScript = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();}
			
			print("player hit checkpoint!");
			
			if(mainQuest){
				print("checkpoint set " + Singleton.groundQuests[whichQuest] + " to true.");
				Singleton.groundQuests[whichQuest] = true;
			}
			
			// A player in quest mode can still mark the main quest but gets no save or spin.
			if(other.GetComponent<CharacterMover_Physics>().quest == false){
				if(!noAnimComponent){
					AudioManager.Play(checkPtAudio, transform.position, 0.6f);
					
					if(charScript.rigidbody.velocity.x < 0){
						spinSpeed = activeSpeed;
					}
					
					if(charScript.rigidbody.velocity.x > 0){
						spinSpeed = -activeSpeed;
					}
				}
				
					if(Application.loadedLevelName != "homeGarden"){
					print("Saving checkpoint in " + Application.loadedLevelName);
					Singleton.doodleCampaignPlacing = initPos;
					Singleton.doodleReturn = initPos;
					Singleton.campaignScene = Application.loadedLevelName;
				}
				// Saving also happens in homeGarden, but there the respawn point and campaign
				// scene stay as they were.
				SaveLoad.Save(Singleton.thisSaveFile);
				
				triggerT = 3;
				Singleton.showSaveTime = 1.5f;
				
			}
			
			
		}
		
		// Touching while canSaveNow is false turns it back on and sets triggerT to 4, so the next
		// save waits another second.
		if(other.transform.tag == "Player" && Singleton.canSaveNow == false){
			Singleton.canSaveNow = true;
			triggerT = 4;
		}
	}
	
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player"){
			Singleton.canSaveNow = true;
		}
	}
	
}
