/*
 * Places each knight at a slot of a shared formation by setting its strafe start offset. Awake
 * links the knight's type to the wave director's formation list and knight list. OnSpawned adds
 * the knight to that shared knight list, and OnDespawned removes it. The knight's list index picks
 * its slot and is re-read each frame in Update once a frame countdown runs out, so knights move up
 * when one ahead of them leaves. Indexes past the end of the formation get a random offset
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAutoFormation : MonoBehaviour {

	public int knightType;
	int currentPositionNumber;
	List<Vector3> positionList;
	List<GameObject> knightList;
	enemyBehaviour eBehave;
	public Vector2 minMaxRandX = new Vector2(600,1000);
	public Vector2 minMaxRandY = new Vector2(-400,400);
	EndlessWaveDirector EWD;
	int lastPositionIndex;
	int checkCounter = 10;
	int listCounter;

	
	void Awake()
	{
		// Starts at -3, a value IndexOf never returns, so the first SetOffset always applies an
		// offset.
		lastPositionIndex = -3;
		currentPositionNumber = 0;
		checkCounter = 10;
		positionList = new List<Vector3>();
		EWD = GameObject.Find("WaveControl").GetComponent<EndlessWaveDirector>();
		eBehave = gameObject.GetComponent<enemyBehaviour>();
		
		// Only hooks up the director's shared lists, because positionList is still empty; the
		// pool's OnSpawned then joins the knight list. If the director's formation list is empty,
		// the knight never joins.
		CheckType(false);
		
	}
	
	
	/// <summary>
	/// The field ends up holding the director's list object itself, so adds and removes by any
	/// knight of this type are seen by all of them.
	/// </summary>
	void ReferenceKnightList(ref List<GameObject> otherKnightList)
	{
		knightList = otherKnightList;
	}
	
	void SetOffset()
	{
		currentPositionNumber = knightList.IndexOf(gameObject);
		
		// Does nothing while the index is unchanged. For example, with knights at 0, 1 and 2,
		// removing the first moves the others to 0 and 1, and each then takes that slot.
		if(currentPositionNumber != lastPositionIndex){
			if(currentPositionNumber < positionList.Count)
			{
				eBehave.strafeStartOffset = positionList[currentPositionNumber];
				
			}else{
				float rx = Random.Range(minMaxRandX.x,minMaxRandX.y);
				float ry = Random.Range(minMaxRandY.x,minMaxRandY.y);
				
				Vector2 randVec = new Vector2(rx,ry);
				eBehave.strafeStartOffset = randVec;
			}
			
			lastPositionIndex = currentPositionNumber;
		}
		
	}
	
	
	/// <summary>
	/// A knightType other than 0, 1 or 2 matches no case, so nothing happens.
	/// </summary>
	void CheckType(bool addToList)
	{
		switch (knightType) {
		case 0:
		// sword
			if(positionList.Count == 0)
			{
				positionList = EWD.swordKnightFormations;
				ReferenceKnightList(ref EWD.swordKnights);
				print("this is a Sword knight: " + gameObject);
				
			}else{
				if(addToList)
				{
					knightList.Add(gameObject);
					print("adding swordKnight to list");
					SetOffset();
				}else{
					knightList.Remove(gameObject);
				}
			}
			break;
		case 1:
		//gun
			if(positionList.Count == 0)
			{
				positionList = EWD.gunKnightFormations;
				ReferenceKnightList(ref EWD.gunKnights);
				print("this is a Gun knight: " + gameObject);
				
			}else{
				if(addToList)
				{
					knightList.Add(gameObject);
					SetOffset();
				}else{
					knightList.Remove(gameObject);
				}
			}
			break;
		case 2:
		//elite
			if(positionList.Count == 0)
			{
				positionList = EWD.eliteKnightFormations;
				ReferenceKnightList(ref EWD.eliteKnights);
				print("this is a Elite knight: " + gameObject);
				
			}else{
				if(addToList)
				{
					knightList.Add(gameObject);
					SetOffset();
				}else{
					knightList.Remove(gameObject);
				}
			}
			break;
		}
		
	}
	
	void OnSpawned()
	{
		checkCounter = 20;
		CheckType(true);
	}
	
	void OnDespawned()
	{
		CheckType(false);
	}
	
	void Update()
	{
		if(gameObject.active)
		{
			// Waits checkCounter frames (20 after a spawn) before the slot is re-checked each
			// frame.
			if(checkCounter > 0)
			{
				checkCounter --;
				
			}else{
				checkCounter = 0;
				SetOffset();
			}
		}
	}
}
