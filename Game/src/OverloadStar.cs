/*
 * Homes this object on the object named core_position each unpaused frame. When it touches an
 * InkCollector trigger it adds the nose's comboSize to its kills, spawns endParticle and destroys
 * itself.
 */
using UnityEngine;
using PreviousEnums;

public class OverloadStar : MonoBehaviour
{

	public float speed;
	GameObject player;
	GameObject noseObject;
	SpecialScript nose;
	public GameObject endParticle;
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
		if(Time.timeScale>0)
		{
			//GETTING THE NOSE
			if( noseObject == null)
			{	
				// The lookup and the component fetch happen on separate frames, so the
				// SpecialScript is read on the frame after the nose object is found.
				noseObject=GameObject.Find(Singleton.currentShip[2].name + "(Clone)");
			}
			else if(nose==null)
			{
				nose=noseObject.GetComponent<SpecialScript>();
			}

			//GETTING THE PLAYER POSITION
			if(player==null)
			{
				player=GameObject.Find("core_position");
			}
			if(player!=null)
			{	
				transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
			}
		}
		
	}
	
	void AddOverload()
	{
		if(nose!=null)
		{
			nose.kills+=nose.comboSize;
			Instantiate(endParticle,transform.position,Quaternion.identity);
			
			Destroy(gameObject);
		}	
		
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "InkCollector")
		{
			AddOverload();
		}
	}
}
