/*
 * Persists game progress that lives in static Singleton fields. A save maps those fields onto a
 * ProtoLibrary.SaveData, serializes it with SaveDataSerializer, Base64-encodes the bytes and
 * writes the text to a file under Application.dataPath/CloudSaves. Account-wide values go to a
 * separate account.bps, which is rewritten on every slot save. Loading first asks
 * CheckDirForJsonFiles whether to read the slot from SecuredPlayerPrefs instead, and copies it
 * into CloudSaves when it does; it then decodes the slot, pushes the values back into Singleton
 * and loads a scene. Display settings live only in SecuredPlayerPrefs, and the copy helpers mirror
 * files between persistentDataPath and CloudSaves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System;
using ProtoBuf;
using ProtoBuf.Meta;
public class SaveLoad
{
	/// <summary>
	/// Slot name used by the parameterless Save and Load; while it is null, both fall through to
	/// Save(string) and Load(string), which use the slot "save0".
	/// </summary>
	public static string currentFilePath = null;

	/// <summary>
	/// Pulls each top-level file from dataPath/CloudSaves into persistentDataPath, creating the
	/// destination folder first if needed. An existing destination file is overwritten only when
	/// the source was written later; a file missing at the destination is always copied.
	/// </summary>
	public static void CopyFromCloudDirectory()
	{
		string sourcePath = Application.dataPath + "/CloudSaves";
		string destinationPath = Application.persistentDataPath;
		if (Directory.Exists(destinationPath)) {
			Debug.Log ("Directory already set up at " + destinationPath);
		} else {
			Directory.CreateDirectory(destinationPath);
		}
		if (Directory.Exists (sourcePath)) {
			string[] files = Directory.GetFiles (sourcePath);
			if (files.Length > 0) {
				foreach (string s in files) {
					string fileName = Path.GetFileName (s);
					FileInfo _sourceInfo = new FileInfo(s);
					string destFile = Path.Combine (destinationPath, fileName);
					FileInfo _destInfo = new FileInfo(destFile);
					if(_destInfo.Exists){
						// The source must be strictly newer to win; with equal write times the
						// destination file is left as it is.
						if(_sourceInfo.LastWriteTime > _destInfo.LastWriteTime){
							File.Copy (s, destFile, true);
							Debug.Log ("Copied " + fileName + " To " + destinationPath);
						}else{
							Debug.Log("Destination was older than source, ignoring");
						}
					}else{
						File.Copy (s, destFile, true);
						
					}
				}
			} else {
				Debug.Log ("No Files Found in steam directory for copying. No files from cloud or game yet.");
			}
		} else {
			Debug.Log ("Steam path does not exist! Nothing saved to cloud yet");
		}
	}

	/// <summary>
	/// Works in the reverse direction, from persistentDataPath into CloudSaves, and filters by size
	/// rather than time. Every qualifying file overwrites any copy of the same name.
	/// </summary>
	public static void CopyToCloudDirectory()
	{
		//Get me to locallow path (savedata and json get added)
		string sourcePath = Application.persistentDataPath;
		//Copy to assets->cloudsaves
		string destinationPath = Application.dataPath + "/CloudSaves";
		if (Directory.Exists(destinationPath)) {
			Debug.Log("Directory already set up at " + destinationPath);
		} else {
			Directory.CreateDirectory(destinationPath);
		}
		if (Directory.Exists(sourcePath)) {
			string[] files = Directory.GetFiles(sourcePath);
			if(files.Length > 0){
			// Copy the files and overwrite destination files if they already exist.
				foreach (string s in files) {
					// Use static Path methods to extract only the file name from the path.
					string fileName = Path.GetFileName(s);
					FileInfo _source = new FileInfo(Path.Combine(sourcePath, fileName));
					if (_source == null) {
						return;
					}
					// Files of 1200 bytes or less are skipped: a 900-byte file stays behind, while
					// a 5000-byte one replaces the cloud copy.
					if(_source.Length > 1200){
						string destFile = Path.Combine(destinationPath, fileName);
						File.Copy(s, destFile, true);
						Debug.Log("Copied " + fileName + " To " + destinationPath);
					}
				}
			}else{
				Debug.Log("No Files Found in localLow directory for copying)");
			}
		} else {
			Debug.Log("Locallow Source path does not exist!");
		}
	}

	/// <summary>
	/// Uses reflection to build a debug listing of the object's public fields, one line per field
	/// in the form index: type: name = value. Properties are not listed. GetSaveToText uses it to
	/// display a decoded save.
	/// </summary>
	public static string ClassReader(System.Object inputClass)
	{
		int i = 0;
		string str = string.Empty;
		// A null argument throws here.
		Type t = inputClass.GetType();
		System.Reflection.FieldInfo[] fields = t.GetFields ();
		foreach (var field in fields) {
			Type fieldType = field.FieldType;
			str += i + ": ";
			str += fieldType + ": ";
			str += field.Name + " =  " + field.GetValue(inputClass) + "\n";
			i++;
		}
		return str;
	}

	/// <summary>
	/// Decides whether loads read from SecuredPlayerPrefs (true) or from CloudSaves files (false).
	/// It first scans CloudSaves, deleting files whose names contain "json", and returns false as
	/// soon as a name contains "save". Otherwise it judges persistentDataPath by its first listed
	/// file alone.
	/// </summary>
	public static bool CheckDirForJsonFiles()
	{
		//Get me to locallow path (savedata and json get added)
		string sourcePath = Application.persistentDataPath;
		string destinationPath = Application.dataPath + "/CloudSaves";
		//clear if json exists in new location
		if (Directory.Exists(destinationPath)) {
			 
			string[] files = Directory.GetFiles(destinationPath);

			 
			foreach (string s in files) {
				 
				string fileName = Path.GetFileName (s);
				string destFile = Path.Combine (destinationPath, fileName);
				
				if(fileName.Contains("json")){
					File.Delete(destFile);
				}
				// Files listed before the first "save" name are still checked for deletion; files
				// listed after it are not reached.
				if(fileName.Contains("save")){
					Debug.Log("FileName");
					return false;
				}
			}
		} else {
			// Creating the folder here gives the later prefs branch of Load a directory to write
			// the slot file into.
			Directory.CreateDirectory(destinationPath);
		}

		if (Directory.Exists(sourcePath)) {
			string[] files = Directory.GetFiles(sourcePath);
			Debug.Log ("Checking, " + sourcePath + ", found " + files.Length);
			if (files.Length > 0) {
				foreach (string s in files) {
					// Use static Path methods to extract only the file name from the path.
					string fileName = Path.GetFileName (s);
					FileInfo _source = new FileInfo(Path.Combine (sourcePath, fileName));
					if (_source == null) {
						return false;
					}
					// Only the first file returned by GetFiles decides the result, and that order
					// is not guaranteed. For example, a 1500-byte first file gives true even if
					// every other file is tiny.
					if (_source.Length > 1200) {
						Debug.Log("Fine, ill let you load");
						return true;
					} else {
						Debug.Log("File was too small, ignoring");
						return false;
					}
					
				}
			} else {
				Debug.Log ("No Files Found in localLow directory for copying)");
				return false;
			}
		} else {
			Debug.Log ("Locallow Source path does not exist!");
			return false;
		}
		return false;
	}



	/// <summary>
	/// Decodes the slot stored under the prefs key filePath and returns its ClassReader listing, or
	/// a fixed message when the key is absent.
	/// </summary>
	public static string GetSaveToText(string filePath)
	{
		SecuredPlayerPrefs.SetSecretKey("SECURED_PREFS_SECRET_KEY");
				
		if (SecuredPlayerPrefs.HasKey(filePath))
		{
			string jsonString = SecuredPlayerPrefs.GetString(filePath, string.Empty);
			ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
			SaveDataSerializer model = new SaveDataSerializer();
			// Despite the variable name, the text is Base64 of protobuf bytes, not JSON; text that
			// is not valid Base64 makes FromBase64String throw a FormatException.
			MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));	
			data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
			return ClassReader(data);
		}
		return "No File at given path.";
	}

	/// <summary>
	/// Maps each GameObject to its name, keeping order. Save stores these names for inventories,
	/// and StringToGOList turns them back into prefabs. A null entry throws.
	/// </summary>
	public static List<string> NameToString(List<GameObject> inputList)
	{
		int inputLength = inputList.Count;
		List<string> outputStuff = new List<string>();
		for (int i = 0; i < inputLength; i++)
		{
			GameObject objectToCheck = inputList[i];
			outputStuff.Add(objectToCheck.name);
		}
		return outputStuff;
	}
	
	/// <summary>
	/// Copies highScore, mName and mScene from each protobuf mission into a new game MissionClass,
	/// keeping index order. ConvertMissionToProto does the reverse, so only these three fields
	/// survive a save round trip.
	/// </summary>
	public static MissionClass[] ConvertProtoToMission(List<ProtoLibrary.MissionClass> protoMission)
	{
		MissionClass[] mission = new MissionClass[protoMission.Count];
		for(int i = 0; i < protoMission.Count; i ++){
			MissionClass newMission = new MissionClass();
			newMission.highScore = protoMission[i].highScore;
			newMission.mName = protoMission[i].mName;
			newMission.mScene = protoMission[i].mScene;
			mission[i] = newMission;
		}
		return mission;
	}
	
	public static List<ProtoLibrary.MissionClass> ConvertMissionToProto(MissionClass[] allMissions)
	{
		List<ProtoLibrary.MissionClass> missions = new List<ProtoLibrary.MissionClass>();
		for(int i = 0; i < allMissions.Length; i ++){
			ProtoLibrary.MissionClass newMission = new ProtoLibrary.MissionClass();
			newMission.highScore = allMissions[i].highScore;
			newMission.mName = allMissions[i].mName;
			newMission.mScene = allMissions[i].mScene;
			missions.Add(newMission);
		}
		return missions;
	}
	
	/// <summary>
	/// Resolves each stored name to the prefab at Resources/LoadablePrefabs/&lt;name&gt;. A name
	/// with no matching GameObject adds null rather than being dropped, so the list length always
	/// equals the number of saved names.
	/// </summary>
	public static List<GameObject> StringToGOList(List<string> inputStringArray)
	{
		int inputLength = inputStringArray.Count;
		List<GameObject> outputStuff = new List<GameObject>();
		for (int i = 0; i < inputLength; i++)
		{
			GameObject objectToCheck = Resources.Load("LoadablePrefabs/" + inputStringArray[i]) as GameObject;
			outputStuff.Add(objectToCheck);
		}
		return outputStuff;
	}
	
	//Quick account saving and loading
	public static void SaveAccount()
	{
		// Writes the account-wide values to account.bps as Base64 protobuf text, replacing any
		// existing file. Save calls this first, so every slot save also rewrites the account.
		string file = Application.dataPath+"/CloudSaves/account.bps";
	
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		MemoryStream m = new MemoryStream();
		SaveDataSerializer model = new SaveDataSerializer();
		
		data.acheivementsUnlockeds = AcheivementList.acheivementUnlocked;
		data.controls = Singleton.controls;
		data.soundVolume = Singleton.soundVolume;
		data.tokens =  Singleton.tokens;
		data.inkMultiplier= Singleton.inkMultiplier;
		// Sensitivity is stored in the resolution field, and LoadAccount reads it back from that
		// same field, so the two must change together.
		data.resolution = Singleton.sensitivity;
		
		model.Serialize(m,data);
		string jsonString = System.Convert.ToBase64String(m.ToArray());
		File.WriteAllText(file,jsonString);
	}
	
	/// <summary>
	/// Reads the account from the "account" prefs key when CheckDirForJsonFiles returns true, also
	/// rewriting account.bps from it; otherwise it reads account.bps. A missing key or file logs
	/// and returns, leaving current values in place.
	/// </summary>
	public static void LoadAccount()
	{	
		string file = Application.dataPath+"/CloudSaves/account.bps";
	
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		string jsonString = string.Empty;
		SaveDataSerializer model = new SaveDataSerializer();
		
		
		if(CheckDirForJsonFiles()){
			SecuredPlayerPrefs.SetSecretKey("SECURED_PREFS_SECRET_KEY");
				
			if(SecuredPlayerPrefs.HasKey("account")){
				jsonString = SecuredPlayerPrefs.GetString("account", string.Empty);
				File.WriteAllText(file,jsonString);
			} else {
				Debug.Log("Account SECUREKEY Missing");return;
			}
		} else {	
			if(File.Exists(file)){
				jsonString = File.ReadAllText(file);
				} else {
					Debug.Log("Account FILE Missing");return;
				}
		}
		
		MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));	
		data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
		
		// A save without achievements keeps the in-memory list rather than clearing it.
		if(data.acheivementsUnlockeds!=null){
			AcheivementList.acheivementUnlocked = data.acheivementsUnlockeds;
		}
		// A stored multiplier of 0 or less becomes 1: a stored 0 gives 1, while a stored 2 stays
		// 2.
		if (data.inkMultiplier <= 0) {
			Singleton.inkMultiplier = 1;
		} else {
			Singleton.inkMultiplier = data.inkMultiplier;
		}
		Singleton.tokens = data.tokens;
		Singleton.controls = data.controls;
		Singleton.soundVolume = data.soundVolume;
		Singleton.sensitivity = data.resolution;
	}
	//End quick account saving and loading
	
	//More settings Saving and loading
	
	public static void SaveSettings()
	{		
		// Stores only the windowed flag and quality level, as Base64 protobuf under the "settings"
		// prefs key; every other SaveData field is left at its default.
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		SaveDataSerializer model = new SaveDataSerializer();
		MemoryStream m = new MemoryStream();
		data.windowed = Singleton.windowed;
		data.quality = Singleton.qualitySet;
		
		model.Serialize(m,data);
		string jsonString = System.Convert.ToBase64String(m.ToArray());
		SecuredPlayerPrefs.SetString("settings", jsonString);
		
		data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
	}
	
	/// <summary>
	/// Restores windowed and quality from the settings key and applies them at once. Quality goes
	/// through QualitySettings, and the screen is sized from Screen.resolutions with fullscreen set
	/// to the opposite of windowed.
	/// </summary>
	public static void LoadSettings()
	{	
		if(SecuredPlayerPrefs.HasKey("settings"))
		{
			ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
			string jsonString = SecuredPlayerPrefs.GetString("settings", string.Empty);
			SaveDataSerializer model = new SaveDataSerializer();
			MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));	
			data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
			
			Singleton.windowed = data.windowed;
			Singleton.qualitySet = data.quality;
			QualitySettings.SetQualityLevel(Singleton.qualitySet, true);
			// resSet is not part of the settings data, so the index is whatever Singleton
			// currently holds; an index outside Screen.resolutions throws.
			Screen.SetResolution(Screen.resolutions[Singleton.resSet].width,
				Screen.resolutions[Singleton.resSet].height, !Singleton.windowed);

		}else{
			Debug.Log("Cannot load, File does not exist.");
		}
	}
	//Begin saving and loading
	public static void Save()
	{
		Save(currentFilePath);
	}
	
	/// <summary>
	/// Copies campaign state from Singleton into a SaveData and writes it as Base64 protobuf text
	/// to CloudSaves/&lt;filePath&gt;, overwriting that file. Inventories are stored as GameObject
	/// names and missions as protobuf copies; Load rebuilds both.
	/// </summary>
	public static void Save(string filePath)
	{	
		Debug.Log("Saving");
		if(filePath == null){
			filePath = "save0";
		}
		
		string file = Application.dataPath+"/CloudSaves/"+filePath;
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		SaveDataSerializer model = new SaveDataSerializer();
		data.lastLevel = Singleton.campaignScene;
		
		data.gameUnlocked = Singleton.campaignUnlocked;
		
		data.gamepadTutorials = Singleton.gamepadTutorials;
		data.joyStickTutorials = Singleton.joystickTutorials;
		data.keyboardTutorials = Singleton.keyboardTutorials;
		data.mouseTutorials = Singleton.mouseTutorials;
		data.touchTutorials = Singleton.touchTutorials;
		data.gameUnlocked = Singleton.campaignUnlocked;
		data.customizeTutorials = Singleton.customizeTutorials;
		data.platFormerTutorials = Singleton.platformerTutorials;
		data.allyTutorials = Singleton.allyTutorials;
		
		data.sparks = Singleton.sparks;
		// Copies the quest flags into a new list, so the saved data does not share the live array.
		data.groundQuests = new List<bool>(Singleton.groundQuests);
		
		data.collectedTrophies = Singleton.trophyList;
		data.completedMissions = ConvertMissionToProto(Singleton.allMissions);
		data.collectedWeapon = NameToString(Singleton.weaponInventory);
		data.collectedWing = NameToString(Singleton.wingInventory);
		data.collectedNose = NameToString(Singleton.noseInventory);
		data.upgradeLevels = Singleton.upgradeLevels;
		data.givenItems = Singleton.givenItems;
		data.lastInfSparks = Singleton.lastInfSparks;
		data.bestInfSparks = Singleton.bestInfSparks;
		data.highestInfLevel = Singleton.farthestInfWave;
		data.lastInfLevel = Singleton.lastInfWave;
		// Each Vector3 is split into three float fields, and Load rebuilds it from them.
		data.lastSpawnX = Singleton.doodleCampaignPlacing.x;
		data.lastSpawnY = Singleton.doodleCampaignPlacing.y;
		data.lastSpawnZ = Singleton.doodleCampaignPlacing.z;
		
		data.homeSpawnX = Singleton.doodleHomeGardenPlace.x;
		data.homeSpawnY = Singleton.doodleHomeGardenPlace.y;
		data.homeSpawnZ = Singleton.doodleHomeGardenPlace.z;
		
		data.totalTimePlayed = Singleton.TimePlayed();

		data.totalInfPlays = Singleton.totalInfPlays;
		data.currentWeap1 = Singleton.currentWeap1;
		data.currentWeap2 = Singleton.currentWeap2;
		data.currentWing = Singleton.currentWing;
		data.currentNose = Singleton.currentNose;
		data.firstRun = Singleton.firstRun;
		
		MemoryStream m = new MemoryStream();
		// The account file is written before the slot, so if slot serialization throws, the
		// account is still saved.
		SaveAccount();
		model.Serialize(m,data);
		string jsonString = System.Convert.ToBase64String(m.ToArray());
		File.WriteAllText(file,jsonString);
	}
	
	public static void Load()
	{
		Load(currentFilePath);
	}
	
	/// <summary>
	/// Reads the slot from the prefs key filePath when CheckDirForJsonFiles returns true, also
	/// writing it to CloudSaves/&lt;filePath&gt;; otherwise it reads that file. It then writes the
	/// fields back into Singleton and loads a scene. A missing key or file logs and returns without
	/// changing any state.
	/// </summary>
	public static void Load(string filePath)
	{
		if(filePath == null){
			filePath = "save0";
		}
		string file = Application.dataPath+"/CloudSaves/"+filePath;
		
		string jsonString = string.Empty;
		//Look specifically in json first
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		
		SaveDataSerializer model = new SaveDataSerializer();
		
		if(CheckDirForJsonFiles()){
			SecuredPlayerPrefs.SetSecretKey("SECURED_PREFS_SECRET_KEY");
				
			if(SecuredPlayerPrefs.HasKey(filePath)){
				jsonString = SecuredPlayerPrefs.GetString(filePath, string.Empty);
				File.WriteAllText(file,jsonString);
			} else {
				Debug.Log("Cannot load JSONS, File does not exist.");return;
			}
		} else {	
			if(File.Exists(file)){
				jsonString = File.ReadAllText(file);
				} else {
					Debug.Log("Cannot load FILE, File does not exist.");return;
				}
		}
		
		MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));	
		data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
		
		// When a collection is null in the save, trophies keep their in-memory value. Inventories,
		// given items and upgrade levels instead become empty, because their temporaries start
		// empty and are assigned unconditionally below.
		List<string> tempTrophies = new List<string>();
		if(data.collectedTrophies != null){
			tempTrophies = data.collectedTrophies;
			Singleton.trophyList = tempTrophies;
		}

		
		List<GameObject> tempWeaponList = new List<GameObject>();
		if(data.collectedWeapon != null){
			// Names with no prefab become null entries, as described at StringToGOList.
			tempWeaponList = StringToGOList(data.collectedWeapon);
		}
		
		List<GameObject> tempWingList = new List<GameObject>();
		if(data.collectedWing != null){
			tempWingList = StringToGOList(data.collectedWing);
		}
		
		List<GameObject> tempNoseList = new List<GameObject>();
		if(data.collectedNose != null){
			tempNoseList = StringToGOList(data.collectedNose);
		}
		
		List<string> tempGivenList = new List<string>();
		if(data.givenItems != null){
			tempGivenList = data.givenItems;
		}
		
		Dictionary<string, int> tempUpgradeLevels = new Dictionary<string, int>();
		if(data.upgradeLevels != null){
			tempUpgradeLevels = data.upgradeLevels;
		}
		
		// Coordinates missing from the save decode as protobuf's default of 0, which places the
		// spawn at the origin.
		Vector3 tempLastSpawn = new Vector3(data.lastSpawnX, data.lastSpawnY, data.lastSpawnZ);
		Singleton.doodleCampaignPlacing = tempLastSpawn;
		
		Vector3 tempHomeSpawn = new Vector3(data.homeSpawnX, data.homeSpawnY, data.homeSpawnZ);
		Singleton.doodleHomeGardenPlace = tempHomeSpawn;
		// Every tutorial set missing from the save gets its own six-element array.

		if(data.gamepadTutorials != null){
			Singleton.gamepadTutorials = data.gamepadTutorials;
		} else {
			Singleton.gamepadTutorials = new bool[6];
		}
		
		if(data.joyStickTutorials != null){
			Singleton.joystickTutorials = data.joyStickTutorials;
		} else {
			Singleton.joystickTutorials = new bool[6];
		}
		
		if(data.keyboardTutorials != null){
			Singleton.keyboardTutorials = data.keyboardTutorials;
		} else {
			Singleton.keyboardTutorials = new bool[6];
		}
		
		if(data.mouseTutorials != null){
			Singleton.mouseTutorials = data.mouseTutorials;
		} else {
			Singleton.mouseTutorials = new bool[6];
		}
		
		if(data.touchTutorials != null){
			Singleton.touchTutorials = data.touchTutorials;
		} else {
			Singleton.touchTutorials = new bool[6];
		}
		
		if(data.customizeTutorials != null){
			Singleton.customizeTutorials = data.customizeTutorials;
		} else {
			Singleton.customizeTutorials = new bool[6];
		}
		
		if(data.platFormerTutorials != null){
			Singleton.platformerTutorials = data.platFormerTutorials;
		} else {
			Singleton.platformerTutorials = new bool[6];
		}
		
		if(data.allyTutorials != null){
			Singleton.allyTutorials = data.allyTutorials;
		} else {
			Singleton.allyTutorials = new bool[6];
		}
		
		Singleton.sparks = data.sparks;
		Singleton.shownSparks = data.sparks;
		Singleton.lastInfSparks = data.lastInfSparks;
		Singleton.bestInfSparks = data.bestInfSparks;
		Singleton.farthestInfWave = data.highestInfLevel;
		Singleton.lastInfWave = data.lastInfLevel;
		//Check if Null
		if(data.completedMissions != null){
			// Without saved missions, allMissions keeps its current array.
			Singleton.allMissions = ConvertProtoToMission(data.completedMissions);
		}
		
		if(data.groundQuests != null){
			// The array length becomes the saved count, and SetGroundQuest's whichQuest must stay
			// below that length.
			Singleton.groundQuests = data.groundQuests.ToArray();
		}
		
		Singleton.currentWeap1 = data.currentWeap1;
		Singleton.currentWeap2 = data.currentWeap2;
		Singleton.currentNose = data.currentNose;
		Singleton.currentWing = data.currentWing;
		
		Singleton.firstRun = data.firstRun;
		
		Singleton.totalTimePlayed = data.totalTimePlayed;
		// The loaded slot's time counts from the load.
		Singleton.timePlayedMark = Time.time;
		
		Singleton.totalInfPlays = data.totalInfPlays;
		
		Singleton.campaignUnlocked = data.gameUnlocked;
		
		Singleton.weaponInventory = tempWeaponList;
		Singleton.wingInventory = tempWingList;
		Singleton.noseInventory = tempNoseList;
		Singleton.upgradeLevels = tempUpgradeLevels;
		Singleton.givenItems = tempGivenList;
		// A null lastLevel keeps the current campaignScene.
		if(data.lastLevel != null){
			Debug.Log("data.last level loaded as " + data.lastLevel);
			Singleton.campaignScene = data.lastLevel;
		} 
		// From a non-menu scene with a saved level, that level loads. From menu or menu_touch,
		// homeGarden loads whatever lastLevel holds. A non-menu scene with no saved level loads
		// entrino_spring1.
		if(data.lastLevel != null && Application.loadedLevelName != "menu" && Application.loadedLevelName != "menu_touch"){
			Singleton.LoadNextLevelFromMenu(data.lastLevel);
			Debug.Log("Loading last campiagn level");
		} else if (Application.loadedLevelName == "menu" || Application.loadedLevelName == "menu_touch"){
			Singleton.LoadNextLevelFromMenu("homeGarden");
			Debug.Log("Loading home garden");
		}else{
			Singleton.LoadNextLevelFromMenu("entrino_spring1");
			Debug.Log("Loading Spring");
		}
	
	}
	
	public static void Clear()
	{
	}
	
	public static void Clear(string filePath)
	{
	}
	
	/// <summary>
	/// Deletes every save that Save and SaveAccount wrote under the cloud folder.
	/// </summary>
	public static void ClearAll()
	{
		// Deletes every top-level file in the folder whatever its name, and leaves
		// SecuredPlayerPrefs entries untouched.
		string dir = Application.dataPath+"/CloudSaves";
		if(Directory.Exists(dir)){
			foreach(string s in Directory.GetFiles(dir)){
				File.Delete(s);
			}
		}
	}
	
	/// <summary>
	/// Decodes a slot for summary counts without touching Singleton. With json true it reads the
	/// prefs key filePath and mirrors it into CloudSaves/&lt;filePath&gt;; with json false it reads
	/// that file. Weapon, wing and nose counts include names that resolve to no prefab. The method
	/// always returns 0.
	/// </summary>
	public static int LoadSaveData(string filePath, out int weaponCount, out int wingCount, out int noseCount, out int trophyCount, out int sparkAmount, out int farthestWave, out string lastLevel, bool json)
	{
		string file = Application.dataPath+"/CloudSaves/"+filePath;
		
		string jsonString = string.Empty;
		//Look specifically in json first
		ProtoLibrary.SaveData data = new ProtoLibrary.SaveData();
		
		SaveDataSerializer model = new SaveDataSerializer();

		if(json){
			Debug.Log("CHECKING FOR TYPE OF SAVE TO LOOK AT");
			if(SecuredPlayerPrefs.HasKey(filePath)){
				jsonString = SecuredPlayerPrefs.GetString(filePath, string.Empty);
				File.WriteAllText(file,jsonString);
				Debug.Log("found JSON files");
			}
		} else {	
			if(File.Exists(file)){
				jsonString = File.ReadAllText(file);
				Debug.Log("found SAVE files");
			} 
		}
		
		MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));	
		data = (ProtoLibrary.SaveData)model.Deserialize(m,null,typeof(ProtoLibrary.SaveData));
		
		List<string> tempTrophies = new List<string>();
		if(data.collectedTrophies != null){
			tempTrophies = data.collectedTrophies;
		}

		
		List<GameObject> tempWeaponList = new List<GameObject>();
		if(data.collectedWeapon != null){
			tempWeaponList = StringToGOList(data.collectedWeapon);
		}
		
		List<GameObject> tempWingList = new List<GameObject>();
		if(data.collectedWing != null){
			tempWingList = StringToGOList(data.collectedWing);
		}
		
		List<GameObject> tempNoseList = new List<GameObject>();
		if(data.collectedNose != null){
			tempNoseList = StringToGOList(data.collectedNose);
		}

		// Trophy count is the stored list length; the other three counts are lengths of the prefab
		// lists built above.
		trophyCount = tempTrophies.Count;
		weaponCount = tempWeaponList.Count;
		wingCount = tempWingList.Count;
		noseCount = tempNoseList.Count;
		sparkAmount = data.sparks;
		farthestWave = data.highestInfLevel;
		lastLevel = data.lastLevel;
		return 0;
		
	}

	/// <summary>
	/// Summary of a slot file for the debug console. The tokens are the account's, read from
	/// account.bps.
	/// </summary>
	public static void LoadConsoleSaveData(string filePath, out float timePlayed, out int ink, out int tokens, out int trophies, out string lastLevel, out Vector3 lastPosition, out int farthestWave, out int weaponCount, out int wingCount, out int noseCount)
	{
		// The counts come straight from the stored name lists, so unlike LoadSaveData no prefabs
		// are loaded.
		ProtoLibrary.SaveData data = ReadSaveFile(Application.dataPath+"/CloudSaves/"+filePath);
		timePlayed = data.totalTimePlayed;
		ink = data.sparks;
		// Save leaves the slot's tokens field unset; only SaveAccount fills it.
		tokens = ReadSaveFile(Application.dataPath+"/CloudSaves/account.bps").tokens;
		trophies = data.collectedTrophies != null ? data.collectedTrophies.Count : 0;
		lastLevel = data.lastLevel;
		lastPosition = new Vector3(data.lastSpawnX, data.lastSpawnY, data.lastSpawnZ);
		farthestWave = data.highestInfLevel;
		weaponCount = data.collectedWeapon != null ? data.collectedWeapon.Count : 0;
		wingCount = data.collectedWing != null ? data.collectedWing.Count : 0;
		noseCount = data.collectedNose != null ? data.collectedNose.Count : 0;
	}
	
	/// <summary>
	/// Reads a Base64 protobuf text file into a SaveData. LoadConsoleSaveData uses it for both slot
	/// and account files.
	/// </summary>
	static ProtoLibrary.SaveData ReadSaveFile(string file)
	{
		string jsonString = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
		MemoryStream m = new MemoryStream(Convert.FromBase64String(jsonString));
		return (ProtoLibrary.SaveData)new SaveDataSerializer().Deserialize(m,null,typeof(ProtoLibrary.SaveData));
	}
}
