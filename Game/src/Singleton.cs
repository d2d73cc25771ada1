/*
 * Keeps the game's persistent state in one object that survives scene loads, together with many
 * static fields that other scripts read and write between scenes: owned and equipped ship parts,
 * upgrade levels, sparks, lives, settings, tutorial flags and campaign progress. Awake builds the
 * equipment catalogues, audio sources and starting inventory once, and any later instance destroys
 * itself. Most scene changes go through LoadLevel, which records the target and the time spent in
 * the old scene. PrepareLevel then sets up either the walking character or the flight state.
 * Update polls flags each frame to drive respawns, mission end, the level-up slow motion, NPC
 * hand-offs and the launch from the customizer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Derives from AudioManager, whose static audioSources array and inherited audioObject field are
/// filled in Awake.
/// </summary>
public class Singleton : AudioManager {
	
	/// <summary>
	/// Length of the level-up slow motion. LevelUpSequence counts it with deltaTime divided by
	/// levelUpTimeScale, so it runs in roughly unscaled seconds.
	/// </summary>
	float levelUpTime = 2.0f;
	/// <summary>
	/// Time.timeScale used during a level-up, and also the divisor that undoes that slowdown in the
	/// level-up timers.
	/// </summary>
	float levelUpTimeScale = 0.1f;
	public int framerate = 30;
	
	
	/// <summary>
	/// When above zero, Update copies it into farthestInfWave every frame.
	/// </summary>
	public int testWaveThing;
	
	
	/// <summary>
	/// Spark total as displayed. Update moves it toward sparks by 300, 30 or 1 per frame, depending
	/// on the gap.
	/// </summary>
	static public int shownSparks = 0;
	static public SteamStatsCaller steamCall;
	static public string[] resolutions;
	public GUISkin mySkin;
	public bool testing = false;
	
	
	
	/// <summary>
	/// Save slot name passed to SaveLoad.Save whenever campaign progress is written.
	/// </summary>
	static public string thisSaveFile;
	
	static public string prevLevel;
	/// <summary>
	/// Destination of the pending load. LoadLevel stores it here because the scene it actually
	/// opens is "loading".
	/// </summary>
	static public string levelToLoad;
	
	float levelUpTimer = 0f;
	/// <summary>
	/// Drives the level-up box in OnGUI: alpha is this value over 3, and the box rises 100 pixels
	/// per unit.
	/// </summary>
	float levelUpGUIController = 0f;
	
	/// <summary>
	/// Name looked up on return. Any value other than null or "NPC_natasha" makes PrepareLevel
	/// request an NPC hand-off.
	/// </summary>
	static public string lastNPC;
	/// <summary>
	/// Scene that ReturnToPlanet loads when a flight mission ends or is aborted.
	/// </summary>
	static public string lastExpLevel;
	
	static public MissionClass[] allMissions;
	
	/// <summary>
	/// Spawn point PrepareLevel uses for the walking character. The load helpers set it to one of
	/// the placing vectors.
	/// </summary>
	static public Vector3 doodleReturn;
	static public Vector3 doodleCampaignPlacing;
	
	/// <summary>
	/// Set when a walking scene is prepared after an NPC. Update clears it once the NPC has been
	/// spawned or found.
	/// </summary>
	bool prepNPConReturn = false;
	
	public bool flightswitch = false;
	public bool test = false;
	public GameObject[] testEquip;
	int soundWait = 0;
	/// <summary>
	/// Seconds left before RespawnPlayer may run. It counts down only while playerDead is set.
	/// </summary>
	float spawnWait_t = 0f;
	/// <summary>
	/// Delay in seconds given to spawnWait_t after each respawn.
	/// </summary>
	int spawnWait = 1;
	
	static public GameObject thePlayer;
	static public CharacterMover_Physics playerMoverScript;
	public GameObject doodle;
	public GameObject doodleStart;
	public static GameObject waves;
	
	/// <summary>
	/// Seconds after missionEnd before the fade starts. The scene change follows one second later.
	/// </summary>
	float missionEndTime = 3f;
	string endingScene = "ending1";
	
	
	public GameObject playerShip;
	/// <summary>
	/// First instance to wake. Awake destroys any later one.
	/// </summary>
	public static Singleton Instance;
	
	static public List<string> trophyList;
	static public List<GameObject> trophyObjects;
	float missionEndTimer;
	
	
	
	// divide inventory into weapon/nose/wing categories
	static public List<GameObject> inventory;
	/// <summary>
	/// Every prefab under the Resources folder "LoadablePrefabs", which feeds the three catalogues
	/// below.
	/// </summary>
	static public List<GameObject> allEquips;
	/// <summary>
	/// Owned parts by category. The same name prefixes as the catalogues decide the category.
	/// </summary>
	static public List<GameObject> weaponInventory;
	static public List<GameObject> noseInventory;
	static public List<GameObject> wingInventory;
	/// <summary>
	/// Catalogues sorted by Item.customIndex in Awake. currentWeap1, previewNose and the other slot
	/// indices index into these.
	/// </summary>
	static public List<GameObject> allWeapons;
	static public List<GameObject> allNoses;
	static public List<GameObject> allWings;
	
	/// <summary>
	/// Upgrade level per owned part, keyed by GameObject name. AddItem enters each new part at
	/// level 1.
	/// </summary>
	static public Dictionary<string,int> upgradeLevels;
	
	/// <summary>
	/// Reset in both Awake and Start.
	/// </summary>
	static public List<string> givenItems;
	
	/// <summary>
	/// Cleared when a walking scene is prepared, so the first flight frame in Update runs
	/// PrepareLevel once.
	/// </summary>
	bool preparedFlightLevel = false;
	
	Rect toggleRect;
	public GameObject currBackGround;
	public SaveGui theSaveGui;
	float songTime;
	float timer;
	/// <summary>
	/// Set when a launch starts. While true, Update runs CustomizeToMission and counts timer down.
	/// </summary>
	bool loadRequest;
	
	/// <summary>
	/// Four slots: 0 and 1 are weapons, 2 is the nose, 3 is the wing. currentShip is what flies;
	/// previewShip is what the customizer shows.
	/// </summary>
	static public GameObject[] currentShip;
	static public GameObject[] previewShip;
	public GameObject[] addInventory;
	
	bool loadout;
	bool menu;
	GameObject oldDoodle;
	
	/// <summary>
	/// Accumulated by TimePlayed from differences in Time.time.
	/// </summary>
	static public float totalTimePlayed = 0f;
	static public int totalInfPlays = 0;
	
	static public string uniqueUserID = null;
	static public bool campaignUnlocked = true;
	static public bool campaignCutsceneNeeded = false;
	static public bool beta = false;
	static public bool useShadows = false;
	/// <summary>
	/// Settings for the analytics helper. Events are sent only while the device reports a carrier
	/// or LAN connection.
	/// </summary>
	static private string analyticsID = "UA-XXXXXXXX-X";
	static private string analyticsURL = "http://analytics.example";
	static private string analyticsStudioName = "Example Studio";
	static private string analyticsGameName = "Ballpoint Universe: IOS";
	
	/// <summary>
	/// Seconds of continuous touch in touch mode. Update zeroes it as soon as no finger is down.
	/// </summary>
	static public float touchTimer = 0f;
	
	static public int farthestInfWave = 0;
	static public int tokens = 3;
	
	static public int lastInfWave = 0;
	static public int currentInfWave = 0;
	
	static public int inkMultiplier = 1;
	
	/// <summary>
	/// Actual spark count. shownSparks trails it for display.
	/// </summary>
	static public int sparks = 0;
	
	static public int lastInfSparks = 0;
	static public int currentInfSparks = 0;
	static public int bestInfSparks = 0;
	static public int deltaSparks = 0;
	
	static public float sparkTimer = 0f;
	
	static public int sparksOnScreen = 0;
	static public int maxSparksOnScreen = 20;
	
	
	// settings
	static public bool needsQuestSet = false;
	static public bool preppedProducts = false;
	
	static public bool unlockAllMissions = false;
	
	static public bool touchToggle = false;
	
	static public int touches = 0;
	static public float soundVolume = 1f;
	static public bool windowed = true;
	static public int sensitivity = 5;
	/// <summary>
	/// Index into resolutions. GetResolutionInfo sets it to the last entry at start.
	/// </summary>
	static public int resSet = 3;
	
	static public int resolutionCount = 0;
	
	static public int qualitySet = 2;
	
	static public string campaignScene = null;
	
	static public string language = "english";
	
	static public bool canSaveNow = true;
	
	
	/// <summary>
	/// Ground quest flags, cleared to all false by RestartCampaign.
	/// </summary>
	static public bool[] groundQuests = new bool[15];
	
	static public string controls = "gamepad";
	static public bool gamestick = false;
	
	static public int difficulty = 0;
	
	/// <summary>
	/// While set, Update runs LevelUpSequence and OnGUI draws the level-up box, until the sequence
	/// clears it.
	/// </summary>
	static public bool levelUp = false;
	static public string levelUpString = string.Empty;
	static public int newLevelUp = 1;
	
	static public int defaultLives = 5;
	/// <summary>
	/// Remaining lives in flight. They are refilled from defaultLives when a flight is prepared
	/// outside midFlight; zero or less ends the mission.
	/// </summary>
	static public int lives = 5;
	
	static public int dialogueBoxes = 0;
	
	static public bool nearBridge = false;
	
	static public bool missionFailed = false;
	/// <summary>
	/// Set by every return path. In walking scenes it keeps saving allowed and makes the new
	/// character's collider a trigger.
	/// </summary>
	static public bool returningFromMission = false;
	
	static public bool canPause = true;
	
	static public bool gateway = false;
	
	/// <summary>
	/// Set by FlightToCustomize so the next flight preparation keeps the current lives and doesn't
	/// count a new infinite play.
	/// </summary>
	static public bool midFlight = false;
	
	// before any missions unlocked, homeGarden hasnt unlocked it's final location
	// this is a hackjob
	static public Vector3 doodleHomeGardenPlace = new Vector3(-120f,10.6f,-21.3f);
	/// <summary>
	/// Home garden spawn used once at least one weapon is owned. FindHomeGardenPlacing switches
	/// between this and the first point.
	/// </summary>
	static public Vector3 doodleHomeGardenPlace2 = new Vector3(-72f,50f,2.6f);
	
	static public bool introPlayed = false;
	static public bool customize = false;
	static public bool flight = false;
	static public bool playerDead = false;
	static public string missionScene = "lol";
	
	static float menuTime = 0f;
	
	/// <summary>
	/// True while a walking character made by PrepareLevel exists. UpdateWeapons clears it when it
	/// destroys that character.
	/// </summary>
	static public bool spawnedDoodle = false;
	static public int currentSpawn = 0;
	static public int[] memorizedShip = new int[4];
	static public bool missionEnd = false;


	/// <summary>
	/// Indices into allWeapons, allNoses and allWings for the flown ship. UpdateWeapons equips the
	/// indexed part only if it is owned.
	/// </summary>
	static public int currentWeap1 = 0;
	static public int currentWeap2 = 1;
	static public int currentNose = 0;
	static public int currentWing = 0;

	
	/// <summary>
	/// Indices the customizer shows. They are used when customize is true and, for nose and wing,
	/// also when none is owned.
	/// </summary>
	static public int previewWeap1 = 0;
	static public int previewWeap2 = 1;
	static public int previewNose = 0;
	static public int previewWing = 0;
	
	/// <summary>
	/// Ally levels, recomputed by SetAllyLevels from the upgrades of owned parts.
	/// </summary>
	static public int weaponAllyLevel = 4;
	static public int wingAllyLevel = 0;
	static public int noseAllyLevel = 6;
	
	
	static public bool foundShip = false;
	
	static public string themeName = null;
	
	
	
	/// <summary>
	/// Seconds left for the save popup. Update counts it down, and OnGUI shows the popup while it
	/// is positive and pausing is allowed.
	/// </summary>
	static public float showSaveTime = 0f;
	static public bool showingSave = false;
	
	/// <summary>
	/// Seconds spent in the current scene, counted in Update and reported by EndSceneTimer.
	/// </summary>
	static private float sceneTimer = 0f;
	static private bool sceneTiming = false;

	
	/// <summary>
	/// Set from outside to start the launch from the customizer. Update consumes it in one frame.
	/// </summary>
	static public bool loadMission = false;
	
	/// <summary>
	/// When set, mission end loads the ending scene instead of returning to the planet.
	/// </summary>
	static public bool finalMission = false;
	
	
	static public bool isUpgrading = false;
	
	static public GameObject activeSlider = null;
	
	static public bool showInfScoreboard = false;
	
	/// <summary>
	/// Per-tutorial flags. Index 4 of customizeTutorials decides whether unowned parts are
	/// previewed.
	/// </summary>
	static public bool[] joystickTutorials = new bool[6];
	static public bool[] touchTutorials = new bool[6];
	static public bool[] mouseTutorials = new bool[6];
	static public bool[] keyboardTutorials = new bool[6];
	static public bool[] gamepadTutorials = new bool[6];
	static public bool[] customizeTutorials = new bool[6];
	static public bool[] platformerTutorials = new bool[6];
	static public bool[] allyTutorials = new bool[6];
	
	static public bool firstRun = true;
	/// <summary>
	/// Set at the end of UpdateWeapons to signal that the ship should be rebuilt from the slots.
	/// </summary>
	static public bool needsShipRebuild = true;
	
	
	/// <summary>
	/// The first instance becomes Instance, survives scene loads and builds all the shared state.
	/// Any later copy destroys itself at once and skips all of this.
	/// </summary>
	void Awake(){
				if (Singleton.Instance) {
					UnityEngine.Object.DestroyImmediate(gameObject);
				}else{
					Instance = this;
					
					
					SecuredPlayerPrefs.SetSecretKey("YOUR_SECRET_KEY");
					
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
					givenItems = new List<string>();
					StartSceneTimer();
					steamCall = GetComponent<SteamStatsCaller>();
					// Analytics is configured, and the start event sent, only with a carrier or
					// LAN connection.
					if(UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
						|| Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork){
						GoogleAnalyticsHelper.Settings(analyticsID,analyticsURL);
						logEvent("game_Start",SystemInfo.deviceModel,0);
					}
					// set default control mode
					if(Application.platform == RuntimePlatform.OSXEditor
						|| Application.platform == RuntimePlatform.OSXPlayer
						|| Application.platform == RuntimePlatform.WindowsPlayer
						|| Application.platform == RuntimePlatform.WindowsEditor){
						// Desktop players and editors default to mouse and iOS to touch. Android
						// uses gamepad only when gamestick is already set and touch otherwise;
						// every other platform uses mouse.
						controls = "mouse";
					}else
					if(Application.platform == RuntimePlatform.IPhonePlayer){
						controls = "touch";
					}else
					if(Application.platform == RuntimePlatform.Android){
						if(gamestick){
							controls = "gamepad";
						}else{
							controls = "touch";
						}	
					}else{
							controls = "mouse";
					}
					
					currentEnemies = new List<GameObject>();
					
					// All inventory and catalogue lists must exist before PrepareAllEquipLists and
					// AddItem touch them.
					weaponInventory = new List<GameObject>();
					noseInventory = new List<GameObject>();
					wingInventory = new List<GameObject>();
					allEquips = new List<GameObject>();
					inventory = new List<GameObject>();
					
					allWeapons = new List<GameObject>();
					allNoses = new List<GameObject>();
					allWings = new List<GameObject>();
					PrepareAllEquipLists();
					// Sorting by customIndex fixes the order that slot indices such as
					// currentWeap1 refer to. List.Sort isn't stable, so parts with equal indices
					// have no guaranteed order.
					allWeapons.Sort(CompareItemIndexes);
					allNoses.Sort(CompareItemIndexes);
					allWings.Sort(CompareItemIndexes);
					
					// this is necessary to make sure the campaign stuff doesnt spawn falsely
					doodleCampaignPlacing = new Vector3(-87f,1.2f,3f);
					
					// Loaded from Resources; the as-cast gives null if no such GameObject prefab
					// exists.
					audioObject = Resources.Load("AudioObject") as GameObject;
					
					
					// part upgrade stuff
					upgradeLevels = new Dictionary<string, int>();
					
					// The six sources get priorities 1, 3, 5, 7, 9 and 11. In Unity a lower number
					// means a higher priority, so the first source is the least likely to be cut.
					AudioManager.audioSources = new AudioSource[6];
					// create audio sources
					int prio = 1;
					//making 6 audio sources
					for(int i = 0; i < AudioManager.audioSources.Length; i++){
						AudioSource newSource = gameObject.AddComponent("AudioSource") as AudioSource;
						newSource.priority = prio;
						AudioManager.audioSources[i] = newSource;
						prio += 2;
						DontDestroyOnLoad(newSource.gameObject);
					}
					// Every index from 0 to 49 holds its own MissionClass instance.
					allMissions = new MissionClass[50];
					for(int i = 0; i < allMissions.Length; i++){
						allMissions[i] = new MissionClass();
					}
					
					
					// still havnt found a better way to shift between testing/real without
					// rebuilding lol
					flight = flightswitch;
					// The ship slots exist before addInventory is equipped into them.
					currentShip = new GameObject[4];
					previewShip = new GameObject[4];
					// Each starting part goes through AddItem, which registers it at upgrade level
					// 1 and equips the first ones of each kind. For that, upgradeLevels has to be
					// created first, as it is above.
					for(int i = 0; i < addInventory.Length; i++){
						AddItem(addInventory[i]);
						
					}
					
					// Test loadout: replaces the ship slots with testEquip, which must then hold
					// at least four entries.
					if(flightswitch && test){
						currentShip = new GameObject[4];
						for(int i = 0; i < 4; i++){
							currentShip[i] = testEquip[i];
						}	
					}
				}
	}
	void OnApplicationQuit(){
		
	}
	
	/// <summary>
	/// Runs once, after Awake, only for the surviving instance. The scene name picks the mode:
	/// loadout and logos scenes set loadout, menu scenes set menu and load the trophy prefabs, and
	/// any other scene is prepared as a play level.
	/// </summary>
	void Start(){
	
		givenItems = new List<string>();
		
		GetResolutionInfo();
		trophyList = new List<string>();
		
	
		
		print("singleton start");
		if(Application.loadedLevelName == "loadoutScene" || Application.loadedLevelName == "logos"){
			print("welcome to loadoutScene");
			loadout = true;
			flight = false;
		}
		if(Application.loadedLevelName == "menu"
			|| Application.loadedLevelName == "menu_touch"){
			print("welcome to menu");
			menu = true;
			flight = false;
	
			trophyObjects = new List<GameObject>();
			if (trophyObjects.Count < 1) {
				// Every object under Resources "trophies" is added; entries that aren't
				// GameObjects become null.
				UnityEngine.Object[] tempObjects = Resources.LoadAll("trophies");
				for (int i = 0; i < tempObjects.Length; i++) {
					trophyObjects.Add(tempObjects[i] as GameObject);
				}
			}
			
		}
		if(!customize && !loadout && !menu){
			PrepareLevel();
		}
		
		
		// Runs in every mode, so the ally levels reflect the inventory that AddItem filled in
		// Awake.
		SetAllyLevels();
		
	
	
	}
	/// <summary>
	/// Gravity is zeroed and the player's velocity cleared so the player stops moving. The
	/// destination is kept in levelToLoad while the "loading" scene opens, and time in the current
	/// scene is logged before its timer restarts.
	/// </summary>
	static public void LoadLevel(string levelName){
		Physics.gravity = new Vector3(0,0,0);
		if(thePlayer != null && thePlayer.rigidbody) thePlayer.rigidbody.velocity = Vector3.zero;
		levelToLoad = levelName;
		EndSceneTimer(levelToLoad);
		Application.LoadLevel("loading");
		
		
		
		
		
		
	}
	/// <summary>
	/// Wing and nose allies cap at 3, weapon allies at 4.
	/// </summary>
	public void SetAllyLevels(){
		wingAllyLevel = SetPerAllyLevel(wingInventory,allWings,3);
		noseAllyLevel = SetPerAllyLevel(noseInventory,allNoses,3);
		weaponAllyLevel = SetPerAllyLevel(weaponInventory,allWeapons,4);
	}
	
	/// <summary>
	/// Sums the upgrade levels of owned parts and scales the fraction of the category maximum
	/// (three levels per catalogued part) to maxAllyLevel, rounding down. Example: wings at levels
	/// 2 and 3 give 5. With 4 wings in allWings the maximum is 12, and 5/12 × 3 = 1.25, which
	/// floors to 1.
	/// </summary>
	private int SetPerAllyLevel(List<GameObject> theInventory, List<GameObject> theAll, int maxAllyLevel){
		int theCurrentLevel = 0;
		foreach(GameObject item in theInventory){
			if(upgradeLevels.ContainsKey(item.name)){
				theCurrentLevel += upgradeLevels[item.name];
			}
		}
		int theMaxLevel = theAll.Count * 3;
		
		print("total level for this part is " + theCurrentLevel + "/" + theMaxLevel 
			+ " with " + theInventory.Count + "/" + theAll.Count + " parts.");
		
		// Converted to float so the division isn't an integer division, which would give 0 for any
		// partial total.
		float ourLevel = theCurrentLevel;
		float theMax = theMaxLevel;
		
		print("ally Level is : " + Mathf.FloorToInt((ourLevel / theMax)*maxAllyLevel));
		
		return Mathf.FloorToInt((ourLevel / theMax)*maxAllyLevel);
	}
	/// <summary>
	/// Runs the request on Instance's coroutine runner, so Instance must already be set by Awake.
	/// The response is ignored.
	/// </summary>
	static public void Webcall(string url){
		Instance.StartCoroutine(
			WebEnum(url)
		);
	}
	/// <summary>
	/// Yields until the request finishes; nothing reads the result.
	/// </summary>
	static public IEnumerator WebEnum(string url){
		WWW wwwObject = new WWW(url);
		yield return wwwObject;
	}
	/// <summary>
	/// Fills allEquips from Resources and routes each entry into a catalogue by name prefix. Awake
	/// sorts the catalogues afterwards.
	/// </summary>
	void PrepareAllEquipLists(){
		// THIS IS WHERE YOU ADD ALL ITEMS
		UnityEngine.Object[] tempObjects = Resources.LoadAll("LoadablePrefabs");
		for(int i = 0; i < tempObjects.Length; i++){
			allEquips.Add(tempObjects[i] as GameObject);
		}

		
		foreach(GameObject theItem in allEquips){
			AddItemToMainList(theItem);
		}
	}
	
	/// <summary>
	/// Without a carrier or LAN connection the event is dropped.
	/// </summary>
	static public void logEvent(string category, string action, int inputValue){
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
		|| Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork){
			GoogleAnalyticsHelper.LogEvent(analyticsStudioName,analyticsGameName,category,action,inputValue);
		}
	}
	
	/// <summary>
	/// Parts already catalogued are skipped, so a repeated call can't list a part twice. Names
	/// starting with gun_, spear_, shield_ or blade_ are weapons; other prefixes are ignored.
	/// </summary>
	void AddItemToMainList(GameObject theItem){
		if(allWeapons.Contains(theItem) || allNoses.Contains(theItem) || allWings.Contains(theItem)){
			return;
		}
		
		// weapons
		if(theItem.name.StartsWith("gun_") || theItem.name.StartsWith("spear_")
				 || theItem.name.StartsWith("shield_") || theItem.name.StartsWith("blade_")){
			allWeapons.Add(theItem);
		}
		// nose
		else if (theItem.name.StartsWith("nose_")) {
			allNoses.Add(theItem);
		}
		// wing
		else if (theItem.name.StartsWith("wing_")) {
			allWings.Add(theItem);
		}
	}
	/// <summary>
	/// Orders parts by ascending Item.customIndex. Every part passed in needs an Item component.
	/// </summary>
	int CompareItemIndexes(GameObject item1, GameObject item2){
		if(item1.GetComponent<Item>().customIndex > item2.GetComponent<Item>().customIndex){
			return 1;
		}else if(item1.GetComponent<Item>().customIndex < item2.GetComponent<Item>().customIndex){
			return -1;
		}
		// that means theyre equal, return 0
		return 0;
	}
	/// <summary>
	/// Builds one "width x height" label per entry of Screen.resolutions (1920 by 1080 gives
	/// "1920x1080") and sets resSet to the last index.
	/// </summary>
	void GetResolutionInfo(){
		resolutions = new string[Screen.resolutions.Length];
		resolutionCount = Screen.resolutions.Length;
		
		resSet = Screen.resolutions.Length-1;
		int whichRes = 0;
		foreach (Resolution res in Screen.resolutions){
			resolutions[whichRes] = res.width + "x"+res.height;
			whichRes++;
		}
		
	}
	
	public void AddTrophy(GameObject theItem){
		trophyList.Add(theItem.name);
	}
	/// <summary>
	/// Only the first unlock flags the cutscene and saves.
	/// </summary>
	static public void UnlockCampaign(){
		if(!campaignUnlocked){
			campaignUnlocked = true;
			campaignCutsceneNeeded = true;
			SaveLoad.Save(thisSaveFile);
		}
		if(campaignUnlocked){
			print("campaign is already unlocked.");
		}
	}
	/// <summary>
	/// Adds a newly acquired part to its inventory list and auto-equips the first weapons, nose and
	/// wing. upgradeLevels.Add throws on a name already present, so the early return for owned
	/// parts must come first.
	/// </summary>
	public void AddItem(GameObject currentItem){
		// get equipment object
		GameObject thisItem = currentItem;
		
		if (weaponInventory.Contains(thisItem) 
			|| noseInventory.Contains(thisItem) || wingInventory.Contains(thisItem))
		{
			
			return;
		}
		
		
		print("Adding: " + thisItem.name);
		upgradeLevels.Add(thisItem.name,1);
		thisItem.GetComponent<UpgradeStats>().GetUpgradeLevel();
		
		// weapons
		if(thisItem.name.StartsWith("gun_") || thisItem.name.StartsWith("spear_")
				 || thisItem.name.StartsWith("shield_") || thisItem.name.StartsWith("blade_")){
				weaponInventory.Add(thisItem);
				// Only the first and second weapons auto-equip. EquipItem puts them in whichever
				// of slots 0 and 1 is still empty.
				if(weaponInventory.Count == 1){
					EquipItem(thisItem,0);
				}
				if(weaponInventory.Count == 2){
					EquipItem(thisItem,1);
				}
		}
		// nose
		else if (thisItem.name.StartsWith("nose_")) {
			noseInventory.Add(thisItem);
			// Only the first nose is equipped automatically; the wing branch below does the same
			// for wings.
			if(noseInventory.Count < 2){
					EquipItem(thisItem,2);
			}
		}
		// wing
		else if (thisItem.name.StartsWith("wing_")) {
			wingInventory.Add(thisItem);
			if(wingInventory.Count < 2){
					EquipItem(thisItem,3);
			}
		}
	}
	/// <summary>
	/// Positions 0 and 1 both mean a weapon slot: the part goes into slot 0 if it is empty, else
	/// slot 1 if that is empty, else nowhere. Positions 2 and 3 overwrite the nose or wing slot.
	/// </summary>
	static void EquipItem(GameObject theItem, int position){
		
		if(position == 0 || position == 1){
			if(currentShip[0] == null){
				currentShip[0] = theItem;
				print(currentShip[0] + " current ship 0");
			}else
			if(currentShip[1] == null){
				currentShip[1] = theItem;
				
				print(currentShip[1] + "current ship 1");
			}
			
		}else{
			// NOSE/WINGS (MAX ONE)
			currentShip[position] = theItem;
			
		}
	
	}
	/// <summary>
	/// Sets up the scene being entered. Both paths first refresh the equipped parts and ally
	/// levels. In walking mode it clears pooled objects, places a character at doodleReturn and
	/// decides whether an NPC hand-off is needed; in flight mode it resets enemies, lives and
	/// mission-end state.
	/// </summary>
	public void PrepareLevel() {
		print("PREPARING LEVEL++++++++++++++++++++++++++");
		
		
		AcheivementList.steamChecked = false; 
		
		FindHomeGardenPlacing();
		// UpdateWeapons destroys a walking character while in flight or customize, and rebuilds
		// the ship slots.
		UpdateWeapons();
		
		SetAllyLevels();
		
		// Marks the player dead, so in flight Update counts spawnWait_t down and calls
		// RespawnPlayer once it reaches 0.
		playerDead = true;
		
		AudioListener.volume = soundVolume;
		if(!flight){
			// if just going from battle back to customize
			PoolManager.Pools["SinglePool"].DespawnAll();
			if(!testing){
				Physics.gravity = Vector3.zero;
			}
			
			// check if it's a returning mission, we dont save until returning
			// to planet
			
			if(!returningFromMission){
				// Saving stays blocked after a fresh walking load; ReturnToPlanet reopens it.
				canSaveNow = false;
			}
			Screen.showCursor = true;
			
			print("spawnedDoodle: " + spawnedDoodle);
			print("returningFromMission: " + returningFromMission);
			
			if(!spawnedDoodle){
				
				// Any existing Player-tagged object is remembered here and destroyed once the new
				// character exists.
				oldDoodle = GameObject.FindGameObjectWithTag("Player");
				
				thePlayer = Instantiate(doodle, 
				doodleReturn, Quaternion.identity) as GameObject;
				
				thePlayer.name = "doodleInteractive";
				
				playerMoverScript = thePlayer.GetComponent<CharacterMover_Physics>();
				
				if(needsQuestSet){
					playerMoverScript.quest = true;
					needsQuestSet = false;
				}

				// DESTROY OFF-SCREEN DOODLES
				if (oldDoodle != null) {
					DestroyImmediate(oldDoodle);
					
				}
				
				
				thePlayer.rigidbody.velocity = Vector3.zero;
				// Placed 50 units above doodleReturn, and its depth follows the return z.
				thePlayer.transform.position = new Vector3(doodleReturn.x,doodleReturn.y
				                                           +50,doodleReturn.z);
				playerMoverScript.depth = doodleReturn.z;
				
				// On return, the character's collider starts as a trigger.
				if(returningFromMission) thePlayer.collider.isTrigger = true;
				
				spawnedDoodle = true;
				
				// Any last NPC except "NPC_natasha" queues the NPC hand-off that Update performs.
				if(lastNPC != null && lastNPC != "NPC_natasha") prepNPConReturn = true;
				
				// Lets Update prepare the next flight level once.
				preparedFlightLevel = false;
			}else{
				// The character already exists, so only its motion and position are reset.
				thePlayer.rigidbody.velocity = Vector3.zero;
				thePlayer.transform.position = new Vector3(doodleReturn.x,doodleReturn.y
				                                           +50,doodleReturn.z);
				playerMoverScript.depth = doodleReturn.z;
			}
			
		}else{
			canPause = true;
					currentEnemies = new List<GameObject>();
			// A flight resumed from the customizer keeps its lives and doesn't count as a new
			// play.
			if(!midFlight){
				lives = defaultLives;
				totalInfPlays++;
			}
			missionEnd = false;
			missionEndTimer = 0f;
			missionFailed = false;
			if (addInventory.Length > 0) {
				for (int i = 0; i < addInventory.Length; i++) {
					
					// Each addInventory part is appended to inventory every time a flight is
					// prepared.
					inventory.Add(addInventory[i]);
					
				}
			}
			print("prepared level" + Application.loadedLevelName);
		}
		
	}
	/// <summary>
	/// Update calls this every frame while loadRequest is set, before it decreases timer. With
	/// timer starting at 3, the fade begins once it drops below 2, and the mission scene loads once
	/// it reaches 0, about three seconds after launch.
	/// </summary>
	void CustomizeToMission(){
		if(timer < 2f){
			Camera.main.GetComponent<FadeToBlack>().fadeOut = true;
		}
		
		if(timer <= 0f){
			customize = false;
			flight = true;
			loadRequest = false;
			timer = 0f;
			LoadLevel(missionScene);
			PrepareLevel();
			
		}
		
	}
	/// <summary>
	/// Owning any weapon moves the home garden spawn to the second point; otherwise the first point
	/// is restored.
	/// </summary>
	static public void FindHomeGardenPlacing(){
		if(weaponInventory.Count > 0){
			doodleHomeGardenPlace = doodleHomeGardenPlace2;
		}else{
			doodleHomeGardenPlace = new Vector3(-120f,10.6f,-21.3f);
		}
	}
	/// <summary>
	/// The home garden gets the garden point and any other scene gets the campaign point.
	/// PrepareLevel is reached through the object named "Singleton", which must exist under that
	/// name.
	/// </summary>
	static public void LoadNextLevelFromMenu(string whichlevel){
		FindHomeGardenPlacing();
		returningFromMission = true;
		// new hackjobbb!
		if(whichlevel == "homeGarden"){
			doodleReturn = doodleHomeGardenPlace;
		}else{
			doodleReturn = doodleCampaignPlacing;
		}
		
		print("loadnextlevelfrommenu");
		print("to which level: " + whichlevel);
		print("doodleReturn: " + doodleReturn);
		print("doodleHomeGardenPlace: " + doodleHomeGardenPlace);
		
		LoadLevel(whichlevel);
		GameObject.Find("Singleton").GetComponent<Singleton>().PrepareLevel();
	
	}
	/// <summary>
	/// Moves the player to the return point before loading, and a null level name falls back to
	/// "entrino_spring1". gateway is set after the load request.
	/// </summary>
	static public void LoadNextLevel(string whichlevel){
		returningFromMission = true;
		// new hackjobbb!
		if(whichlevel == "homeGarden"){
			doodleReturn = doodleHomeGardenPlace;
		}else{
			doodleReturn = doodleCampaignPlacing;
		}
		// Needs thePlayer to be set.
		thePlayer.transform.position = doodleReturn;
	
		if(whichlevel == null) whichlevel = "entrino_spring1";
		
		LoadLevel(whichlevel);
		gateway = true;
	
	}
	/// <summary>
	/// True when the point falls inside the main camera's viewport, 0 to 1 inclusive on both axes.
	/// Depth isn't checked.
	/// </summary>
	static public bool CheckIfOnScreen(Vector3 objectToCheck){
		
		
		Vector3 viewportPoint = Camera.main.WorldToViewportPoint(objectToCheck);
		
	
		float onScreenX = viewportPoint.x;
		float onScreenY = viewportPoint.y;
		if((onScreenX <= 1 && onScreenX >= 0) && (onScreenY <= 1 && onScreenY >= 0)){
			return true;
		}else{
			return false;
		}
		
	}
	/// <summary>
	/// Loads the customizer directly rather than through LoadLevel, so no scene time is logged and
	/// levelToLoad is unchanged.
	/// </summary>
	public void FlightToCustomize(){
		midFlight = true;
		flight = false;
		customize = true;
		PoolManager.Pools["SinglePool"].DespawnAll();
		Application.LoadLevel("customizer");
	}
	/// <summary>
	/// Stores the spawn index for the next scene and sets gateway; doodleReturn is left as it is.
	/// </summary>
	static public void LoadNextLevel(string whichlevel, int startingPosition){
		
		LoadLevel(whichlevel);
		currentSpawn = startingPosition;
		gateway = true;
	}
	/// <summary>
	/// Marks the mission failed, then returns just as a finished mission does.
	/// </summary>
	public void AbortMission(){
		print("Singleton abort mission function");
		missionFailed = true;
		ReturnToPlanet();
	}
	/// <summary>
	/// Reopens saving and loads lastExpLevel. flight and customize are cleared before PrepareLevel
	/// runs, so it takes the walking path.
	/// </summary>
	public void ReturnToPlanet() {
		
		canSaveNow = true;
		
		print("return to planet function in singleton");
		
		returningFromMission = true;
		LoadLevel(lastExpLevel);
		flight = false;
		customize = false;
		PrepareLevel();
	}
	/// <summary>
	/// Spawns the ship at the origin from the pool and makes it the player. spawnWait_t is reset to
	/// spawnWait, so the next respawn waits that long after the next death.
	/// </summary>
	void RespawnPlayer(){
		GameObject playerShipObject = PoolManager.Pools["SinglePool"].Spawn(playerShip.transform,
			Vector3.zero,Quaternion.identity).gameObject;
		playerShipObject.name = "PlayerShip";
		
		thePlayer = playerShipObject;
		
		spawnWait_t = spawnWait;
		playerDead = false;
		foundShip = true;
		print("singleton spawned a player ship");
		
		
	}
	/// <summary>
	/// The save popup toggles only on changes. It opens once when showSaveTime turns positive while
	/// pausing is allowed, and closes once that stops holding.
	/// </summary>
	private void OnGUI() {
		
		GUI.skin = mySkin;
		
		if(showSaveTime > 0 && canPause){
			if(!showingSave && theSaveGui != null){
				theSaveGui.SavePopup(true);
				showingSave = true;
			}
		}else if(showingSave){
			theSaveGui.SavePopup(false);
			showingSave = false;
		}
		
		
		// The box fades in as levelUpGUIController rises to 3. It starts at a height of 30% of the
		// screen width in pixels and climbs from there.
		if (levelUp) {
			levelUpGUIController += Time.deltaTime / levelUpTimeScale;
			float alpha = levelUpGUIController / 3;
			float yPos = Screen.width * 0.3f - levelUpGUIController * 100f;
			GUI.color = new Color(1f, 1f, 1f, alpha);
			GUI.depth = -10;
			GUI.Box(new Rect(Screen.width * 0.6f, yPos, 350, 300),
				levelUpString + " is now Level " + newLevelUp + "!", "dialogue");
			
			// Restores the colour so later GUI drawing isn't transparent.
			GUI.color = new Color(1f, 1f, 1f, 1f);
			
		}
	}
	/// <summary>
	/// Runs each frame while levelUp is set. Time is slowed to 0.1, and dividing deltaTime by that
	/// scale makes levelUpTimer advance at about real-time speed. The slow motion therefore lasts
	/// around two real seconds before time scale, timers and levelUp are reset.
	/// </summary>
	void LevelUpSequence() {
		if (levelUpTimer < levelUpTime) {
			levelUpTimer += Time.deltaTime / levelUpTimeScale;
			Time.timeScale = levelUpTimeScale;
		} else {
			Time.timeScale = 1f;
			levelUpTimer = 0f;
			levelUp = false;
			levelUpGUIController = 0f;
		}
	}
	/// <summary>
	/// Time.time of the last TimePlayed call.
	/// </summary>
	static public float timePlayedMark = 0f;
	/// <summary>
	/// Example: with the mark at 10 and Time.time at 25, 15 seconds are added and the mark becomes
	/// 25.
	/// </summary>
	static public float TimePlayed(){
		// Only the time since the last call is added.
		totalTimePlayed += Time.time - timePlayedMark;
		timePlayedMark = Time.time;
		return totalTimePlayed;
	}
	/// <summary>
	/// Needs theNPCManager, which Update finds by the object name "NPCManager".
	/// </summary>
	static public void PrepNPC(string scene){
		theNPCManager.prepNPC(scene);
	}
	
	static public void StartSceneTimer(){
		sceneTimer = 0f;
		sceneTiming = true;
	}
	/// <summary>
	/// Logs the floored seconds (12.7 s is reported as 12), labelled with the current and target
	/// scene, then restarts timing at zero.
	/// </summary>
	static public void EndSceneTimer(string toLevel){
		sceneTiming = false;
		logEvent("time_spent_in",Application.loadedLevelName+
				" to "+toLevel,Mathf.FloorToInt(sceneTimer));
		StartSceneTimer();
	}
	
	static public NPCManager theNPCManager;
	public List<string> FlightLevels;
	static public List<GameObject> currentEnemies;
	
	static public InfiniteScoreboardGui theScoreboard;
	
	/// <summary>
	/// Per-frame driver. It first finds scene objects that may be gone after a load, then updates
	/// timers and counters. It then handles the NPC and scoreboard hand-offs, the level-up sequence
	/// and the launch countdown, and in flight it handles death, respawn and mission end.
	/// </summary>
	void Update(){
		
		// These lookups by name repeat every frame until the object is found in the current scene.
		if(theNPCManager == null){
			GameObject managerObject = GameObject.Find("NPCManager");
			if(managerObject != null){
				theNPCManager = managerObject.GetComponent<NPCManager>();
			}
		}
		
		if(theScoreboard == null){
			GameObject guiObject = GameObject.Find("guiObject");
			if(guiObject != null){
				theScoreboard = guiObject.GetComponent<InfiniteScoreboardGui>();
			}
		}
		
		if(theSaveGui == null){
			GameObject guiObject = GameObject.Find("guiObject");
			if(guiObject != null){
				theSaveGui = guiObject.GetComponent<SaveGui>();
			}
		}
		
		
		
		
		// this little timer thing keeps track of how long you've
		// touched the touch screen while playing the infinite
		// mode. if you quit and restart, menu functions query this
		// time and normalize it accordingly.
		
		if(controls == "touch" && Input.touchCount > 0){
			touchTimer += Time.deltaTime;
		}else{
			touchTimer = 0f;
		}
		
		
		
		if(testWaveThing > 0){
			farthestInfWave = testWaveThing;
		}
		
		// Decrementing stops once the value drops below zero, so it settles just under 0.
		if(showSaveTime >= 0){
			showSaveTime -= Time.deltaTime;
		}
		
		if(sceneTiming){
			sceneTimer += Time.deltaTime;
		}
		
		
		// Outside the menus, one of two things happens. Either a new NPC is spawned at
		// doodleReturn, when the manager asks for it in a non-flight scene that has finished
		// loading, or an existing object named lastNPC is marked. The flag stays set until one of
		// them succeeds.
		if(prepNPConReturn
			&& Application.loadedLevelName != "menu" && Application.loadedLevelName != "menu_touch" 
			){
			if(
				theNPCManager.spawnOnReturn  
				&& !FlightLevels.Contains( Application.loadedLevelName)
				&& !Application.isLoadingLevel){
				print(Application.loadedLevelName);
			
				
				GameObject spawnedNPC = theNPCManager.SpawnNPC(doodleReturn);
				
				spawnedNPC.GetComponent<AllInteractions>().returnedFromMission = true;
				
				prepNPConReturn = false;
			}else if(GameObject.Find(lastNPC) != null){
				GameObject.Find(lastNPC).GetComponent<AllInteractions>().returnedFromMission = true;
				prepNPConReturn = false;
			}
		}
		
		// After an infinite run, the scoreboard shows in the first walking scene that has finished
		// loading. Clearing the flag makes it show only once.
		if(showInfScoreboard
				&& !FlightLevels.Contains( Application.loadedLevelName)
				&& Application.loadedLevelName != "infLevel"
				&& !Application.isLoadingLevel){
		
			theScoreboard.ActivateScoreboard();
			
			showInfScoreboard = false;
		
			// we are reaching this after coming back from an infinite run
			if(Application.platform == RuntimePlatform.OSXEditor
				|| Application.platform == RuntimePlatform.OSXPlayer
				|| Application.platform == RuntimePlatform.WindowsPlayer
				|| Application.platform == RuntimePlatform.WindowsEditor
			){
				
				// unlocks campaign
				// UNLOCKS CAMPAIGN AFTER FIRST infDeath
				if(!campaignUnlocked){
					// Sets the flags without saving, unlike UnlockCampaign.
					campaignCutsceneNeeded = true;
					campaignUnlocked = true;
				}
			}
			
			// Needs playerMoverScript from a walking character spawned by PrepareLevel.
			playerMoverScript.quest = false;
			
			
		}
		
		
		if (levelUp) {
			LevelUpSequence();
		}
		
		// spark counter stuff
		if(shownSparks < sparks){
			if(sparks - shownSparks > 300){
				shownSparks += 300;
			}else if(sparks - shownSparks > 30){
				shownSparks += 30;
			}else{
					shownSparks++;
			}
		}
		// Same stepping, downward, when sparks drop.
		if(shownSparks > sparks){
			if(shownSparks - sparks > 300){
				shownSparks -= 300;
			}else if(shownSparks - sparks > 30){
				shownSparks -= 30;
			}else{
					shownSparks--;
			}
		}
		
		
		touches = Input.touchCount;
		
		
		
		
		
		// Starts the launch animation and a three-second countdown. loadMission is consumed here,
		// so this runs once per request.
		if(loadMission){
			
			GameObject.Find("customizeShip").animation.Play("customShipLaunch");
			
			timer = 3;
			loadRequest = true;
			
			loadMission = false;
			
			
		}
		// CustomizeToMission sees timer before this frame's decrement.
		if(loadRequest){
			CustomizeToMission();
			
			timer -= Time.deltaTime;
			
		}
		
		if(flight){
			if(testing){
				if(Input.GetKeyDown(KeyCode.P))
				lives++;
			}
			
			// Every frame with no lives left re-marks the mission as ended and failed. In the
			// infinite level, stats are updated and the scoreboard queued only once, because
			// showInfScoreboard guards that step.
			if(lives <= 0){
				
				if(Application.loadedLevelName == "infLevel"){
					if(!showInfScoreboard){
						EndlessWaveDirector.UpdateInfiniteStats();
						showInfScoreboard = true;
					}
				}
				
				missionEnd = true;
				missionFailed = true;
			}
			// PrepareLevel in walking mode clears preparedFlightLevel, so the first flight frame
			// after it prepares the flight state.
			if(!preparedFlightLevel){
				PrepareLevel();
				preparedFlightLevel = true;
			}
			
			
			if(playerDead){
				spawnWait_t -= Time.deltaTime;
			}
			
			// A respawn happens when the countdown has run out and lives remain.
			if(spawnWait_t <= 0 && lives > 0){
				RespawnPlayer();
			}
			
			
			// Looked up by tag whenever the reference is null.
			if(waves == null){
				waves = GameObject.FindGameObjectWithTag("waveHandler");
			}
			
			
			// After missionEndTime the screen fades, and one second later the scene changes.
			// Example: with the end at t=0, the fade starts at 3 s and the return happens at 4 s.
			if(missionEnd){
				missionEndTimer += Time.deltaTime;
				if(missionEndTimer >= missionEndTime){
					Camera.main.GetComponent<FadeToBlack>().fadeOut = true;
				}
				if(missionEndTimer >= missionEndTime+1){
					if(!finalMission){
					
						
						// Reads all four currentShip slots and their upgrade stats; the second weapon
						// slot is empty when only one weapon is owned.
						logEvent("GameOver_"+Application.loadedLevelName+"_wave:_"+currentInfWave,"Equip: " 
							+ currentShip[0].name + "_"+currentShip[0].GetComponent<UpgradeStats>().GetUpgradeLevel() 
							+ ", " + (currentShip[1] != null ? currentShip[1].name + "_"+currentShip[1].GetComponent<UpgradeStats>().GetUpgradeLevel() : "")
							+ ", " + currentShip[2].name + "_"+currentShip[2].GetComponent<UpgradeStats>().GetUpgradeLevel() 
							+ ", " + currentShip[3].name + "_"+currentShip[3].GetComponent<UpgradeStats>().GetUpgradeLevel(),
							totalInfPlays);
						
						// ReturnToPlanet clears flight, so this block stops running.
						ReturnToPlanet();
					}else{
						
						// Final mission: goes to the ending scene instead of the planet.
						flight = false;
						finalMission = false;
						PoolManager.Pools["SinglePool"].DespawnAll();
						LoadLevel(endingScene);
					}
				}
			}
		}
	}
	
	
	// ---------------achievement Stuff--------------------------------------
	
	
	static public void RestartCampaign(){
		
		// Resets campaign progress to the first scene and position, clears all ground quests and
		// saves. It then reports and grants "The Monolith".
		campaignScene = "entrino_spring1";
		doodleCampaignPlacing = new Vector3(-87f,1.2f,3f);
		
		groundQuests = new bool[15];
		
		print("campaign reset");
		
		SaveLoad.Save(thisSaveFile);
		
		
		steamCall.ReportSteamStats("The Monolith", 1);
		
		
		// Finds the achievement's index by name; the last matching entry wins.
		int whichAcheivement = 0;
		for(int i = 0; i < AcheivementList.acheivementObjects.Count; i++){
			if(AcheivementList.acheivementNames[i] == "The Monolith"){
				whichAcheivement = i;
			}
		}
		
		
		
		// Only an achievement not yet unlocked is marked, queued as pending by name and index, and
		// saved a second time.
		if(AcheivementList.acheivementUnlocked[whichAcheivement] == true){
			print("acheivement The Monolith is already acheived");
		}else{
			
			AcheivementList.acheivementUnlocked[whichAcheivement] = true;
			AcheivementList.newAchievementsPending.Add("The Monolith");
			AcheivementList.achievmentIntsPending.Add(whichAcheivement);
			print("acheivement the monolith was set to " + 
				AcheivementList.acheivementUnlocked[whichAcheivement]);
			SaveLoad.Save(thisSaveFile);
		}
		
		
		
	
		
	}
	
	/// <summary>
	/// Rebuilds the ship slots from the slot indices, which must lie within the catalogues. Outside
	/// the customizer, each category's indexed part goes into both currentShip and previewShip, but
	/// only if it is owned. With none of a kind owned, previewShip shows catalogue parts unless
	/// customizeTutorials[4] is set. In the customizer only previewShip changes, and it takes the
	/// preview indices.
	/// </summary>
	static public void UpdateWeapons(){

		// A walking character is destroyed when entering flight or the customizer.
		if ((flight || customize) && thePlayer != null)
		{
			if(thePlayer.name == "doodleInteractive"){
				Destroy(thePlayer);
				spawnedDoodle = false;
				print("destroyed Doodle ");
			}
		}
		if(!customize){
			if (weaponInventory.Count > 0) {
				
				if(currentWeap1 >= 0){
					GameObject thisWeap = allWeapons[currentWeap1];
					bool owned = false;
					for(int i = 0; i < weaponInventory.Count; i++) {
						if (weaponInventory[i] == thisWeap) {
							
							
							
							currentShip[0] = thisWeap;
							previewShip[0] = thisWeap;
							owned = true;
						}
					}
					if (!owned) {
						print("Weapon 1 is an item we dont own!");
					}
				}
				
				// The second weapon slot is filled only when at least two weapons are owned.
				if(weaponInventory.Count > 1){
					GameObject thisWeap = allWeapons[currentWeap2];
					bool owned = false;
					for(int i = 0; i < weaponInventory.Count; i++) {
						if (weaponInventory[i] == thisWeap) {
							
							
							
							currentShip[1] = thisWeap;
							previewShip[1] = thisWeap;
							owned = true;
						}
					}
					if (!owned) {
						print("Weapon 2 is an item we dont own!");
					}
				}
				
			}else{
				// With no weapons owned, the preview uses currentWeap1 and currentWeap2, while
				// nose and wing below use previewNose and previewWing.
				if(!customizeTutorials[4]){
					previewShip[0] = allWeapons[currentWeap1];
					previewShip[1] = allWeapons[currentWeap2];
				}else{
					previewShip[0] = null;
					previewShip[1] = null;
				}
			}
		
			if (noseInventory.Count > 0) {
				GameObject thisNose = allNoses[currentNose];
				bool owned = false;
				
				for(int i = 0; i < noseInventory.Count; i++) {
					if (noseInventory[i] == thisNose) {
						currentShip[2] = thisNose;
						previewShip[2] = thisNose;
						owned = true;
					}
				}
				if (!owned) {
					print("Nose is an item we dont own!");
				}
			}else{
				if(!customizeTutorials[4]){
					previewShip[2] = allNoses[previewNose];
				}else{
					previewShip[2] = null;
				}
			}
			if (wingInventory.Count > 0) {
				GameObject thisWing = allWings[currentWing];
				bool owned = false;
				
				for(int i = 0; i < wingInventory.Count; i++) {
					if (wingInventory[i] == thisWing) {
						currentShip[3] = thisWing;
						previewShip[3] = thisWing;
							
						owned = true;
					}
				}
				if (!owned) {
					print("Wing is an item we dont own!");
				}
			}else{
				if(!customizeTutorials[4]){
					previewShip[3] = allWings[previewWing];
				}else{
					previewShip[3] = null;
				}
			}
		
		
		}else{
			// preview = current = this,, unless you're customizing
			
			if(allWeapons.Count > 0){
				// The preview may show unowned parts here; currentShip is left untouched.
				if(previewWeap1 >= 0){
					GameObject thisWeap = allWeapons[previewWeap1];
						previewShip[0] = thisWeap;
							
				}
				// The second weapon preview needs two owned weapons, while the first only needs a
				// non-empty catalogue.
				if(weaponInventory.Count > 1){
					GameObject thisWeap = allWeapons[previewWeap2];
						previewShip[1] = thisWeap;
				}
			}else{
				previewShip[0] = null;
				previewShip[1] = null;
			}
			
		
			if(allNoses.Count > 0) {
				GameObject thisNose = allNoses[previewNose];
					previewShip[2] = thisNose;
					
			}else{
				previewShip[2] = null;
			}
		
			if(allWings.Count > 0) {
				GameObject thisWing = allWings[previewWing];
				
					previewShip[3] = thisWing;
			}else{
				previewShip[3] = null;
			}
		}
		
		
		// Set whichever branch ran.
		needsShipRebuild = true;
	}
}
