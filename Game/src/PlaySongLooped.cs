/*
 * At startup, plays whichSong at full volume through AudioManager, either looped or once depending
 * on loop.
 */
using UnityEngine;

public class PlaySongLooped : MonoBehaviour {
	public bool loop;
	public AudioClip whichSong;
	// Use this for initialization
	void Start () {
		if(loop) {
			AudioManager.PlayLooped(whichSong, transform.position, 1);
		} else {
			AudioManager.PlayNoDestroy(whichSong, transform.position, 1);
		}
	}
}
