/*
 * On Awake, returns the shared Singleton state to a fresh game. It zeroes the wave and spark
 * counters, empties the inventories, upgrade levels and item lists, and creates new tutorial and
 * quest flag arrays. It also sets default ship part indices and placement positions and fills
 * fifty blank missions. It then reloads the trophy prefab list from Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonResetter : MonoBehaviour {
	
	void Awake(){
		Singleton.touchTimer = 0;
	Singleton.farthestInfWave = 0;
	Singleton.lastInfWave = 0;
   	Singleton.currentInfWave = 0;
	Singleton.sparks = 0;
   	Singleton.lastInfSparks = 0;
   	Singleton.currentInfSparks = 0;
	Singleton.bestInfSparks = 0;
	Singleton.campaignScene = null;
	Singleton.groundQuests = new bool[15];
	Singleton.thisSaveFile = string.Empty;
	Singleton.levelToLoad = string.Empty;
		Singleton.currentWeap1 = 0;
		    // The second weapon slot defaults to index 1 and all other parts to 0, for both the
		    // current and the preview choices.
		    Singleton.currentWeap2 = 1;
		    Singleton.currentNose = 0;
		    Singleton.currentWing = 0;
		Singleton.previewWeap1 = 0;
		    Singleton.previewWeap2 = 1;
		    Singleton.previewNose = 0;
		    Singleton.previewWing = 0;
	Singleton.weaponInventory = new List<GameObject>();
		Singleton.noseInventory = new List<GameObject>();
		Singleton.wingInventory = new List<GameObject>();
		
	Singleton.upgradeLevels = new Dictionary<string, int>();
	Singleton.allMissions = new MissionClass[50];
		Singleton.isUpgrading = false;
		Singleton.givenItems = new List<string>();
		Singleton.doodleHomeGardenPlace = new Vector3(-120 , 10.6f, -21.3f);
		Singleton.joystickTutorials = new bool[6];
		Singleton.touchTutorials = new bool[6];
		Singleton.mouseTutorials = new bool[6];
		Singleton.keyboardTutorials = new bool[6];
		Singleton.gamepadTutorials = new bool[6];
		
		Singleton.customizeTutorials = new bool[6];
		Singleton.platformerTutorials = new bool[6];
		Singleton.firstRun = true;
		Singleton.doodleCampaignPlacing = new Vector3(-87, 1.2f, 3);
		Singleton.currentShip = new GameObject[4];
		Singleton.trophyList = new List<string>();
		
		// Gives every mission slot a default MissionClass so that no entry is null.
		for (int i = 0; i < Singleton.allMissions.Length; i++)
		{
			Singleton.allMissions[i] = new MissionClass();
		}
	Singleton.trophyObjects = new List<GameObject>();
		// Fills the new list with every asset in the Resources folder named trophies; RandomTrophy
		// draws from this list and shrinks it.
		if (Singleton.trophyObjects.Count < 1)
		{
			Object[] trophies = Resources.LoadAll("trophies");
			for (int i = 0; i < trophies.Length; i++)
			{
				Singleton.trophyObjects.Add(trophies[i] as GameObject);
			}
		}
	}
}
