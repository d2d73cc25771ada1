/*
 * Holds the object at rotationDefault each unpaused frame. Once it moves left of minX, its
 * animation stops and its enemyBehaviour speeds are set to zero.
 */
using UnityEngine;
using PreviousEnums;

public class TetrisBoss : MonoBehaviour 
{

	public float minX;
	public Vector3 rotationDefault;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		if( Time.timeScale>0)
		{
			transform.eulerAngles=rotationDefault;
			if (transform.position.x < minX) 
			{
				GetComponent<Animation>().enabled=false;
				GetComponent<enemyBehaviour>().movementSpeed=0;
				GetComponent<enemyBehaviour>().inactiveSpeed=0;
			}
		}
	}
}
