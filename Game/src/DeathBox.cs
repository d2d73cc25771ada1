/*
 * Respawns the player after they touch this trigger. Entry starts a fade-out and a timer and
 * clears Singleton.canSaveNow; after respawnTime seconds Update stops the player, places them
 * yOffset above Singleton.doodleReturn, resets their depth and fades back in.
 */
using UnityEngine;

public class DeathBox : MonoBehaviour {
	
	private bool death;
	private float deathTimer;
	public float respawnTime = 2;
	
	private CharacterMover_Physics charScript;
	
	private float yOffset = 10;
	
	void Start () {
		charScript = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
	}
	
	void Update () {
		if(death){
			deathTimer += Time.deltaTime;
			if(deathTimer >= respawnTime){
				
				Singleton.thePlayer.rigidbody.velocity = Vector3.zero;
				// With the default yOffset of 10, a return point at y 12 gives a respawn at y 22.
				Singleton.thePlayer.transform.position = new Vector3(Singleton.doodleReturn.x, Singleton.doodleReturn.y + yOffset, Singleton.doodleReturn.z);
				charScript.depth = Singleton.doodleReturn.z;
				
				if(Camera.main.gameObject.GetComponent<FadeToBlack>() != null){
					Camera.main.gameObject.GetComponent<FadeToBlack>().fadeOut = false;
					Camera.main.gameObject.GetComponent<FadeToBlack>().fadeIn = true;
				}
					
				death = false;
				deathTimer = 0;
			}
		}
	}
	
	/// <summary>
	/// Entering again before the respawn only restarts the fade; deathTimer keeps counting.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player"){
			if(charScript == null){charScript = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();}
			
			
			Singleton.canSaveNow = false;
			
			death = true;
			
			if(Camera.main.gameObject.GetComponent<FadeToBlack>() != null){
					Camera.main.gameObject.GetComponent<FadeToBlack>().fadeOut = true;
			}
					
			print("player hit deathbox");
		}
	}
	
}
