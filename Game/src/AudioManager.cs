/*
 * Plays audio clips either through a fixed pool of sources or on new copies of the audioObject
 * prefab. One-shot calls all end in the four-argument Play, which takes the next pooled source in
 * turn and sets its clip, volume and pitch. PlayLooped and PlayNoDestroy instead create a new
 * object, store it in currentMusic and keep it alive across scene loads. audioSources and
 * audioObject must be assigned before any of these calls.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static GameObject audioObject;
	public static bool allowPlay = true;
	public static AudioSource[] audioSources;
	static int audioCounter;
	public static GameObject currentMusic;

	/// <summary>
	/// Pitch is drawn uniformly from the range, for example 0.9 to 1.1, and then passed on to Play.
	/// </summary>
	public static AudioSource PlayRndPitch(AudioClip clip, Vector3 point, float volume, float minPitch, float maxPitch) {
		float pitch = Random.Range(minPitch, maxPitch);
		return Play(clip, point, volume, pitch);
	}
	public static AudioSource Play(AudioClip clip, Vector3 point) {
		return Play(clip,point,1,1);
	}

	public static AudioSource Play(AudioClip clip, Vector3 point, float volume) {
		return Play(clip,point,volume, 1);
	}

	public static AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch) {
		allowPlay = false;
		AudioSource source = PlayNewSource();
		source.clip = clip;
		// Pooled sources have their priority raised by 2 on every request, so the newest sound
		// keeps the lowest number, which Unity treats as the most important.
		source.priority = 1;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		return source;
	}

	public static AudioSource PlayLooped(AudioClip clip, Vector3 point, float volume) {
		GameObject soundGameObject = (GameObject)Instantiate(audioObject, point, Quaternion.identity);
		AudioSource source = soundGameObject.audio;
		source.clip = clip;
		source.volume = volume;
		source.pitch = 1;
		source.loop = true;
		source.Play();
		currentMusic = soundGameObject;
		DontDestroyOnLoad(currentMusic);
		return source;
	}

	public static AudioSource PlayNoDestroy(AudioClip clip, Vector3 point, float volume) {
		GameObject soundGameObject = (GameObject)Instantiate(audioObject, point, Quaternion.identity);
		AudioSource source = soundGameObject.audio;
		source.clip = clip;
		source.volume = volume;
		source.pitch = 1;
		source.loop = false;
		source.Play();
		currentMusic = soundGameObject;
		DontDestroyOnLoad(currentMusic);
		return source;
	}

	public static void AddToAllSources() {
		for(int i = 0; i < audioSources.Length; i++) {
			audioSources[i].priority += 2;
		}
	}
	
	/// <summary>
	/// The counter is advanced before the source is picked, and it wraps at the end. With four
	/// sources the first call returns index 1, and a counter of 3 goes back to 0.
	/// </summary>
	public static AudioSource PlayNewSource() {
		AddToAllSources();
		if(audioCounter < (audioSources.Length - 1)) {
			audioCounter ++;
			return audioSources[audioCounter];
		} else {
			audioCounter = 0;
			return audioSources[audioCounter];
		}
	}
}
