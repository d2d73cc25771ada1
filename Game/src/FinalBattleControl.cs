/*
 * Runs the final battle: it keeps the player left of maxPlayerX, switches the camera between a
 * view that follows the player and a fixed view of the sheet, and spawns waves by the sheet's hit
 * count. Moving past x 1700 turns on lookingAtSheet and the opening volley. Once initWave has no
 * children the volley stops, and after waveStartCountdown seconds a wave is spawned for each
 * status. Static flags share battle state with other scripts, and Start resets them.
 */
using UnityEngine;

public class FinalBattleControl : MonoBehaviour {
	
	SpaceCamera camScript;
	public float newDistance;
	float oldDistance;
	public float waveStartCountdown = 8f;
	public GameObject initWave;
	public static bool spawnedCurrentWave;
	public bool[] spawnedWaves = new bool[16];
	bool beginWaves;
	
	public static float buttTimer;
	public static bool turnOnLookCountdown;
	public float lookCountdown = 5f;
	float lookCounter;
	
	public float newOffsetX;
	float offsetAddX = -1000;
	float oldOffsetX;
	float offsetToXratio;
	float minPlayerX = -287f;
	public float maxPlayerX = 2200f;
	float currentOffsetX;
	
	public float newAngle;
	float oldAngle;
	float totalAngle;
	float currentAngle;
	float offsetPlayerX;
	float totalPlayerX;
	float angleToXratio;
	
	public static bool forceLook;
	public static bool lookingAtSheet;
	
	public float lookingX = 500f;
	float lookingAtSheetX = 1700f;
	
	public static int lookTimes;
	
	public static int battleStatus = 0;
	
	public static bool firingInitVolley;
	
	public static bool battleOver;
	bool endedBattle;
	float initFogDist;
	float paperFogDist;
	float CamToSheetDist;
	
	public GameObject theSheetObj;
	TheSheet sheetScript;
	
	public GameObject monolithAch;
	
	
	// Use this for initialization
	void Start () 
	{
		camScript = Camera.main.GetComponent<SpaceCamera>();
		lookingAtSheet = false;
		
		battleStatus = 0;
	
		spawnedCurrentWave = false;
		turnOnLookCountdown = false;
		forceLook = false;
		
		lookTimes = 0;
		
		firingInitVolley = false;
		
		battleOver = false;
		
		sheetScript = theSheetObj.GetComponent<TheSheet>();
		initFogDist = RenderSettings.fogEndDistance;
		
		
		oldDistance = Camera.main.GetComponent<SpaceCamera>().distance;
		oldAngle = Camera.main.GetComponent<SpaceCamera>().gotoYAngle;
		oldOffsetX = Camera.main.GetComponent<SpaceCamera>().offSet.x;
		
		// With the defaults the player range is 2200 - (-287) = 2487, so the camera offset moves
		// about -1000 / 2487 ≈ -0.40 per unit of player x and reaches the full change near
		// maxPlayerX.
		totalAngle = newAngle - oldAngle;
		totalPlayerX = maxPlayerX - minPlayerX;
		
		angleToXratio = totalAngle / totalPlayerX;
		
		offsetToXratio = offsetAddX / totalPlayerX;
	}	
	
	// Update is called once per frame
	void Update ()
	{
		if(Time.timeScale > 0){
		// TheSheet keeps battleOver set, so the ending runs on the first frame only.
		if(battleOver && !endedBattle)
		{
			endedBattle = true;
			Singleton.finalMission = true;
			Singleton.missionEnd = true;
			Destroy(AudioManager.currentMusic);
			GameObject achievement = Instantiate(monolithAch, Vector3.zero, monolithAch.transform.rotation) as GameObject;
			achievement.GetComponent<AcheivementHitBox>().SetAcheivement();
			
		}
		
		// Measured before ControlCameraAngle runs, so the fog distance set there uses this frame's
		// value.
		CamToSheetDist = Vector3.Distance(Camera.main.transform.position,theSheetObj.transform.position);
		
		if(beginWaves)
		{
			if(!battleOver)
			{
			if(waveStartCountdown >= 0)
			{
				waveStartCountdown -= Time.deltaTime;
			}
			
			if(waveStartCountdown <= 0)
			{
				ControlWaveBattle();
			}
			}
		}	
		
		
		if(Singleton.thePlayer != null)
		{
			if(Singleton.thePlayer.transform.position.x > maxPlayerX)
			{
			// Pushing the player back to maxPlayerX - 1 keeps the camera interpolation inside its
			// range.
			Singleton.thePlayer.transform.position = new Vector3(maxPlayerX -1, Singleton.thePlayer.transform.position.y, Singleton.thePlayer.transform.position.z);
			}
		}
		
		if(Singleton.thePlayer != null && Singleton.thePlayer.transform.position.x > lookingAtSheetX)
		{
			lookingAtSheet = true;
		}else{ 
			lookingAtSheet = false;
		}
		
		if(lookingAtSheet)
		{
			firingInitVolley = true;
		}
		
		if(initWave.transform.childCount == 0)
		{
			firingInitVolley = false;
			beginWaves = true;
		}
		
		
		ControlCameraAngle();
		}
	}
	
	
	
	void ControlCameraAngle()
	{
		// A full SketchGun forces the sheet view until the look countdown clears it or the player
		// is gone.
		if(SketchGun.full)
		{
			forceLook = true;
		}
		
		if(Singleton.thePlayer == null)
		{
			forceLook = false;
		}
		
		if(forceLook)
		{
			lookingAtSheet = true;
		}
		
		if(Singleton.thePlayer != null)
		{
			// A player at x 1000 gives 1287, which shifts the camera offset by about -517 from its
			// starting value. If the player is gone, the last value is kept.
			offsetPlayerX = Singleton.thePlayer.transform.position.x - minPlayerX;
		}
		
		currentAngle = oldAngle + (offsetPlayerX * angleToXratio);
		currentOffsetX = oldOffsetX + (offsetPlayerX * offsetToXratio); 
		
		// The target angle is written inside this branch, so the branch runs once per switch. For
		// example, a camera 1000 units from the sheet sets the fog end to 1200.
		if(lookingAtSheet && camScript.gotoYAngle != newAngle)
		{
			camScript.gotoYAngle = newAngle;
			camScript.distance = newDistance;
			camScript.offSet = new Vector2(newOffsetX, 0);
			
			RenderSettings.fogEndDistance = CamToSheetDist * 1.2f;
		}
		
		// If the gun is full but a missing player has cleared forceLook, neither branch runs and
		// the camera keeps its last setting.
		if(!lookingAtSheet && !SketchGun.full)
		{
			camScript.gotoYAngle = currentAngle;
			camScript.distance = oldDistance;
			camScript.offSet = new Vector2(currentOffsetX, 0);
			
			if(RenderSettings.fogEndDistance != initFogDist)
			{
			RenderSettings.fogEndDistance = initFogDist;
			}
		}
		
		if(turnOnLookCountdown)
		{
			lookCounter += Time.deltaTime;
			if(lookCounter >= lookCountdown)
			{
				forceLook = false;
				lookCounter = 0f;
				turnOnLookCountdown = false;
			}
			
		}
		
		
	}
	
	
	void ControlWaveBattle()
	{
		battleStatus = sheetScript.wavesHit;
		// Caps the status at 6, so sheet hits past six map to wave 6, which spawnedWaves already
		// marks, and no further wave spawns.
		if(battleStatus > 6)
		{
			battleStatus = 6;
		}
		
		// spawnedCurrentWave is public static and is reset only in Start here; while it is true no
		// wave spawns, even for a new status.
		if(!spawnedCurrentWave && !spawnedWaves[battleStatus])
		{
			Singleton.waves.GetComponent<waveHandler>().SpawnWaveNumber(battleStatus);
			spawnedWaves[battleStatus] = true;
			spawnedCurrentWave = true;
		}
	}
	
}
