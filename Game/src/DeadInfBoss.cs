/*
 * Each time it is taken from the pool, it places a shop door at a fixed point and then despawns
 * itself after one second.
 */
using UnityEngine;

public class DeadInfBoss : MonoBehaviour
{
	public GameObject shopDoor;
	private Vector3 shopDoorPosition = new Vector3(1000f, 160f, 0f);
	
	private void OnSpawned ()
	{
	
		Instantiate (shopDoor, shopDoorPosition, shopDoor.transform.rotation);
		PoolManager.Pools["SinglePool"].Despawn(transform, 1f);
	
	}
	
}
