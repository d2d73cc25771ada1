/*
 * Spawns the first asteroid prefab from the shared pool at the exit point and, if it has a Hazard,
 * makes it hurt only the player and sets its launch velocity.
 */
using UnityEngine;

public class AsteroidGun : MonoBehaviour 
{
	public GameObject[] myAsteroids;
	GameObject currentAsteroid;
	int shotNumber;
	
	public Vector3 initShotVelocity; public Vector3 randomShotVelocity;
	
	public Transform myExit;
	// Use this for initialization
	void Start () 
	{
		currentAsteroid = myAsteroids[0];
	}
	
	void FireOnce () 
	{
		Transform tempPew = PoolManager.Pools["SinglePool"].Spawn(currentAsteroid.transform, myExit.transform.position, Quaternion.identity);
		if(tempPew.GetComponent<Hazard>())
		{
			Hazard tempHaz = tempPew.GetComponent<Hazard>();
			tempHaz.damageEnemy = false;
			tempHaz.damagePlayer = true;
			// Each axis gets a random offset between minus and plus the matching
			// randomShotVelocity component, with z at 0; x range 2 plus initShotVelocity.x 5 gives
			// 3 to 7.
			Vector3 randomVelocity = new Vector3(Random.Range(-randomShotVelocity.x, randomShotVelocity.x), 
			                                     Random.Range(-randomShotVelocity.y, randomShotVelocity.y), 0);
			tempHaz.initVelocity = randomVelocity + initShotVelocity;
		}
		shotNumber ++;
		if(shotNumber > myAsteroids.Length + 1)
		{
			shotNumber = 0;
		}
		
	}
}
