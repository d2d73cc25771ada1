/*
 * Sets this object's audio pitch once at start to a random value between minPitch and maxPitch.
 */
using UnityEngine;

public class RandomPitch : MonoBehaviour
{
	public float minPitch = 0.5f;
	public float maxPitch = 0.9f;
	
	private AudioSource audio;
	
	void Start ()
	{
		audio = GetComponent<AudioSource>();
		audio.pitch = Random.Range(minPitch, maxPitch);
	}
}
