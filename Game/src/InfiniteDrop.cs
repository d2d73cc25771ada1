/*
 * On start, rolls once for each entry of asset and instantiates each success near this object,
 * removing it after lifeTime seconds.
 */
using UnityEngine;

public class InfiniteDrop : MonoBehaviour {
	public GameObject[] asset;
	public int[] assetSpawnChance;
	public bool overRideY;
	public float yRandomness = 30f;
	public float newYPos;
	public bool overRideX;
	public float xRandomness = -30f;
	public float newXPos;
	public float lifeTime = 10f;
	
	void Start () {
		Spawn();
	}
	
	void Update () {
		
	}
	
	void Spawn () {
		if (asset.Length == assetSpawnChance.Length) {
			for (int i = 0; i < assetSpawnChance.Length; i++) {
				int randomSpawn = UnityEngine.Random.Range(0, 100);
				// The roll is 0 to 99, so a chance of 30 succeeds on 70 to 99, 30 rolls of 100.
				if (randomSpawn >= 100 - assetSpawnChance[i]) {
					print ("Spawning Drop");
					float yValue = 0;
					if (overRideY) {
						yValue = newYPos;
					}
					else {
						yValue = transform.localPosition.y;
					}
					float xValue = 0;
					if (overRideX) {
						xValue = newXPos;
					}
					else {
						xValue = transform.localPosition.x;
					}
					
					// X and y are offset at random around the local or overridden position; z adds
					// 0 to 5 to the world z.
					Vector3 position = new Vector3(UnityEngine.Random.Range(-xRandomness, xRandomness) + xValue, UnityEngine.Random.Range(-yRandomness, yRandomness) + yValue, transform.position.z + UnityEngine.Random.Range(0f, 5f));
					GameObject drop = Instantiate(asset[i], position, transform.rotation) as GameObject;
					Destroy(drop.gameObject, lifeTime);
				}
			}
		}
		else {
			print ("Warning: Trying to drop items with a drop chance");
		}
	}
}
