/*
 * Places this link evenly on the line from begin to end at its own z; once either end is gone it
 * moves forward and is destroyed five seconds later.
 */
using UnityEngine;

public class ChainPeice : MonoBehaviour 
{
	public GameObject begin;
	public GameObject end;
	public int thisNumber;
	public int totalPeices = 5;
	
	Vector3 difference;
	Vector3 finalCoords;
	float initZ;
	bool faded;
	// Use this for initialization
	void Start () 
	{
		initZ = transform.position.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.timeScale > 0)
		{
			if(begin!=null && end != null)
			{
				difference = (begin.transform.position - end.transform.position);
				// With totalPeices 5 and thisNumber 2, the link sits two fifths of the way from
				// begin to end.
				finalCoords = (-(difference/totalPeices*thisNumber)+begin.transform.position);
				transform.position = new Vector3(finalCoords.x, finalCoords.y,initZ);
			}
			else
			{
				FadeOut();
				// faded stops Destroy being scheduled again each frame.
				if(!faded)
				{
				Destroy(gameObject, 5);
				faded = true;
				}
			}
		}
	}
	
	void FadeOut()
	{
		transform.Translate(Vector3.forward*300*Time.deltaTime);
	}
}
