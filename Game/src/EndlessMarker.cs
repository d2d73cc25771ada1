/*
 * Marker with two integer settings, drawn in the editor as a green wire box.
 */
using UnityEngine;

public class EndlessMarker : MonoBehaviour {
	public int difficultyBonus;
	public int importance;

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(transform.position, new Vector3(10, 10, 1));
	}
}
