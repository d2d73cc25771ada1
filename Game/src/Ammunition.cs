using UnityEngine;

/// <summary>
/// A projectile from the pool. It flies along its local up at speed, through its rigidbody when
/// it has one; a missile (turnRate above 0) turns toward its target by turnRate degrees a second.
/// A pellet of a spread is switched off and tells its shotGunColor parent; any other round goes
/// back to the pool.
/// </summary>
public class Ammunition : MonoBehaviour {

	public float damage;
	public float speed;
	public float turnRate;
	public Color ammoColor;
	/// <summary>
	/// The colour a round takes when a mirror shield sends it back.
	/// </summary>
	public Color reflectColor;
	public bool ignoreMirror;
	/// <summary>
	/// A piercing round flies on through a target it kills.
	/// </summary>
	public bool pierce;
	public GameObject hitEffect;
	public AudioClip reflectSound;

	string startTag;
	int startLayer;
	Color startColor;
	Renderer ammoRenderer;
	Rigidbody body;
	SplitOnHit splitter;
	Transform target;
	bool spent;

	void Awake () {
		startTag = gameObject.tag;
		startLayer = gameObject.layer;
		body = GetComponent<Rigidbody>();
		splitter = GetComponent<SplitOnHit>();
		ammoRenderer = GetComponentInChildren<Renderer>();
		if (ammoRenderer != null) {
			startColor = ammoRenderer.material.color;
		}
	}

	void OnEnable () {
		spent = false;
	}

	/// <summary>
	/// A reused round loses what a reflection gave it (tag, layer, colour) and is launched again
	/// from where the pool put it.
	/// </summary>
	void OnSpawned () {
		spent = false;
		target = null;
		gameObject.tag = startTag;
		gameObject.layer = startLayer;
		if (ammoRenderer != null) {
			// A colour with no alpha was never set, so the round keeps its own.
			ammoRenderer.material.color = ammoColor.a > 0 ? ammoColor : startColor;
		}
		if (body != null) {
			body.velocity = Heading() * speed;
		}
	}

	Vector3 Heading () {
		return transform.TransformDirection(Vector3.up);
	}

	void Update () {
		if (turnRate > 0) {
			Steer();
			if (body != null) {
				body.velocity = Heading() * speed;
			}
		}
		if (body == null) {
			transform.position += Heading() * speed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Turns about the z axis toward the target, at most turnRate degrees a second.
	/// </summary>
	void Steer () {
		if (target == null || !target.gameObject.active) {
			target = FindTarget();
		}
		if (target == null) {
			return;
		}
		Vector3 heading = Heading();
		Vector3 toTarget = target.position - transform.position;
		heading.z = 0;
		toTarget.z = 0;
		float angle = Vector3.Angle(heading, toTarget);
		// The sign of the cross product's z tells a left (counter-clockwise) turn from a right one.
		if (heading.x * toTarget.y - heading.y * toTarget.x < 0) {
			angle = -angle;
		}
		float step = Mathf.Clamp(angle, -turnRate * Time.deltaTime, turnRate * Time.deltaTime);
		transform.rotation = Quaternion.AngleAxis(step, Vector3.forward) * transform.rotation;
	}

	/// <summary>
	/// An enemy round hunts the player; the player's hunt the nearest live enemy.
	/// </summary>
	Transform FindTarget () {
		if (gameObject.tag == "enemy") {
			if (Singleton.thePlayer != null) {
				return Singleton.thePlayer.transform;
			}
			return null;
		}
		Transform nearest = null;
		float nearestDist = 0;
		foreach (GameObject enemy in Singleton.currentEnemies) {
			if (enemy == null || !enemy.active) {
				continue;
			}
			float dist = (enemy.transform.position - transform.position).sqrMagnitude;
			if (nearest == null || dist < nearestDist) {
				nearest = enemy.transform;
				nearestDist = dist;
			}
		}
		return nearest;
	}

	/// <summary>
	/// The round hit something: killed tells that the hit was enough to kill it.
	/// </summary>
	public void DestroySelf (bool killed) {
		if (spent || (killed && pierce)) {
			return;
		}
		if (hitEffect != null) {
			PoolManager.Pools["SinglePool"].Spawn(hitEffect.transform, transform.position, Quaternion.identity);
		}
		if (splitter != null) {
			splitter.Split(ammoColor, speed);
		}
		DespawnAmmo();
	}

	public void DespawnAmmo () {
		if (spent) {
			return;
		}
		spent = true;
		if (body != null) {
			body.velocity = Vector3.zero;
		}
		shotGunColor spread = null;
		if (transform.parent != null) {
			spread = transform.parent.GetComponent<shotGunColor>();
		}
		if (spread != null) {
			gameObject.SetActiveRecursively(false);
			spread.LoseChild();
		} else {
			PoolManager.Pools["SinglePool"].Despawn(transform);
		}
	}

	public void ChangeColor () {
		if (ammoRenderer != null) {
			ammoRenderer.material.color = reflectColor;
		}
	}

	public void PlayReflectSound () {
		if (reflectSound != null) {
			AudioManager.Play(reflectSound, transform.position);
		}
	}
}
