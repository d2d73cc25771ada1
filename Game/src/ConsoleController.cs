/*
 * Runs an in-game text console. The period key slides it in and out, and Up and Down recall
 * earlier entries. Each submitted line is split into a command word and an optional integer, then
 * dispatched by a switch. Commands either print details to the text list, change shared game state
 * on Singleton (ink, tokens, unlocks, wave), read the three save slots through SaveLoad, or clear
 * all saves and reload the menu. Submitted lines are kept newest-first in inputHistory, and
 * inputLocation indexes into it while browsing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class ConsoleController : MonoBehaviour {
	/// <summary>
	/// Submitted lines, with the newest at index 0, because OnSubmit inserts at the front.
	/// </summary>
	private System.Collections.Generic.List<string> inputHistory;
	/// <summary>
	/// Position in inputHistory while browsing with the arrow keys. -1 means not browsing, and
	/// OnSubmit resets it to that.
	/// </summary>
	private int inputLocation = -1;
	
	//UI Bits
	private bool consoleActive;
	public UIInput consoleInput;
	public UITextList textList;
	public TweenPosition consoleTween;
	
	//Save File arrays
	private bool[] saveFilled;
	/// <summary>
	/// Parallel per-slot arrays: index 0 to 2 is save slot 1 to 3 in /accountinfo. Each slot is
	/// filled by SaveLoad.LoadConsoleSaveData only when that slot's file exists.
	/// </summary>
	private string[] saveFileNames; 
	private float[] timePlayed;
	private int[] ink;
	private int[] tokens;
	private int[] trophies;
	private string[] lastLevel;
	private Vector3[] lastPosition;
	private int[] farthestWave;
	private int[] weaponCount;
	private int[] wingCount;
	private int[] noseCount;
	private bool inspectActive;
	
	//all the possible quests for trophies
	private string[] questNames = new string[]{"Training On The Rocks","The Battleship","Target Practice","Brethren","Treetop Battle","The Demented Doodles","The Owls","Counter Attack","The Lost Fortress","Breaking the Perimeter","Stolen Artifact","Face Off","Defenders of the Elder","Clearing a Path","Stone Dragon"};
	
	// Use this for initialization
	void Start () {
		inputHistory = new List<string>();
		
		saveFilled = new bool[3];
		saveFileNames = new string[]{"save0.bps","save1.bps","save2.bps"};
		timePlayed = new float[3];
		ink = new int[3];
		tokens = new int[3];
		trophies = new int[3];
		lastLevel = new string[3];
		lastPosition = new Vector3[3];
		farthestWave = new int[3];
		weaponCount = new int[3];
		wingCount = new int[3];
		noseCount = new int[3];
		
		textList.Add("Ballpoint Universe Infinite. Version 1-30-2014-1 (SteamCloud)");
		textList.Add("Welcome to the BPU console. Press the . (period) key to open/close this.");
		textList.Add("");
		textList.Add("Common commands...");
		textList.Add("/accountinfo  Lists information about all save data for this account");
		textList.Add("/saveinfo  Lists information about the current save file");
		textList.Add("/resetaccount  Clears all save files for this account. Warning, this cannot be undone!");
		
	}
	
	// Update is called once per frame
	void Update () {
		//UI Bits
		if (consoleActive){
			if (Input.GetKeyDown(KeyCode.UpArrow)){
				if (inputHistory.Count > 0){
					// The index advances to the entry shown, so the first Up press shows the most
					// recent command.
					if (inputLocation < inputHistory.Count - 1){
						inputLocation++;
					}
					consoleInput.text = inputHistory[inputLocation];
					consoleInput.selected = true;	
				}
			}
			// Down moves toward newer entries but stops at index 0. While not browsing (-1) it
			// shows nothing and only refocuses the field.
			if (Input.GetKeyDown(KeyCode.DownArrow)){
				if (inputLocation > 0){
					inputLocation--;
				}
				if (inputLocation >= 0){
					consoleInput.text = inputHistory[inputLocation];
				}
				consoleInput.selected = true;	
			}
		}
		// The console toggles on key release, and ActivateConsole clears the field both when
		// opening and when closing.
		if (Input.GetKeyUp(KeyCode.Period)){
			if (consoleActive){
				ActivateConsole(false);
			}
			else{
				ActivateConsole(true);
			}
			
		}
	}
	
	/// <summary>
	/// Plays the slide tween forward to show and backward to hide, and gives or removes input focus
	/// to match.
	/// </summary>
	void ActivateConsole(bool direction){
		consoleTween.Play(direction);
		consoleActive = direction;
		consoleInput.text = "";//clear, always!
		consoleInput.selected = direction;//focus on/off
	}
	
	/// <summary>
	/// Parses and runs one console line. Any text after the first space is parsed as an int. If
	/// parsing fails or gives 0, number stays 0 and the command uses its default, so "/tokenup 0"
	/// and "/tokenup x" both add 10. Nothing runs while inspectActive is set.
	/// </summary>
	void OnSubmit(){
		inputLocation = -1;//reset the input location
		if (textList != null && !inspectActive){
			int number = 0;
			string numberText = "";
			bool numberInput = false;
			
			
			//Actual text parsing now
			string text = consoleInput.text;
			text = NGUITools.StripSymbols(text).Trim();
			// History keeps the whole line, argument included, before it is split.
			inputHistory.Insert(0,text);
			
			
			//for transforming strings in to useful numbers
			int theSeperator = text.IndexOf(' ');
			print ("seperator is at index: "+theSeperator);
			// Example: "/tokenup 25" has its space at index 8, so numberText is "25", number is 25
			// and text becomes "/tokenup".
			if (theSeperator != -1 ){
				numberText = text.Substring(theSeperator).Trim();
				int.TryParse(numberText, out number);
				text = text.Remove(theSeperator,text.Length-theSeperator);
				print("Number String is: "+numberText+", Extracted int is: "+number);
				print("Remaining String is :"+text);
			}
			
			// Zero doubles as "no argument", so a literal 0 cannot be passed to any command.
			if (number != 0){
				numberInput = true;
			}
			
			print("Number input = "+numberInput);
			//filter out whitespace
			text = text.Trim();
			
			print ("Text is: "+text);
			
			// A line that is empty after stripping leaves the field as it is and falls through to
			// the default case.
			if (!string.IsNullOrEmpty(text)){	
				//clear the view for everything but whitespace
				consoleInput.text = "";
			}
				
			switch(text){
				//Horribly bogus way to cheat...
			case "/sorryaboutthesavefiles":
				textList.Add("");
				textList.Add("List of cheats. If thats how you roll...");
				textList.Add("");
				textList.Add("/ganims # - Gives # number of ink");
				textList.Add("/theremightbeacowlevel - Unlocks all flight levels for this session (Playable from pause menu!)");
				textList.Add("/seventyisthenewsixty - Sets last infinite level to 70");
				textList.Add("/tokenup # - Gives # amount of tokens");
				textList.Add("");
				break;
			
			// Ignored in the menu scene. Adds the same amount to both sparks and deltaSparks: 1000
			// when no number is given, otherwise the number as typed, including a negative one.
			case "/ganims":
				if (Application.loadedLevelName != "menu"){
					if (numberInput){
						Singleton.deltaSparks += number;
						Singleton.sparks += number;
					}
					else{
						Singleton.deltaSparks += 1000;
						Singleton.sparks += 1000;
					}	
				}
				break;
			
			case "/theremightbeacowlevel":
				Singleton.unlockAllMissions = true;
				textList.Add("Unlocking all missions for this session.");
				break;
			
			case "/tokenup":
				if (numberInput){
					Singleton.tokens += number;
					textList.Add("Adding "+number+" tokens!");
				}
				else{
					Singleton.tokens += 10;
					textList.Add("Adding 10 tokens!");
				}
				break;
				
			case "/seventyisthenewsixty":
				// Only raises the record; a record already at 70 or more is left as it is.
				if (Singleton.farthestInfWave < 70){
					Singleton.farthestInfWave = 70;
					textList.Add("Setting infinite wave to 70");
				}
				else{
					textList.Add("Nah brah, you're better than that.");
				}
				break;
			
			case "/accountinfo":
				// Existence is checked under the data path's CloudSaves folder, while the loader
				// is given only the file name.
				string theDir = Application.dataPath +"/CloudSaves/";
				
				textList.Add("Getting Account Info...");
				if (numberInput){
					// With a number, only that slot (1 to 3) is shown, mapped to index number-1.
					// Without one, or with 0, all three slots are listed.
					if (number >=1 && number <=3){
						if (File.Exists(theDir+saveFileNames[number-1])){
							saveFilled[number-1] = true;
							SaveLoad.LoadConsoleSaveData(saveFileNames[number-1],out timePlayed[number-1],out ink[number-1],out tokens[number-1],out trophies[number-1],out lastLevel[number-1],out lastPosition[number-1],out farthestWave[number-1],out weaponCount[number-1],out wingCount[number-1],out noseCount[number-1]);
							textList.Add("");
							textList.Add("Save File "+number+": Filled");
							textList.Add("Save Path: "+Application.persistentDataPath);
							int theTime;
							// The cast truncates, so 125.9 seconds shows as 125.
							theTime = (int)timePlayed[number-1] ;
							textList.Add("Time Played: "+theTime+" seconds");
							textList.Add("Ink: "+ink[number-1]);
							textList.Add("Tokens: "+tokens[number-1]);
							textList.Add("Trophies: "+trophies[number-1]);
							textList.Add("Last Level: "+lastLevel[number-1]);
							textList.Add("Last Postion: ("+lastPosition[number-1]+")");
							textList.Add("Furthest Infinite Wave: "+farthestWave[number-1]);
							textList.Add("Weapon Count: "+weaponCount[number-1]);
							textList.Add("Wing Count: "+wingCount[number-1]);
							textList.Add("Nose Count: "+noseCount[number-1]);
						}
						else{
							saveFilled[number-1] = false;
							textList.Add("");
							textList.Add("Save File "+number+": Empty");
						}
					}
					else{
						textList.Add("Save files are between 1 and 3");
					}
				}
				else{
					for (int i = 0; i < 3; i++){
						if (File.Exists(theDir+saveFileNames[i])){
							saveFilled[i] = true;
							SaveLoad.LoadConsoleSaveData(saveFileNames[i],out timePlayed[i],out ink[i],out tokens[i],out trophies[i],out lastLevel[i],out lastPosition[i],out farthestWave[i],out weaponCount[i],out wingCount[i],out noseCount[i]);
							textList.Add("");
							textList.Add("Save File "+(i+1)+": Filled");
							textList.Add("Save Path: "+Application.persistentDataPath);
							int theTime;
							theTime = (int)timePlayed[i] ;
							textList.Add("Time Played: "+theTime+" seconds");
							textList.Add("Ink: "+ink[i]);
							textList.Add("Tokens: "+tokens[i]);
							textList.Add("Trophies: "+trophies[i]);
							textList.Add("Last Level: "+lastLevel[i]);
							textList.Add("Last Postion: ("+lastPosition[i]+")");
							textList.Add("Furthest Infinite Wave: "+farthestWave[i]);
							textList.Add("Weapon Count: "+weaponCount[i]);
							textList.Add("Wing Count: "+wingCount[i]);
							textList.Add("Nose Count: "+noseCount[i]);
						}
						else{
							saveFilled[i] = false;
							textList.Add("");
							textList.Add("Save File "+(i+1)+": Empty");
						}
					}
				}

				break;
				
			case "/saveinfo":
				// Reads live session state from Singleton, so it refuses in either menu scene. The
				// early return skips the rest of the handler.
				if (Application.loadedLevelName == "menu" || Application.loadedLevelName == "menu_touch"){
					textList.Add("Cannot load save file info in menu. Please choose a save file, start the game, and try again");
					consoleInput.selected = true;	
					return;
				}
				textList.Add("Getting Save File Info...");
				int tempTime;
				// Divided by 60 and truncated to whole minutes; for example, 150 becomes 2.
				tempTime = (int)(Singleton.TimePlayed()/60) ;
				textList.Add("Save Path: "+Application.persistentDataPath);
				textList.Add("Time Played: "+tempTime+" min");
				textList.Add("Ink: "+Singleton.sparks);
				textList.Add("Tokens: "+Singleton.tokens);
				textList.Add("Trophies: "+Singleton.trophyList.Count);
				textList.Add("Last Level: "+Singleton.campaignScene);
				textList.Add("Last Postion: ("+Singleton.doodleCampaignPlacing.x+","+Singleton.doodleCampaignPlacing.y+","+Singleton.doodleCampaignPlacing.z+")");
				textList.Add("Furthest Infinite Wave: "+Singleton.farthestInfWave);
				// Indices 0 and 1 are weapons, 2 is the nose and 3 is the wings. The second weapon
				// slot is empty while only one weapon is owned.
				textList.Add("Weapon 1: "+Singleton.currentShip[0].name);
				textList.Add("Weapon 2: "+(Singleton.currentShip[1] != null ? Singleton.currentShip[1].name : ""));
				textList.Add("Wings: "+Singleton.currentShip[3].name);
				textList.Add("Nose: "+Singleton.currentShip[2].name);
				// Quest names are matched to groundQuests by position, so groundQuests must not
				// have more entries than questNames has (15).
				int questIndex = 0;
				foreach (bool questComplete in Singleton.groundQuests){
					string isComp = "";
					if (questComplete){
						isComp = "Complete";
					}
					else{
						isComp = "Incomplete";
					}
					textList.Add(questNames[questIndex]+": "+isComp);
					questIndex++;
				}
				break;
				
			case "/resetaccount":
				// Only allowed from a menu scene. After SaveLoad.ClearAll, the menu scene is
				// loaded again.
				if (Application.loadedLevelName != "menu" && Application.loadedLevelName != "menu_touch"){
					textList.Add("Cannot clear saves in game. Please return to the main menu and try again");
					consoleInput.selected = true;	
					return;
				}
				
				SaveLoad.ClearAll();
				
				Application.LoadLevel("menu");
				break;
				
				
			// Any unknown word, including an empty line, lands here. Focus stays on the field so
			// the user can type again.
			default:
				textList.Add("Invalid command");
				consoleInput.selected = true;	
				break;
			}
		}
	}
}
