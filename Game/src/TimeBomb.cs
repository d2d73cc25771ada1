/*
 * Counts up while enemyBehaviour.distance is below proximity and sets the HealthScript flashing.
 * Once deathTime is reached, it spawns every boomCalls prefab and deals more damage than the
 * remaining HP.
 */
using UnityEngine;

public class TimeBomb : MonoBehaviour {
	
	public GameObject[] boomCalls;
	public float deathTime;
	float deathTimer;
	HealthScript health;
	enemyBehaviour enBehav;
	public float proximity=400;
	
	bool broken;
	
	/// <summary>
	/// A missing HealthScript or enemyBehaviour marks the bomb as broken, which stops all of its
	/// Update work.
	/// </summary>
	void Awake()
	{
		if(!GetComponent<HealthScript>()){
		print("no health script for TimeBomb to access");
		broken = true;
		} else {
			health = GetComponent<HealthScript>();
		}
		if(!GetComponent<enemyBehaviour>()){
			print ("no enemy behavior script for TimeBomb to access");
			broken = true;
		} else {
			enBehav = GetComponent<enemyBehaviour>();
		}
	}
	
	void OnSpawned()
	{
		deathTimer=0;
	}
	
	void Update () {
	
		if( Time.timeScale>0 && !broken)
		{
		
		if(enBehav.distance<proximity)
		{
			deathTimer+=Time.deltaTime;
			GetComponent<HealthScript>().flashing=true;
		}	
		
		
		if(deathTimer>=deathTime)
		{
			for(int i=0; i<boomCalls.Length;i++)
			{
				PoolManager.Pools["SinglePool"].Spawn(boomCalls[i].transform,transform.position,transform.rotation);
			}
			health.HealthLoss(health.HP+50,false);
		}
		}	
	}
}
