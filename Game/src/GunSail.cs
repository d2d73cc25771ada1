/*
 * Switches a linked gun's firing on or off by setting fireAnim on its enemyBehaviour, and does
 * nothing when no gun is linked.
 */
using UnityEngine;

public class GunSail : MonoBehaviour {

	public GameObject myGun;

	public void TurnGunOn ()
	{
		if (myGun != null) {
			myGun.GetComponent<enemyBehaviour>().fireAnim = 1.5f;
		}
	}

	public void TurnGunOff ()
	{
		if (myGun != null) {
			myGun.GetComponent<enemyBehaviour>().fireAnim = -1.0f;
		}
	}
}
