/*
 * Gives a strafing enemy a random start offset and, if randomSpeed is set, a lower smoothing
 * value, then rolls them again on a timer.
 */
using UnityEngine;
using System.Collections;

public class RandomizeStrafe : MonoBehaviour
{
	public Vector2 maxOffsets;
	public float rerollStrafeSeconds;
	private Vector2 randomOffsets;
	public float randomSpeed;
	private float baseSmoothing;
	private enemyBehaviour enemyScript;
	// Use this for initialization
	private void Start ()
	{
		RandomizeStrafes ();

		if (rerollStrafeSeconds>0)
		StartCoroutine(RerollStrafe());

	}

		private void OnSpawned(){
			// Pooled objects skip Start on reuse, so calling it here rolls new values on each
			// spawn.
			Start();
		}
	
	IEnumerator RerollStrafe(){
		
		// The integer overload leaves out the max, so this adds 0 or 1 second.
		var randomSeconds = Random.Range(0,2);
		yield return new WaitForSeconds(rerollStrafeSeconds+randomSeconds);
		// Starting the next wait before rolling keeps the rolls going forever.
		StartCoroutine(RerollStrafe());
		RandomizeStrafes();
	

	}
	

	void RandomizeStrafes(){
		if(GetComponent<enemyBehaviour>()){
		enemyScript = GetComponent<enemyBehaviour>();
		
		if(enemyScript.movementType == enemyBehaviour.moveEnum.Strafe ){
			
			randomOffsets = new Vector2(Random.Range(-maxOffsets.x, maxOffsets.x),Random.Range(-maxOffsets.y, maxOffsets.y));
			enemyScript.strafeStartOffset = randomOffsets;		
			
			if(randomSpeed > 0){
				
				// Only ever lowers smoothing from its first value, by up to randomSpeed.
				if(baseSmoothing == 0)
					baseSmoothing = enemyScript.strafeSmoothing;
				var speedF = Random.Range(-randomSpeed,0);
				
				// With a base of 5 and randomSpeed 2, smoothing ends up between 3 and 5.
				enemyScript.strafeSmoothing = baseSmoothing + speedF;
				
			}
		}
		}
	}
	
}
