/*
 * Spawns a randomly picked trophy prefab here and removes it from the shared list, so later
 * trophies cannot pick it again.
 */
using UnityEngine;

public class RandomTrophy : MonoBehaviour
{
	int trophyCount;
	int myTrophy;
	
	void Start ()
	{
		trophyCount = Singleton.trophyObjects.Count;
		
		myTrophy = Random.Range(0, trophyCount);
		
		GameObject trophy = Singleton.trophyObjects[myTrophy];
		Instantiate(trophy, transform.position, transform.rotation);
		
		Singleton.trophyObjects.Remove(Singleton.trophyObjects[myTrophy]);
	}
}
