/*
 * Aims a boss at one of its child objects. Every lingerTime seconds a random child is picked, and
 * its local height sets the vertical strafe offset of the boss movement. When the child count
 * changes the list is rebuilt, and once no children remain the boss takes a 10000-point health
 * loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyStack : MonoBehaviour {
	
	public GameObject objToDestroy;
	List<Transform> childGunsList;
	public float lingerTime = 5f;
	int myChildren;
	HealthScript hpScript;
	public enemyBehaviour bossMovementBehaviour;
	
	void Awake()
	{
		Start();
	}
	
	void Start()
	{
		RebuildList();
		
		
		myChildren = transform.childCount;
		hpScript = objToDestroy.GetComponent<HealthScript>();
		
		StartCoroutine(ChangeTargetsOffset(RandomNum()));
		
			
		
	}
	
	
	void RebuildList()
	{
		print("rebuilding List");
		childGunsList = new List<Transform>();
		
		foreach(Transform child in this.gameObject.transform)
		{
			childGunsList.Add(child);
		}
	}
	
	
	/// <summary>
	/// Integer Random.Range excludes the maximum, so this yields 0 to myChildren - 1.
	/// </summary>
	int RandomNum()
	{	
		return Mathf.FloorToInt(Random.Range(0,myChildren));
	}
	
	IEnumerator ChangeTargetsOffset(int newTarget)
	{
		print ("Changing Target Offset" + newTarget);
		float newOffset;
		if(childGunsList[newTarget] != null)
		{
			print("current Local position : " + childGunsList[newTarget].localPosition.y);
			newOffset= childGunsList[newTarget].localPosition.y;
		}else{
			RebuildList();
			newOffset = childGunsList[newTarget].localPosition.y;
		}
		// A child at local y 40 gives an offset of -40 + 26 = -14.
		bossMovementBehaviour.strafeStartOffset.y = -newOffset + 26f;
		
		yield return new WaitForSeconds(lingerTime);
		
		// Each run starts the next one after the wait, so retargeting repeats until the coroutine
		// is stopped.
		StartCoroutine(ChangeTargetsOffset(RandomNum()));
	}
	
	void Update()
	{
		if(Time.timeScale > 0f)
		{
	
		if(myChildren != transform.childCount)
		{
			myChildren = transform.childCount;
			RebuildList();
			
			if(hpScript != null && myChildren <= 0)
			{
				hpScript.HealthLoss(10000,false);
			}
		}
		}
		
	}
}
