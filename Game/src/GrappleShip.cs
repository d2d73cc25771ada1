using UnityEngine;

public class GrappleShip : MonoBehaviour {

	public GameObject hook;
	public float hookDistance;
	float distance;
	bool closed;
	bool trapMissed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Skips all checks while the game is paused, so the trap cannot close and the ship cannot
		// speed up at time scale zero.
		if (Time.timeScale > 0.0f) {
			
			if (Singleton.thePlayer != null) {
					distance = Vector3.Distance (hook.transform.position, Singleton.thePlayer.transform.position);
			} else {
					// With no player, a distance of 1000 is past the 600 miss range, so a closed
					// trap counts as missed.
					distance = 1000;
			}

			// A trap only counts as missed once it has closed and the player is more than 600
			// away; the flag is never cleared.
			if (distance > 600 && closed) {
					trapMissed = true;
			}

			if (trapMissed) {
					FlyOff ();
			}

			if (distance < hookDistance && !closed) {
					ActivateTrap ();
			}
		}
	}

	void ActivateTrap ()
	{
			//play grapple animation
			animation.Play ("grapple");
			closed = true;
	}

	void FlyOff ()
	{
			//do speed ramp up
			gameObject.GetComponent<enemyBehaviour> ().inactiveSpeed += Time.deltaTime * 500f;
	}
}
