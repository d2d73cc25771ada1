/*
 * At start, turns this object by a random whole-degree angle around each enabled axis, applying x,
 * then y, then z in local space.
 */
using UnityEngine;

public class RandomRotation: MonoBehaviour
{
	public bool randomX = false;
	public bool randomY = false;
	public bool randomZ = true;
	
	
	void Start ()
	{
		if (randomX)
		{
			// The integer overload of Random.Range excludes 359, so angles run from 0 to 358.
			this.gameObject.transform.Rotate(new Vector3(Random.Range(0, 359), 0, 0));
		}
		
		if(randomY)
		{
			this.gameObject.transform.Rotate(new Vector3(0, Random.Range(0, 359), 0));
		}
		
		if(randomZ)
		{
			this.gameObject.transform.Rotate(new Vector3(0, 0, Random.Range(0, 359)));
		}
	}
}
