/*
 * Sets the linked object's z to the given value, keeping its x and y.
 */
using UnityEngine;

public class ChangeDepth : MonoBehaviour 
{
	public GameObject affectedObject;
	
	public void MoveMyDepth(float zCoord)
	{
		affectedObject.transform.position = new Vector3(affectedObject.transform.position.x, affectedObject.transform.position.y, zCoord);
	}
}
