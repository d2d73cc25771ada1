/*
 * At startup, replaces any current music with this scene's clip. It then chooses the entry point
 * from levelExits by Singleton.currentSpawn. Unless the player is returning from a mission, it
 * stores that point as doodleReturn and places the player there, shifted along x by the gateway's
 * offset.
 */
using UnityEngine;

public class SceneControl : MonoBehaviour {
	public Transform[] levelExits;
	public static Transform sceneStart;

	public bool useSpawnPoint;
	public AudioClip music;
	private bool setMusic;
	private float offset;
	private CharacterMover_Physics charMover;
	private LevelEnd gateway;

	// Use this for initialization
	void Start () {
		charMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
		if(!setMusic) {
			if(AudioManager.currentMusic != null) {
				Destroy(AudioManager.currentMusic);
			}
			AudioManager.PlayLooped(music, transform.position, 1);
			setMusic = true;
		}
		// currentSpawn must be a valid index into levelExits, and the chosen exit must have a
		// LevelEnd component.
		sceneStart = levelExits[Singleton.currentSpawn];
		gateway = sceneStart.GetComponent<LevelEnd>();
		offset = gateway.offset;

		if(!Singleton.returningFromMission) {
			Singleton.doodleReturn = sceneStart.position;
		}
		if(!Singleton.returningFromMission) {
			Singleton.thePlayer.transform.position = sceneStart.transform.position + new Vector3(offset, 0, 0);
			charMover.depth = sceneStart.transform.position.z;
			print ("which gateway " + sceneStart);
		}
		Singleton.gateway = false;
	}
}
