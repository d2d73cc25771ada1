/*
 * At start, deactivates this object and its children unless the farthest wave reached is at least
 * minWaveNumber; with reverse set, it deactivates once that wave has been reached instead.
 */
using UnityEngine;

public class DeactivateBeforeWave : MonoBehaviour {

	public int minWaveNumber;
	public bool reverse;
	
	void Start () {
		if(!reverse && Singleton.farthestInfWave < minWaveNumber){
			
			print("deactivating " + gameObject.name + " because player hasn't reached wave " + minWaveNumber);
			
			gameObject.SetActiveRecursively(false);
		}
		if(reverse && Singleton.farthestInfWave >= minWaveNumber){
			print("deactivating " + gameObject.name + " because player has passed wave " + minWaveNumber);
			gameObject.SetActiveRecursively(false);
		}
	}
	
}
