/*
 * Moves a helper object toward a point offset from the player and fires its weapons, either
 * continuously or while the player's fire input for the current control mode is held. Speed and
 * offset are randomized from the inspector values captured in Awake: once in Start, and again in
 * OnSpawned when the object is reused. Each frame Update advances a lifetime timer and eases the
 * position toward the player plus the offset. It then calls FireActions, which shares one timer
 * between the main gun and the extra guns.
 */
using UnityEngine;

public class AllyBehavoir : MonoBehaviour {

    private HealthScript health;
    private WeaponScript weapon;

    public float offsetX;
    public float offsetY;
    private float desireX;
    private float desireY;
    public float speed = 10f;
    public bool randomizeSpeed = true;
    public float maxDist = 80f;

    private Vector3 destination;

    public GameObject gun;
    public GameObject[] otherGuns;
    private WeaponScript[] otherWeapons;
    private float gunCounter;
    public bool alwaysFire = true;

    public float deathTime = 30f;
    private float totalTime;
    private float baseSpeed;
    private float baseOffsetX;
    private float baseOffsetY;

    void Awake () {
        // The inspector values, which each spawn randomizes from.
        baseSpeed = speed;
        baseOffsetX = offsetX;
        baseOffsetY = offsetY;
    }


	// Use this for initialization
	void Start () {
        health = gameObject.GetComponent<HealthScript>();
        if (gun != null)
        {
            weapon = gun.GetComponent<WeaponScript>();
        }
        speed = baseSpeed;
        // Random.Range with int arguments excludes the maximum, so the bonus is a whole number
        // from 0 to 11; a base speed of 10 gives 10 to 21.
        if (randomizeSpeed) speed += Random.Range(0, 12);
        // Each axis lands anywhere within maxDist of its inspector offset, so several allies
        // spread out around the player.
        offsetX = baseOffsetX + Random.Range(-maxDist,maxDist);
        offsetY = baseOffsetY + Random.Range(-maxDist,maxDist);

        // This array is built only here, so OnSpawned reuses the weapons found on the first Start.
        otherWeapons = new WeaponScript[otherGuns.Length];
        if (otherWeapons.Length > 0)
        {
            int count = 0;
            foreach (GameObject gun in otherGuns)
            {
                otherWeapons[count] = gun.GetComponent<WeaponScript>();
                count++;
            }
        }
    }

    /// <summary>
    /// Re-entry from a pool: the speed bonus and offsets are drawn again from the inspector values.
    /// </summary>
    void OnSpawned()
    {
        health = gameObject.GetComponent<HealthScript>();
        if (gun != null)
        {
            weapon = gun.GetComponent<WeaponScript>();
        }
        speed = baseSpeed;
        if (randomizeSpeed) speed += Random.Range(0, 12);
        offsetX = baseOffsetX + Random.Range(-maxDist, maxDist);
        offsetY = baseOffsetY + Random.Range(-maxDist, maxDist);
        // Restarts the lifetime so a reused ally gets its full deathTime again.
        totalTime = 0f;
    }

    void FireActions()
    {
        gunCounter += Time.deltaTime;
        // The timer only grows while FireActions is being called, and firing needs a main weapon;
        // the extra guns fire on the same tick as the main one.
        if (weapon && gunCounter > weapon.shotsPerSecond)
        {
            weapon.Fire(true);
            if (otherGuns.Length > 0)
            {
                foreach (WeaponScript gun in otherWeapons)
                {
                    gun.Fire(true);
                }
            }
            gunCounter = 0f;
        }
    }

    // Update is called once per frame
    void Update () {

        totalTime += Time.deltaTime;
        // A deathTime of zero disables expiry; resetting totalTime keeps the large damage from
        // being applied again on every following frame.
        if (deathTime != 0 && totalTime >= deathTime)
        {
            totalTime = 0f;
            health.HealthLoss(100000f, false);
        }

        // Without a player the last target is kept, and that target starts at the origin.
        if (Singleton.thePlayer != null)
        {
            desireX = Singleton.thePlayer.transform.position.x + offsetX;
            desireY = Singleton.thePlayer.transform.position.y + offsetY;
        }

        destination = new Vector3(desireX,desireY,0);
        // Each frame closes the fraction dt*speed of the remaining gap, e.g. about 17% at 60 fps
        // with speed 10; Lerp clamps the fraction at 1.
        transform.position = Vector3.Lerp(transform.position,destination,Time.deltaTime*speed);

        if (gun != null)
        {
            if (alwaysFire)
            {
                FireActions();
            }
            else
            {
                // The control modes are distinct strings, so at most one of these branches fires
                // per frame.
                if ((Singleton.controls == "mouse" || Singleton.controls == "keyboard") && Input.GetButton("Fire1"))
                {
                    FireActions();
                }

                if (Singleton.controls == "gamepad" && Input.GetButton("Fire1Joy"))
                {
                    FireActions();
                }

                if (Singleton.controls == "touch" && Input.touchCount == 1)
                {
                    FireActions();
                }

                if (Singleton.controls == "joystick" && Singleton.thePlayer != null)
                {
                    if (Singleton.thePlayer.GetComponent<weaponHandler>().firingNow)
                    {
                        FireActions();
                    }
                }
            }
        }
    }
}
