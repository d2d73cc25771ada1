/*
 * Stores start position transforms and, when selected in the editor, outlines a red boxSizeX by
 * boxSizeY box.
 */
using UnityEngine;

public class Formation : MonoBehaviour {
	
	public Transform[] startPositions;

	GameObject waveHandObj;

	public float boxSizeY = 100f;
	public float boxSizeX = 100f;
	
	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, new Vector3(boxSizeX, boxSizeY, 1.0f));
	}
}
