/*
 * Spawns at most one ally from each of three prefab arrays via the shared pool, chosen by levels
 * read from Singleton, and records them so ClearAllies can later kill them. OnSpawned clamps the
 * levels before spawning, so the stored levels must be set before this object spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllyManager : MonoBehaviour 
{
	public GameObject[] weaponAllies;
	public GameObject[] wingAllies;
	public GameObject[] noseAllies;
	
	List<GameObject> allCurrentlySpawned;
	
	int weaponLevel; int wingLevel; int noseLevel;
	
	void OnSpawned()
	{
		FindLevels();
		SpawnMyAllies();
	}
	
	void FindLevels()
	{
		// Clamping to the array length keeps the level-minus-one index in range: with three weapon
		// allies and a stored level of 5, weaponLevel is 3 and weaponAllies[2] spawns.
		weaponLevel = Mathf.Clamp(Singleton.weaponAllyLevel, 0, weaponAllies.Length);
		wingLevel = Mathf.Clamp(Singleton.wingAllyLevel, 0, wingAllies.Length);
		noseLevel = Mathf.Clamp(Singleton.noseAllyLevel, 0, noseAllies.Length);
	}
	
	void SpawnMyAllies()
	{
		SpawnIndividualAlly(weaponLevel, weaponAllies);
		SpawnIndividualAlly(wingLevel, wingAllies);
		SpawnIndividualAlly(noseLevel, noseAllies);
	}
	
	void SpawnIndividualAlly(int equipLevel, GameObject[] allyList)
	{
		// Level 0 spawns nothing; level N spawns entry N-1.
		if(equipLevel > 0)
		{
			//Spawn one ally
			GameObject tempAlly = allyList[equipLevel - 1];
			Transform temp = PoolManager.Pools["SinglePool"].Spawn(tempAlly.transform, transform.position, Quaternion.identity);
			print ("ally manager on " + gameObject.name + " spawned " + temp.name);
			if(allCurrentlySpawned == null)
			{
				allCurrentlySpawned = new List<GameObject>();
			}
			allCurrentlySpawned.Add(temp.gameObject);
			print ("all currently spawned is now " + allCurrentlySpawned.Count);
		}
	}
	
	public void ClearAllies()
	{
		print ("the clear allies function ran");
		//Run through the allCurrentlySpawned list then deal 1000 damage to everything in it.
		if(allCurrentlySpawned != null)
		{
			foreach(GameObject eachAlly in allCurrentlySpawned)
			{
				if(eachAlly.GetComponent<HealthScript>().HP >= 0)
				{
				print ("ally manager is killing " + eachAlly.name);
				eachAlly.GetComponent<HealthScript>().HealthLoss(1000, false);
				}
			}
		}
		else
			print ("allCurrentlySpawned is null");
		// Replaced even when null, so later spawns start a fresh list.
		allCurrentlySpawned = new List<GameObject>();
	}
}
