/*
 * Plays random songs from songs and cross-fades between them. A song in play is kept out of the
 * pool, so the next draw picks another while others remain. Start either begins a new song or,
 * mid-flight, adopts the music already playing and times its remaining length. SongCounter waits
 * until the fade point, then CrossFade starts the next song at zero volume, fades it in, and
 * restarts SongCounter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JukeBox : MonoBehaviour {
	public List<AudioClip> songs;
	public float xFadeTime;
	public float songRepeatX;
	AudioClip currentClip;
	float currentSongLength;
	AudioSource currentSong;
	AudioSource prevSong;
	GameObject prevSongObj;
	

	void Start () {
		if (Singleton.midFlight == false) {
			Destroy (AudioManager.currentMusic);
			StartNewSong ();
		}
		else {
			// Remaining time of the adopted song, so the cross-fade lines up with its end.
			float songLength = AudioManager.currentMusic.audio.clip.length - AudioManager.currentMusic.audio.time;
			currentSong = AudioManager.currentMusic.audio;
			currentClip = currentSong.clip;
			songs.Remove (currentClip);
			print ("Song Time Remaining = " + songLength);
			StartCoroutine(SongCounter(songLength));
		}
	}
	
	void StartNewSong () {
		print ("starting first Song");
		currentClip = songs[UnityEngine.Random.Range(0, songs.Count)];
		songs.Remove (currentClip);
		currentSong = AudioManager.PlayLooped(currentClip, transform.position, 1f);
		currentSongLength = currentClip.length;
		
		StartCoroutine(SongCounter(currentSongLength));
	}
	
	IEnumerator SongCounter (float songLength) {
		if (Singleton.midFlight == true) {
			print ("Currently Mid-Flight, " + songLength + " seconds remaining of current Song");
			yield return new WaitForSeconds(songLength);
		}
		
		else {
			// Both branches wait the same time: songLength*songRepeatX - xFadeTime, so a 120
			// second song with songRepeatX 2 and xFadeTime 5 waits 235 seconds.
			if (songLength < 180) {
				float newSongLength = songLength * songRepeatX;
				print ("short song " + newSongLength + " , repeating");
				yield return new WaitForSeconds(newSongLength - xFadeTime);
			}
			else {
				float newSongLength = songLength * songRepeatX;
				print ("long song, not repeating");
				yield return new WaitForSeconds(newSongLength - xFadeTime);
			}
		}
		
		StartCoroutine("CrossFade");
		StopCoroutine("SongCounter");
	}

	IEnumerator CrossFade () {
		print ("Starting Xfade Process");
		prevSong = currentSong;
		// Drawn before the current clip goes back into the pool, so the same song never plays
		// twice in a row, unless it is the only one.
		AudioClip randomSong = songs.Count > 0 ? songs[UnityEngine.Random.Range(0, songs.Count)] : currentClip;
		songs.Add (currentClip);
		currentClip = randomSong;
		songs.Remove (currentClip);
		
		float i = 0;
		float currentvolume = prevSong.volume;
		print ("Starting Crossfade");
		
		prevSongObj = AudioManager.currentMusic;
		
		currentSong = AudioManager.PlayLooped(currentClip, transform.position, 0f);
		// Volumes move linearly each 0.02 s step, the old song from its starting volume to zero
		// and the new one from zero to full.
		while (i < xFadeTime) {
			prevSong.volume = currentvolume - (i/xFadeTime*currentvolume);
			currentSong.volume = i/xFadeTime;
			i += Time.deltaTime;
			// Within 0.1 s of the fade's end the old music object is destroyed and the timer for
			// the new song starts.
			if (i > (xFadeTime - .1f)) {
				Destroy (prevSongObj);
				print ("Destroyed" + AudioManager.currentMusic.name);
				StartCoroutine(SongCounter(currentClip.length));
				break;
			}
			yield return new WaitForSeconds (.02f);
		}
		print ("ending Crossfade");
		StopCoroutine("CrossFade");
		
	}
}
