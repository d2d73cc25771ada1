/*
 * When spawned from the pool, moves to the player's height and keeps its own x and z.
 */
using UnityEngine;

public class FinalFistSpawn : MonoBehaviour
{
	void OnSpawned()
	{
		Vector3 newPos = new Vector3(transform.position.x, Singleton.thePlayer.transform.position.y, transform.position.z);
		transform.position = newPos;
 	}
}
