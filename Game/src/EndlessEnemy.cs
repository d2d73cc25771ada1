/*
 * Data asset that describes one enemy prefab and its numeric spawn settings.
 */
using UnityEngine;

public class EndlessEnemy : ScriptableObject {
	public GameObject prefab;
	public int diff;
	public int firstAppears;
	public int lastAppears;
	public int avaPosInt;
	public int maxNumber;
}
