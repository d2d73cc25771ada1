/*
 * Hidden level picker toggled with the G key, where OnGUI draws one column of buttons for
 * exploration scenes and one for flight scenes. Exploration buttons load their scene directly.
 * Flight buttons fill the inventories with every weapon, wing and nose if any of the three is
 * empty, load the customizer and store the chosen scene as the mission. Both kinds then have the
 * Singleton component on this object prepare the level.
 */
using UnityEngine;

public class LoaderMenu : MonoBehaviour
{
	bool isActive;
	
	/// <summary>
	/// Names and scenes pair by index, so each scene array must be at least as long as its names
	/// array.
	/// </summary>
	public string[] explorationLevels;
	public string[] explorationScenes;
	
	public string[] flightLevels;
	public string[] flightScenes;
	
	public GameObject[] allInventory;
	
	float buttonWidth = 140;
	float buttonHeight = 30;
	
	void Start ()
	{
	}
			
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.G))
		{
			isActive = !isActive;
		}
	}
	
	void OnGUI ()
	{
		if(isActive)
		{
			for(int i = 0; i < explorationLevels.Length; i++)
			{
				BuildExplorationButton(i, explorationLevels[i], explorationScenes[i]);
			}
			for(int i = 0; i < flightLevels.Length; i++)
			{
				BuildFlightButton(i, flightLevels[i], flightScenes[i]);
			}
		}
	}
	
	void BuildExplorationButton(int position, string levelName, string sceneName)
	{
		// Rows stack down from y = 60, one buttonHeight apart; for example, row 2 starts at 30 * 2
		// + 60 = 120.
		if(GUI.Button(new Rect(10, buttonHeight * position + 60, buttonWidth, buttonHeight*0.8f), levelName))
        {
			Singleton.flight = false;
			Singleton.customize = false;
			
			Singleton.LoadLevel(sceneName);
			PrepareForLevel();
		}
	}
	
	void BuildFlightButton(int position, string levelName, string sceneName)
	{
		// Flight buttons sit in a second column, 20 units right of the first column's left edge
		// plus one button width.
		if(GUI.Button(new Rect(20 + buttonWidth, buttonHeight * position + 60, buttonWidth, buttonHeight*0.8f), levelName))
        {
			// A single empty inventory is enough to add every item to all three.
			if(Singleton.wingInventory.Count < 1 || Singleton.noseInventory.Count < 1 || Singleton.weaponInventory.Count < 1)
			{
				AddAllEquips();
			}
			
			Application.LoadLevel("customizer");
			
			Singleton.missionScene = sceneName;
			Singleton.flight = false;
			Singleton.customize = true;
			
			PrepareForLevel();
		}
	}
	
	public void AddAllEquips()
	{
		foreach (GameObject weap in Singleton.allWeapons)
		{
			GetComponent<Singleton>().AddItem(weap);
		}
		foreach (GameObject wing in Singleton.allWings)
		{
			GetComponent<Singleton>().AddItem(wing);
		}
		foreach (GameObject nose in Singleton.allNoses)
		{
			GetComponent<Singleton>().AddItem(nose);
		}
	}
	
	void PrepareForLevel()
	{
		GetComponent<Singleton>().PrepareLevel();
	}
}
