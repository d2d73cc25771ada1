/*
 * Damages players and enemies that collide with it: a full hit on first contact, then a per-frame
 * share while contact lasts. On start and on each spawn, a rigidbody gets the set velocity and a
 * random Z spin within plus or minus randRotation. On despawn it returns to the local position
 * recorded at start.
 */
using UnityEngine;

public class Hazard : MonoBehaviour {

	public float damage = 100;
	public bool damagePlayer = true;
	public bool damageEnemy = true;
	public Vector3 initVelocity;

	Vector3 startPos;

	public float randRotation = 0;
	float setRot;

	// Use this for initialization
	void Start () {
		
		if (rigidbody != null) {
			
			// Recorded only when a rigidbody exists; otherwise startPos stays zero, and
			// OnDespawned moves the object to the local origin.
			startPos = transform.localPosition;
			
			rigidbody.velocity = initVelocity;
			setRot = Random.Range (-randRotation, randRotation);
			rigidbody.angularVelocity = new Vector3 (0, 0, setRot);
		}
	}

	void OnSpawned ()
	{
		if (rigidbody != null) {
			rigidbody.velocity = initVelocity;
			setRot = Random.Range (-randRotation, randRotation);
			rigidbody.angularVelocity = new Vector3 (0, 0, setRot);
		}
	}

	void OnDespawned ()
	{
		transform.localPosition = startPos;
	}

	void OnCollisionEnter (Collision other) {

		if (other.gameObject.tag == "Player" && damagePlayer) {
			DoDamage (other.gameObject, false);
		}

		if (other.gameObject.tag == "enemy" && other.gameObject.layer != 15 && damageEnemy) {
			DoDamage (other.gameObject, false);
		}

	}

	void OnCollisionStay (Collision other) {
		
		if (other.gameObject.tag == "Player" && damagePlayer) {
			DoDamage (other.gameObject, true);
		}
		
		if (other.gameObject.tag == "enemy" && other.gameObject.layer != 15 && damageEnemy) {
			DoDamage (other.gameObject, true);
		}
		
	}

	void DoDamage (GameObject receiver, bool stayDamage)
	{
		if (receiver.GetComponent<HealthScript>() != null) {
			if (stayDamage) {
				// Contact damage scales by frame time and rounds up, so damage 100 at 0.016
				// seconds gives 1.6, dealt as 2 each frame.
				receiver.GetComponent<HealthScript> ().HealthLoss (Mathf.CeilToInt (damage * Time.deltaTime), false);
			} else {
				receiver.GetComponent<HealthScript> ().HealthLoss (damage, false);
			}
		}
	}
}
