/*
 * Periodically launches pooled missiles in random directions while enemies exist, using stats for
 * the current upgrade level. Start reads the level, writes damage, speed and turn rate onto the
 * missile's Ammunition, then starts FireSequence. Update re-checks whether firing is allowed every
 * 31 frames from Singleton.currentEnemies. FireSequence waits the interval, then either fires,
 * which restarts the sequence, or nests another wait.
 */
using UnityEngine;
using System.Collections;

public class Mod_Missile : Module
{
    public GameObject missile;
    public float[] secondsBetweenMissile;
    public int[] missileDamage;
    public float[] missileSpeed;
    public float[] missileTurnRate;
    int curUpLevel;
    float curSecBetweenMissile;
    float curMissileDamage;
    float curMissileSpeed;
    int count;
    bool allowedToFire;

    // Use this for initialization
    void Start()
    {
        CheckUpgradeLevel();
        Initialize();
        count = 0;
        allowedToFire = false;
        // Start calls OnSpawned directly, so the firing loop also begins on first creation.
        OnSpawned();
    }

    void OnSpawned()
    {
        StartCoroutine(FireSequence());
    }

    void Initialize()
    {
        // Upgrade levels run from 1, so level 2 reads index 1 of each array.
        curUpLevel = currentUpgradeLevel - 1;

        //player side code
        Ammunition ammo = missile.GetComponent<Ammunition>();
        ammo.damage = missileDamage[curUpLevel];
        ammo.speed = missileSpeed[curUpLevel];
        ammo.turnRate = missileTurnRate[curUpLevel];
        curSecBetweenMissile = secondsBetweenMissile[curUpLevel];
    }

    // Update is called once per frame
    void Update()
    {
        if (count < 30)
        {
            count++;
        }
        else
        {
            if (Singleton.currentEnemies.Count > 0)
            {
                allowedToFire = true;
            }
            else
            {
                allowedToFire = false;
            }
            count = 0;
        }
    }
    IEnumerator FireSequence()
    {
        yield return new WaitForSeconds(curSecBetweenMissile);

        if (allowedToFire)
        {
            Fire();
        }
        else
        {
            // With no enemies, another interval passes in a nested sequence until firing is
            // allowed.
            yield return StartCoroutine(FireSequence());
        }
    }

    void Fire()
    {
        Quaternion myQuat = Quaternion.Euler(0, 0, Random.Range(0, 360));
        PoolManager.Pools["SinglePool"].Spawn(missile.transform, this.transform.position, myQuat);
        StartCoroutine(FireSequence());
    }
}
