/*
 * Holds the cargo under the guide's x while ropes remain; once none are left it speeds the cargo
 * up, destroys it above y 300, and ends the mission if endMission is set.
 */
using UnityEngine;

public class CargoHolder : MonoBehaviour 
{
	public GameObject guide;
	public GameObject cargo;
	int ropes;
	bool broken;
	public bool endMission;
	
	void Start ()
	{
	
	}
	
	void Update () 
	{
		if(Time.timeScale > 0)
		{
			// Two children are not ropes, so three children mean one rope.
			ropes = transform.childCount - 2;
			if(cargo != null)
			{
				if(ropes <= 0)
				broken = true;
				
				if(!broken)
				{
					cargo.transform.position = new Vector3(guide.transform.position.x, cargo.transform.position.y, cargo.transform.position.z);
				}
				if(broken)
				{
					if(endMission)
					{
						Singleton.missionEnd = true;
					}
					cargo.GetComponent<enemyBehaviour>().inactiveSpeed += Time.deltaTime*500;
					if(cargo.transform.position.y > 300)
						Destroy(cargo);
				}
			}
		}
	}
}
