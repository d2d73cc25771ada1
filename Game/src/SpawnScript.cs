/*
 * Spawns one weighted random asset at start, then again each time spawnPerSecond seconds have
 * built up. Each asset appears at a random height between minYSpace and maxYSpace. Its assetMover
 * can be recolored and given a new speed, and the asset is destroyed after lifeTime.
 */
using UnityEngine;
using PreviousEnums;

public class SpawnScript : MonoBehaviour {

	public float lifeTime = 10f;
	public float newSpeed;
	bool overrideSpeed;
	public GameObject[] asset;
	public float maxYSpace = 30;
	public float minYSpace = -30;
	
	public int[] assetSpawnChance;
	public float spawnPerSecond;
	private int[] assetSpawnProb;
	private int totalSpawnChance=0;
	float timeCount;
	
	Vector3 topRay;
	Vector3 botRay;
	
	public bool changeColor;
	public Color spawnColor;
	private assetMover newAssetMover;
	
	void Start () 
	{

		if(newSpeed!=0)
		{
			overrideSpeed=true;
		}
		timeCount=0;
		// Builds cumulative weights: chances of 2, 3 and 5 give 2, 5 and 10, with a total of 10.
		assetSpawnProb = new int[assetSpawnChance.Length];
		for(int i=0;i<assetSpawnChance.Length;i++)
		{
			
			totalSpawnChance+=assetSpawnChance[i];
			assetSpawnProb[i]=totalSpawnChance;
		}
		
		SpawnRandom();
	}
	
	void OnDrawGizmosSelected() //Draws rays in the scene view
	{
		topRay = new Vector3(transform.position.x, (maxYSpace),transform.position.z);
		botRay = new Vector3(transform.position.x, (minYSpace),transform.position.z);
		Gizmos.color = Color.green;
		
		Gizmos.DrawRay(topRay, Vector3.left*100*lifeTime);
		Gizmos.DrawRay(botRay, Vector3.left *100*lifeTime);
	}
	
	void SpawnRandom()
	{
		// A roll from 0 to total minus one picks the first index whose cumulative value exceeds
		// it; with 2, 5 and 10, a roll of 4 picks index 1.
		int getProb = Random.Range(0,totalSpawnChance);
		Vector3 newPos=new Vector3(transform.position.x,Random.Range(minYSpace,maxYSpace),(transform.position.z + Random.Range(0f, 5f)));
		for(int i=0;i<assetSpawnChance.Length;i++)
		{
			if(getProb<assetSpawnProb[i])
			{
				GameObject newObj= Instantiate(asset[i],newPos,transform.rotation) as GameObject;
				newAssetMover=newObj.GetComponent<assetMover>();
				
				if(changeColor)
				{
					newAssetMover.newColor=spawnColor;
				}
				if(overrideSpeed)
				{
					newAssetMover.movementSpeed=newSpeed;
				}
				Destroy(newObj.gameObject,lifeTime);
				timeCount=0;
				break;
			}
		}
	}
	
	void Update () 
	{
		// spawnPerSecond acts as an interval in seconds; SpawnRandom resets the timer when it
		// creates an asset.
		if(timeCount>=spawnPerSecond)
		{
			SpawnRandom();
		}
		else timeCount+=Time.deltaTime;
	}
}
