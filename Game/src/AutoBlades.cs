/*
 * Copies a melee collider's box onto this object as a trigger, then swings this arm's blades while
 * an on-screen enemy-tagged collider with a HealthScript on it or a child stays inside. Until
 * BuildCollider runs, triggers are ignored.
 */
using UnityEngine;

public class AutoBlades : MonoBehaviour 
{
	bool isMelee;
	public int whichArm;
	public weaponHandler wepHandler;
	
	//auto attack box	
	BoxCollider meleeCollider; BoxCollider thisCollider;
	HealthScript[] hpRay;
	
	void Start()
	{
		hpRay = new HealthScript[2];
	}

	public void BuildCollider(BoxCollider aaCollider)
	{
		print ("Building Collider for Auto Attack");
		meleeCollider = aaCollider;
		isMelee = true;
		if(gameObject.GetComponent<BoxCollider>() == null)
		{
			thisCollider = gameObject.AddComponent("BoxCollider") as BoxCollider;
		}
		else
		{
			thisCollider = gameObject.GetComponent<BoxCollider>();
		}
		thisCollider.center = meleeCollider.center;
		thisCollider.size = meleeCollider.size;
		
		// Being a trigger makes OnTriggerStay fire rather than physical collisions.
		thisCollider.isTrigger = true;
	}

	void OnTriggerStay(Collider other)
	{		
		if(isMelee)
		{
			if(other.gameObject.tag == "enemy")
			{
				hpRay[0] = other.GetComponentInChildren<HealthScript>();
				hpRay[1] = other.GetComponent<HealthScript>();
				
				if(hpRay[0] || hpRay[1])
				{
					if(Singleton.CheckIfOnScreen(other.transform.position))
					{	
						wepHandler.SwingBlades(whichArm);
					}
				}
			}
		}
	}
}
