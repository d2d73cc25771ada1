/*
 * Runs an endless run of enemy waves, each drawn from one enemy theme with its own background.
 * Start sets the starting wave and fills the theme pool through AddEnemies, then Wave runs one
 * wave: it may switch theme and background, sets the point budget, and starts four SpawnFormation
 * coroutines that spend points on enemies and place them at formation positions. Without a boss,
 * Wave waits and starts itself for the next wave; on a boss wave it stops, and BossDefeated
 * resumes from the following wave. The static members hold the running wave so progress can be
 * saved through Singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EndlessWaveDirector : MonoBehaviour {
	
	public EndlessEnemy[] enemyClass;
	/// <summary>
	/// The theme lists pair by position with bgBotArray and firstAllowedWave: seed 0, logic 1, cop
	/// 2, strange 3, knight 4, divine 5, so both arrays need at least six entries.
	/// </summary>
	public List<EndlessEnemy> seedEnemies;
	public List<EndlessEnemy> copEnemies;
	public List<EndlessEnemy> divineEnemies;
	public List<EndlessEnemy> logicEnemies;
	public List<EndlessEnemy> knightEnemies;
	public List<EndlessEnemy> strangeEnemies;
	/// <summary>
	/// When set, the wave on which theWave equals themeLevel*themeChange spawns a boss after its
	/// mini waves, and the wave chain then waits for BossDefeated.
	/// </summary>
	public bool bosses;
	public int[] firstAllowedWave;
	public GameObject[] bgBotArray;
	public List<FormationData> formations;
	/// <summary>
	/// When set, Start keeps the inspector value of wave unless Singleton.midFlight is set.
	/// </summary>
	public bool waveTest;
	public GameObject waveAnnouncer;
	public GameObject bossAnnouncer;
	public List<Vector3> swordKnightFormations;
	public List<GameObject> swordKnights;
	public List<Vector3> gunKnightFormations;
	public List<GameObject> gunKnights;
	public List<Vector3> eliteKnightFormations;
	public List<GameObject> eliteKnights;

	/// <summary>
	/// Mirrors Singleton.themeName; both are set to the chosen background's name.
	/// </summary>
	public static string currentThemeName;
	
	/// <summary>
	/// Enemies of the current theme; empty until the first theme switch in Wave.
	/// </summary>
	public List<EndlessEnemy> thisTheme;
	
	public GameObject currBackGround;
	List<EndlessEnemy> prevTheme;
	/// <summary>
	/// themeList and themeLevelList are parallel: one index gives a theme's enemies and its
	/// background prefab, so every add and remove touches both.
	/// </summary>
	List<List<EndlessEnemy>> themeList;
	List<GameObject> themeLevelList;

	//-------------Wave Params----------//

	public bool allowSeedEnemies = true;
	public bool allowLogicEnemies = true;
	public bool allowCopEnemies = true;
	public bool allowStrangeEnemies = true;
	public bool allowKnightEnemies = true;
	public bool allowDivineEnemies = true;

	/// <summary>
	/// waveDifficulty = baseWaveDifficulty + wave*waveDifficultyMultiplier; with the defaults wave
	/// 3 gives 10 + 30 = 40 points.
	/// </summary>
	public int baseWaveDifficulty = 10;
	public int waveDifficultyMultiplier = 10;
	public float pauseBetweenWaves = 5f;
	/// <summary>
	/// Seconds between the starts of the four mini waves.
	/// </summary>
	public int basePauseBetweenMiniWaves = 1;
	/// <summary>
	/// Seconds between single enemy spawns inside one formation.
	/// </summary>
	public float enemySpawnMiniWaveMod = .5f;
	
	
	int waveDifficulty = 10;
	
	bool bossInProgress;

	List<EndlessEnemy> thisBossList = new List<EndlessEnemy>();
	
	int factorySetting;

	public int wave = 1;

	/// <summary>
	/// Scales themeLevel into the wave that ends the current theme, which with bosses set is also
	/// the boss wave.
	/// </summary>
	public int themeChange = 1;
	
	/// <summary>
	/// Counts theme switches; Start seeds it with floor(wave/4), so resuming at wave 9 gives 2.
	/// </summary>
	int themeLevel;

	public static int currentAmountOfEnemy = 1;

	/// <summary>
	/// Wave on which the last boss spawned; BossDefeated resumes from the next one.
	/// </summary>
	int lastWave;

	/// <summary>
	/// Script of the most recently created background; DestroyBackGround phases out this one.
	/// </summary>
	InfLevelBackground bgScript;

	SpawnPool thePool;
	PrefabPool enemyPool;
	
	Vector3 botWavePos;
	GameObject prevBackGround;

	float moveNumber;
	float moveNumber2;
	/// <summary>
	/// Wave in progress, read by the static stats methods.
	/// </summary>
	static int waveStatic;

	int waitCounter;
	int waitFrames = 50;
	
	private void Start() {
		if (!waveTest) {
			wave = Singleton.currentInfWave;
		}
		eliteKnights = new List<GameObject>();
		gunKnights = new List<GameObject>();
		swordKnights = new List<GameObject>();
		thePool = PoolManager.Pools["SinglePool"];
		thisBossList = new List<EndlessEnemy>();
		thisTheme = new List<EndlessEnemy>();
		prevTheme = null;
		currBackGround = null;
		prevBackGround = null;

		// Outside mid-flight the saved theme name is cleared so AddEnemies holds back no theme;
		// mid-flight the saved theme stays out of the first pool and the wave resumes from
		// Singleton.currentInfWave.
		if (Singleton.midFlight == false) {
			Singleton.themeName = string.Empty;
		}
		else {
			wave = Singleton.currentInfWave;
		}

		themeList = new List<List<EndlessEnemy>>();
		themeLevelList = new List<GameObject>();

		AddEnemies(wave);
		themeLevel = Mathf.FloorToInt(wave/4f);
		StartCoroutine(Wave(wave));
	}

	string prevName;
	bool seedAdded;
	bool logicAdded;
	bool copsAdded;
	bool strangeAdded;
	bool knightAdded;
	bool divineAdded;

	/// <summary>
	/// Adds a theme's enemies and background once its firstAllowedWave entry is reached, its allow
	/// flag is set and it is not the theme named in Singleton.themeName; the added flags keep the
	/// repeated calls from Wave from adding a theme twice.
	/// </summary>
	private void AddEnemies (int theWave) {
		if (theWave >= firstAllowedWave[0] && allowSeedEnemies && seedAdded == false && Singleton.themeName != bgBotArray[0].name) {
			seedAdded = true;
			themeList.Add(seedEnemies);
			themeLevelList.Add(bgBotArray[0]);
			print ("-------------------------Seed enemies have been added: " + seedAdded);
		}
		if (theWave >= firstAllowedWave[1] && allowLogicEnemies && logicAdded == false && Singleton.themeName != bgBotArray[1].name) {
			logicAdded = true;
			themeList.Add(logicEnemies);
			themeLevelList.Add(bgBotArray[1]);
			print ("-------------------------Logician enemies have been added: " + logicAdded);
		}
		if (theWave >= firstAllowedWave[2] && allowCopEnemies && copsAdded == false && Singleton.themeName != bgBotArray[2].name) {
			copsAdded = true;
			themeList.Add(copEnemies);
			themeLevelList.Add(bgBotArray[2]);
			print ("-------------------------Cop enemies have been added: " + copsAdded);

		}
		if (theWave >= firstAllowedWave[3] && allowStrangeEnemies && strangeAdded == false && Singleton.themeName != bgBotArray[3].name) {
			strangeAdded = true;
			themeList.Add(strangeEnemies);
			themeLevelList.Add(bgBotArray[3]);
			print ("-------------------------Strange enemies have been added: " + strangeAdded);
		}
		if (theWave >= firstAllowedWave[4] && allowKnightEnemies && knightAdded == false && Singleton.themeName != bgBotArray[4].name) {
			knightAdded = true;
			themeList.Add (knightEnemies);
			themeLevelList.Add(bgBotArray[4]);
			print ("-------------------------Knight enemies have been added: " + knightAdded);
		}
		if (theWave >= firstAllowedWave[5] && allowDivineEnemies && divineAdded == false && Singleton.themeName != bgBotArray[5].name) {
			divineAdded = true;
			themeList.Add (divineEnemies);
			themeLevelList.Add(bgBotArray[5]);
			print ("-------------------------Divine enemies have been added: " + divineAdded);
		}
	}

	IEnumerator Wave(int currentWave) {
		// Set before UpdateInfiniteStats, which reads waveStatic to save progress.
		waveStatic = currentWave;
		
		UpdateInfiniteStats();
		
		int theWave = currentWave;
				
		print ("starting Wave " + theWave);

		// A theme switch happens once the wave passes themeLevel*themeChange; each switch raises
		// themeLevel. With themeChange 4 and starting wave 1, themeLevel goes from 0 to 1, wave 4
		// is the boss wave and wave 5 switches again.
		if (themeLevel*themeChange < theWave) {
			AddEnemies (theWave);
			if (thisTheme.Count > 0) {
				// The current theme leaves the pool only while another remains, so the draw below
				// picks a different one; it goes back into the pool after the draw.
				if (themeList.Count > 1) {
					prevTheme = thisTheme; 
					prevBackGround = currBackGround;
					
					Debug.Log ("Setting previous Theme, removing " + thisTheme);
					themeList.Remove(thisTheme);
					themeLevelList.Remove (currBackGround);
					print ("Themelist Number = " + themeList.Count + ", ThemeLevelList number = " + themeLevelList.Count);
				}
			}
			
			// Without bosses the old background is phased out here; with bosses BossDefeated does
			// it after the boss.
			if (!(bosses) && currBackGround) {
				DestroyBackGround (currBackGround);
			}
			
			int randomTheme;

			if (themeList.Count == 1) {
				randomTheme = 0;
			}
			else {
				// Subtracting .01 keeps the floored index below Count: with 3 themes the range 0
				// to 2.99 floors to 0, 1 or 2.
				randomTheme = Mathf.FloorToInt(UnityEngine.Random.Range (0f, themeList.Count -.01f));
			}
			
			
			//choose random theme from possible themes (excluding last)
			thisTheme = themeList[randomTheme];
			print ("this theme's BG is; " + themeLevelList[randomTheme]);
			print ("this theme's unit is: " + thisTheme[0].prefab.name);
			
			//select background of that theme from possible themes (excluding last)
			currBackGround = themeLevelList[randomTheme];
			// Stored so that a mid-flight restart leaves this theme out of the pool.
			Singleton.themeName = currentThemeName = currBackGround.name;
						
			if (prevTheme != null) {
				themeList.Add(prevTheme);
				themeLevelList.Add ( prevBackGround);
			}	
			
			
			CreateBackGround (currBackGround);
			
			themeLevel++;
		}

		UpDateDifficulty (theWave);
				
		thePool.Spawn(waveAnnouncer.transform, new Vector3(0,0,0), waveAnnouncer.transform.rotation);
		
		int miniWaves = 4;
		// For wave 3 (40 points): 40/4 = 10, /2 = 5, so the mini waves get 20, 25, 30 and 35
		// points.
		int miniWavePartition = Mathf.CeilToInt(waveDifficulty/miniWaves/2);
		
		List<EndlessEnemy> enemiesForThisDifficulty = new List<EndlessEnemy>();
		List<FormationData> formationsForThisWave = new List<FormationData>();
		
		// A fresh boss list is built on each boss wave.
		if (theWave == themeLevel*themeChange) {
			thisBossList = new List<EndlessEnemy>();
		}
		
		for (int i = 0; i < formations.Count; i++) {
			FormationData formation = formations[i];
			if (formation.firstAppears <= theWave && formation.lastAppears >= theWave) {
				formationsForThisWave.Add(formation);
			}
		}
		// On a boss wave with bosses set, entries whose firstAppears is 999 or more also become
		// boss candidates; regular enemies need a firstAppears to lastAppears range that covers
		// the wave.
		for (int r = 0; r < thisTheme.Count; r++) {
			if (theWave != themeLevel*themeChange || bosses == false) {
				if (thisTheme[r].firstAppears <= theWave && thisTheme[r].lastAppears >= theWave) {
					enemiesForThisDifficulty.Add(thisTheme[r]);
				}
			}
			else if (theWave == themeLevel*themeChange && bosses) {
				if (thisTheme[r].firstAppears <= theWave && thisTheme[r].lastAppears >= theWave) {
					enemiesForThisDifficulty.Add(thisTheme[r]);
				}
				if (thisTheme[r].firstAppears >= 999) {
					thisBossList.Add(thisTheme[r]);
				}
			}
		}

		// Each SpawnFormation is started without waiting for it to finish, so formations from
		// different mini waves can spawn at the same time.
		for (int j = 0; j < (miniWaves); j++) {
			int miniWaveDifficulty = Mathf.CeilToInt((waveDifficulty/2) + (miniWavePartition*j));
			StartCoroutine(SpawnFormation(enemiesForThisDifficulty, miniWaveDifficulty, formationsForThisWave));
			yield return new WaitForSeconds(basePauseBetweenMiniWaves);
		}
		
		if (theWave == themeLevel*themeChange && bosses) {
			EndlessEnemy randBoss = thisBossList[Mathf.FloorToInt(UnityEngine.Random.Range(0, thisBossList.Count - .01f))];
			lastWave = theWave;
			StartCoroutine(SpawnBoss(randBoss));
			print ("Spawning Boss" + randBoss.prefab.name);
			bossInProgress = true;
		}
		
		
		
		print("Waiting for Next Wave");
		
		// Without a boss the chain continues after pauseBetweenWaves; with one it ends here and
		// BossDefeated starts it again.
		if (bossInProgress == false) {
			yield return new WaitForSeconds(pauseBetweenWaves);
			StopCoroutine("Wave");
			yield return StartCoroutine(Wave(currentWave+1));
		}
		else {
			StopCoroutine("Wave");
		}
	}

	/// <summary>
	/// Also stores the wave in Singleton.currentInfWave before the budget is computed.
	/// </summary>
	void UpDateDifficulty (int theWave) {
		Singleton.currentInfWave = theWave;
		waveDifficulty = baseWaveDifficulty + theWave*waveDifficultyMultiplier;
		print ("CurrentDiff = " + waveDifficulty + ", Current Level = " + theWave);
	}
	
	EndlessEnemy RandomGOBJ(List<EndlessEnemy> eEnemy) {
		// Same index rule as the theme draw: Count 4 gives a range of 0 to 3.99, so indices 0 to
		// 3.
		int selectedIndex = Mathf.FloorToInt(UnityEngine.Random.Range(0, eEnemy.Count - 0.01f));
		EndlessEnemy selectedObject = eEnemy[selectedIndex];
		return selectedObject;
	}
	
	/// <summary>
	/// Shows the boss announcer, waits 6 seconds, then instantiates the boss at x = 1200 outside
	/// the pool.
	/// </summary>
	IEnumerator SpawnBoss(EndlessEnemy boss) {
		thePool.Spawn(bossAnnouncer.transform, new Vector3(0,0,0), bossAnnouncer.transform.rotation);
		yield return new WaitForSeconds(6f);
		Instantiate(boss.prefab.transform, new Vector3(1200f, 0f, 0f), boss.prefab.transform.rotation);
		StopCoroutine("SpawnBoss");
	}
	
	/// <summary>
	/// Clears the boss flag, phases out the current background and restarts the wave chain at the
	/// wave after the boss.
	/// </summary>
	public void BossDefeated() {
		bossInProgress = false;
		DestroyBackGround(prevBackGround);
		StartCoroutine(Wave(lastWave+1));
	}
	
	/// <summary>
	/// A combined setting (3, 5 or 6) first draws one of its two sides; 7 or any other value draws
	/// from all positions.
	/// </summary>
	Vector3 RandomFormation (FormationData thisFormation, Vector3[] allPos, int possiblePositions) {
		Vector3 thisPos;
		
		//1 Is Top Only
		//2 is right Only
		//3 is Top and Right
		//4 is Bot
		//5 is Top and Bot
		//6 is Bot and Right
		//7 is All
		
		if (possiblePositions == 3) {
			possiblePositions = UnityEngine.Random.value < 0.5f ? 1 : 2;
		}
		else if (possiblePositions == 5) {
			possiblePositions = UnityEngine.Random.value < 0.5f ? 1 : 4;
		}
		else if (possiblePositions == 6) {
			possiblePositions = UnityEngine.Random.value < 0.5f ? 4 : 2;
		}
		
		// After the split above, 1 reads topPositions, 2 rightPositions, 4 botPositions, and 7 or
		// any other value the combined allPos array.
		if (possiblePositions == 1 || possiblePositions == 3 || possiblePositions == 5) {
			thisPos = thisFormation.topPositions[Mathf.FloorToInt(UnityEngine.Random.Range(0f, thisFormation.topPositions.Count-.01f))];
		}
		else if (possiblePositions == 2 || possiblePositions == 3 || possiblePositions == 6) {
			thisPos = thisFormation.rightPositions[Mathf.FloorToInt(UnityEngine.Random.Range(0f, thisFormation.rightPositions.Count-.01f))];
		}
		else if (possiblePositions == 4 || possiblePositions == 5 || possiblePositions == 6) {
			thisPos = thisFormation.botPositions[Mathf.FloorToInt(UnityEngine.Random.Range(0f, thisFormation.botPositions.Count-.01f))];
		}
		else {
			thisPos = allPos[Mathf.FloorToInt(UnityEngine.Random.Range(0f, allPos.Length-.01f))];
		}

		return thisPos;
	}
	
	/// <summary>
	/// Joins top, bottom and right positions, in that order, into one array.
	/// </summary>
	Vector3[] PositionSmasher (FormationData formData) {
		List<Vector3> allPositions = new List<Vector3>();
		allPositions.AddRange(formData.topPositions);
		allPositions.AddRange(formData.botPositions);
		allPositions.AddRange(formData.rightPositions);
		Vector3[] positions = allPositions.ToArray();
		return positions;
	}
	
	
	/// <summary>
	/// Spends formDiff points on random enemies, each costing its diff and limited to maxNumber per
	/// call, pairs each pick with a position from one drawn formation, and only then spawns them
	/// all from the pool.
	/// </summary>
	IEnumerator SpawnFormation(List<EndlessEnemy> possibleEnemies, int formDiff, List<FormationData> waveFormations) {
		print ("Spawning formation at " + formDiff + " difficulty.");
		int difficulty = 1;
		
		// The formation is drawn from the formations whose appearance range covers this wave.
		int randomR = Mathf.FloorToInt(UnityEngine.Random.Range(0f, waveFormations.Count-.01f));
		List<EndlessEnemy> thisFormation = new List<EndlessEnemy>();
		List<Vector3> thisFormationPositions = new List<Vector3>();
		FormationData theFormation = waveFormations[randomR];
		Vector3[] allFormationPositions = PositionSmasher(theFormation);
		
		List<EndlessEnemy> miniWavesEnemy = new List<EndlessEnemy>();
		// The Where filter below builds a new list before any Remove, so the list shared by all
		// four mini waves is never changed.
		miniWavesEnemy = possibleEnemies;
		
		Dictionary<EndlessEnemy, int> numberSpawned = new Dictionary<EndlessEnemy, int>();
		foreach (EndlessEnemy theEnemy in miniWavesEnemy) {
			if (!numberSpawned.ContainsKey(theEnemy)) {
				numberSpawned.Add (theEnemy, 0);
			}
		}

		// Each accepted pick lowers the budget by its diff. With 20 points and enemies of diff 8
		// and 5: 8 leaves 12, 5 leaves 7, 5 leaves 2, then no enemy fits and 2 points stay unused.
		for (int i = formDiff; i > 0; i -= difficulty) {
			miniWavesEnemy = miniWavesEnemy.Where(e => e.diff <= i).ToList();
			if (miniWavesEnemy.Count == 0) {
				print ("Warning: max spawn counts for wave have been exceeded. " + i + " points were not used.");
				break;
			}
			EndlessEnemy selectedEnemy = RandomGOBJ(miniWavesEnemy);

			// An enemy at its cap is dropped from this call's candidates.
			if (numberSpawned[selectedEnemy] < selectedEnemy.maxNumber) {
				//Generate Formation
			
				thisFormation.Add(selectedEnemy);
				numberSpawned[selectedEnemy] += 1;
				Vector3 randFormationPosition = RandomFormation(theFormation, allFormationPositions, selectedEnemy.avaPosInt);
				thisFormationPositions.Add(randFormationPosition);
				difficulty = selectedEnemy.diff;
				yield return new WaitForSeconds(.1f);
			}
			else {
				miniWavesEnemy.Remove(selectedEnemy);
			}
		}
			
		
		
		// Positions pair with enemies by index, as added in the loop above.
		for (int i = 0; i < thisFormation.Count; i++) {
			Vector3 newPosition = thisFormationPositions[i];
			thePool.Spawn(thisFormation[i].prefab.transform, newPosition, thisFormation[i].prefab.transform.rotation);
			EndlessWaveDirector.currentAmountOfEnemy += 1;
			yield return new WaitForSeconds(enemySpawnMiniWaveMod);
		}
		
		print ("Ending Formation Spawning");
	}
	

	/// <summary>
	/// Spawns the background at the origin; Create then slides it to its onScreenPos if one is set.
	/// </summary>
	void CreateBackGround (GameObject backGround) {
		print ("CREATED BACKGROUND:" + backGround);
		Transform botWave = thePool.Spawn (backGround.transform, Vector3.zero, Quaternion.identity);
		bgScript = botWave.GetComponent<InfLevelBackground> ();
		bgScript.Create ();
	}
	
	/// <summary>
	/// The argument is only stored in prevBackGround; PhaseOut goes to bgScript.
	/// </summary>
	void DestroyBackGround (GameObject backGround) {
		prevBackGround = backGround;
		bgScript.PhaseOut();
		
	}
	
	
	void Update() {
		if (Singleton.midFlight == true) {
			if (waitCounter >= waitFrames) {
				Singleton.midFlight = false;
				waitCounter = 0;
			}
		}
	}

	/// <summary>
	/// Runs at the start of each wave: saves the cleaned wave number, raises farthestInfWave and
	/// bestInfSparks when beaten, and writes the save file.
	/// </summary>
	public static void UpdateInfiniteStats() {
		
		
		Singleton.currentInfWave = CleanWaveNumber(waveStatic, false);
		if (CleanWaveNumber(waveStatic, false) > Singleton.farthestInfWave) {
			Singleton.farthestInfWave = CleanWaveNumber(waveStatic, false);
		}
		if (Singleton.currentInfSparks > Singleton.bestInfSparks) {
			Singleton.bestInfSparks = Singleton.currentInfSparks;
		}
		SaveLoad.Save (Singleton.thisSaveFile);

	}
	
	public static void StatsForShopDoor() {
		
		Singleton.currentInfWave = CleanWaveNumber(waveStatic, true);
		
	}
	
	/// <summary>
	/// Waves that are multiples of 4 shift by one: wave 8 is stored as 7 for stats and as 9 from
	/// the shop door; other waves stay as they are.
	/// </summary>
	static int CleanWaveNumber(int input, bool fromDoor) {
		if (fromDoor) {
			if (input % 4 == 0) {
				return input + 1;
			}
			else {
				return input;
			}
		}
		else {
			if (input % 4 == 0) {
				return input - 1;
			}
			else {
				return input;
			}
		}	
	}
	
}
