/*
 * Spawns a wave of pooled prefabs on a fixed frame interval while summoning is on, and can damage
 * every summon it still tracks. Update drives the timer and calls Summon, which spawns each entry
 * of summons from the "SinglePool" pool and records it in allSummons. Update also drops despawned
 * entries, so KillSummons only hits live summons.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveSummoner : MonoBehaviour {

    public int summonFrequencySeconds = 3;
    public float distanceBetweenSummonsX;
    public float distanceBetweenSummonsY = -2;
    public Vector3 topSummonOffset;

    public GameObject[] summons;
    public bool summoning;

    private List<GameObject> allSummons;

    private int counter;

    private void Start()
    {
        allSummons = new List<GameObject>();
    }

    private void Summon()
    {
        //summons in a cluster, increasing distance between summons in list
        for (int i = 0; i < summons.Length; i++)
        {
            // Offsets grow with each prefab's index, so with X spacing 0 and the default Y of -2,
            // the third prefab (i = 2) lands at topSummonOffset plus (0, -4, 0).
            Vector3 distanceOffset = new Vector3(i * distanceBetweenSummonsX, i * distanceBetweenSummonsY, 0);
            Vector3 finalPos = topSummonOffset + distanceOffset;

            Quaternion spawnRotation = transform.rotation;

            Transform spawnedSummon = PoolManager.Pools["SinglePool"].Spawn(summons[i].transform, finalPos, spawnRotation);
            allSummons.Add(spawnedSummon.gameObject);
        }
    }

    public void KillSummons()
    {
        foreach (var summon in allSummons)
        {
            if (summon != null)
            {
                summon.GetComponent<HealthScript>().HealthLoss(200, false);
            }
        }
        allSummons.Clear();
    }


    // Update is called once per frame
    void Update()
    {
        // A summon despawned back to the pool is no longer this summoner's, even if it is reused.
        allSummons.RemoveAll(summon => summon == null || !summon.active);
        // While time is paused the counter holds its value, so the wave is delayed rather than
        // reset.
        if (Time.timeScale > 0)
        {
            //frequency * 60 == seconds
            int delayFrames = summonFrequencySeconds * 60;

            if (summoning)
            {
                // The counter climbs from 0 to delayFrames before firing, so a wave spawns every
                // delayFrames + 1 frames, which is 181 with the default 3.
                if (counter < delayFrames)
                {
                    counter += 1;
                }
                else
                {
                    Summon();
                    counter = 0;
                }
            }
        }
    }
}
