using UnityEngine;

/// <summary>
/// A weapon part on a ship. A Blaster shoots its ammunition prefab from exit through the pool, a
/// Shield blocks only while shield is raised, and a Sword hurts what it touches while a swing is
/// on and swings by itself at enemies inside autoAttackBox.
/// </summary>
public class WeaponScript : MonoBehaviour {

	public enum weaponEnum {Blaster, Shield, Sword}
	public weaponEnum weaponType;

	public GameObject ammunition;
	public Transform exit;
	/// <summary>
	/// Read by whoever pulls the trigger (weaponHandler, AllyBehavoir); Fire itself shoots at once.
	/// </summary>
	public float shotsPerSecond;
	public AudioClip fireSound;

	/// <summary>
	/// Set by weaponHandler.Shield; a Shield weapon's colliders only block while it is true.
	/// </summary>
	public bool shield;

	public bool swordActive;
	public float swordDamage;
	public float swingTime;
	public BoxCollider autoAttackBox;
	public AudioClip swordHitSound;

	public Texture2D icon;
	public string itemName;
	public string description;

	float swingTimer;
	Collider[] shieldColliders;
	bool shieldShown = true;

	void Start () {
		if (weaponType == weaponEnum.Shield) {
			shieldColliders = GetComponentsInChildren<Collider>();
		}
		if (weaponType == weaponEnum.Sword && autoAttackBox != null) {
			BuildBlades();
		}
	}

	/// <summary>
	/// Gives a blade on a player ship its auto-swing trigger: an AutoBlades on a new child of
	/// autoAttackBox, arm 1 or 2 after the attachment joint the blade hangs on. A blade with no
	/// weaponHandler above it (customizer, cutscene) gets none.
	/// </summary>
	void BuildBlades () {
		weaponHandler handler = null;
		for (Transform t = transform.parent; t != null && handler == null; t = t.parent) {
			handler = t.GetComponent<weaponHandler>();
		}
		if (handler == null) {
			return;
		}

		GameObject reach = new GameObject("autoBlades");
		reach.transform.parent = autoAttackBox.transform;
		reach.transform.localPosition = Vector3.zero;
		reach.transform.localRotation = Quaternion.identity;
		reach.transform.localScale = Vector3.one;

		AutoBlades blades = reach.AddComponent<AutoBlades>();
		blades.wepHandler = handler;
		if (handler.attachmentJoints.Length > 1 && transform.parent == handler.attachmentJoints[1]) {
			blades.whichArm = 2;
		} else {
			blades.whichArm = 1;
		}
		blades.BuildCollider(autoAttackBox);
	}

	/// <summary>
	/// Fire(true) shoots one shot (Blaster) or starts a swing (Sword); the caller keeps the rate.
	/// Fire(false) means the trigger is not pulled this frame: a swing under way runs its course.
	/// </summary>
	public void Fire (bool firing) {
		if (!firing) {
			return;
		}
		if (weaponType == weaponEnum.Blaster) {
			PoolManager.Pools["SinglePool"].Spawn(ammunition.transform, exit.position, exit.rotation);
			if (fireSound != null) {
				AudioManager.Play(fireSound, exit.position);
			}
		}
		if (weaponType == weaponEnum.Sword) {
			swordActive = true;
			swingTimer = swingTime;
			if (animation != null) {
				animation.Play();
			}
		}
	}

	public void SwordHitSound () {
		if (swordHitSound != null) {
			AudioManager.Play(swordHitSound, transform.position);
		}
	}

	void Update () {
		if (swordActive) {
			swingTimer -= Time.deltaTime;
			if (swingTimer <= 0) {
				swordActive = false;
			}
		}

		if (shieldColliders != null && shield != shieldShown) {
			foreach (Collider col in shieldColliders) {
				if (col != null) {
					col.enabled = shield;
				}
			}
			shieldShown = shield;
		}
	}
}
