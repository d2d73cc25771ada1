/*
 * Forces the NPC in whichNPC to start its interaction the first time the player enters this
 * trigger. With beginningOnly set, it fires only while the first customize tutorial flag is false;
 * otherwise it also copies doodleHomeGardenPlace2 into doodleHomeGardenPlace.
 */
using UnityEngine;

public class ForceToTalkToMe : MonoBehaviour {

	AllInteractions interaction;

	bool talkedTo;

	public GameObject whichNPC;

	public bool beginningOnly;
	int level;

	public int levelProgress;

	// Use this for initialization
	void Start () {
		if(Application.loadedLevelName == "homeGarden")
		{
			level = Singleton.lastInfWave;
		}
		else
		{
			level = levelProgress;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {


			interaction = whichNPC.GetComponent<AllInteractions>();

			if(talkedTo == false)
			{
					if(beginningOnly == false)
					{
						interaction.ForceInteract();
						talkedTo = true;
						Singleton.doodleHomeGardenPlace = Singleton.doodleHomeGardenPlace2;
					}
			else
						{
							// A set flag leaves talkedTo false, so later entries check again.
							if(Singleton.customizeTutorials[0] == false)
							{
							interaction.ForceInteract();
							talkedTo = true;
							}
						}

			}





		}
	}


}
