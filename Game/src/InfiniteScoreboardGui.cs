using UnityEngine;


//This GUI displays your current level stats compared to your best sparks and the most waves
//you have completed, your last wave, and your last sparks. You can view this screen by flying through an
//infinite level sparks tunnel.
public class InfiniteScoreboardGui : bpuGUI {

	//Boars and parts of the boards themselves
	public UIPanel scoreboardPanel;
	public UIFollowTarget followScript;
	public TweenAlpha scoreboardTweener;
	public UIButton closeButton;
	
	//Labels for current wave and spark, last wave and spark, and best wave and spark
	public UILabel currentWaveLabel;
	public UILabel currentSparksLabel;
	public UILabel lastWaveLabel;
	public UILabel lastSparksLabel;
	public UILabel bestWaveLabel;
	public UILabel bestSparksLabel;
	
	//Achievement stuff
	public GameObject[] infAcheivements; //Holds the infinite achievement objects themselves
	private AcheivementHitBox[] infAchScripts; //Refs to said achievement scripts
	public int[] waveForAch; //An array of all the waves we need make such an achievement
	
	//Timer for how long the scoreboard is shown
	private float tweenTimer = 8f;
	private float currentDuration = 3f;
	private bool needsTween = true;
	/// <summary>
	/// Once started, the scoreboard shows for 8 seconds and fades out during the last one.
	/// </summary>
	private bool startTimer = false; //Turned on when currentDuration = 3f and begins the timer, then it is ran down to switch to the next level or start the next wave.
	
	//Used for steam, waits until the end of the level to send a stat 
	private bool sentSteamAch;
	#region achList
	//Waves each infinite acheivement is at, no need to send this too steam because these acheivements wont be public
	private static System.Collections.Generic.Dictionary<string, int> infAchWaves;
	#endregion

	// Use this for initialization
	void Start () {
		sentSteamAch = false;
		// The board stays hidden until ActivateScoreboard is called.
		scoreboardPanel.gameObject.SetActiveRecursively(false);
		followScript.enabled = false;
	}
	
	//Method for giving the acheivements back if we have proper progress in the endless levels, doing it this way so
	//if the player loses acheivement trophies due to reinstalling (not modifying player settings file!), he can still
	//get the achievements back
	private void CheckAllAcheivements()
	{
		infAchScripts = new AcheivementHitBox[infAcheivements.Length];
		
		//Each acheivement in the wave array has matching acheivements in the object array, which is why index is used for both
		for(int i = 0; i < infAcheivements.Length; i++)
		{
			infAchScripts[i] = infAcheivements[i].GetComponent<AcheivementHitBox>();
			
			// waveForAch must be at least as long as infAcheivements since the same index is used
			// for both.
			if(Singleton.farthestInfWave >= waveForAch[i])
			{
				infAchScripts[i].SetAcheivement();
			}
		}
		
	}
	
	//Simple timer
	// Update is called once per frame
	void Update () {
		if(startTimer)
		{
			tweenTimer -= Time.deltaTime;
		}

		if(tweenTimer <= 1f && needsTween)
		{
			needsTween = false;
			scoreboardTweener.enabled = true;
			scoreboardTweener.Play(true);
		}
		
		// Closing resets the timer to 8 and stops the fade at its start for the next wave.
		if(tweenTimer <= 0f)
		{
			startTimer = false;
			tweenTimer = 8f;
			needsTween = true;
			scoreboardTweener.Reset();
			scoreboardTweener.enabled = false;
			scoreboardPanel.gameObject.SetActiveRecursively(false);
			if(!Singleton.platformerTutorials[0])
			{
			}
		}
	}
	
	//"Fires" the scoreboard with the appropriate stats read from the Singleton script. These come from the flight
	//and warp infinite scripts.
	public void ActivateScoreboard()
	{
		CheckAllAcheivements();
		//Save at the end of an infinite level, the score is updating at the end down there
		print ("Saving checkpoint at the end of an infinite level");
		// Saves before the last and current values below are shifted, so the stored file still has
		// this wave's counts.
		SaveLoad.Save(Singleton.thisSaveFile);
		Singleton.showSaveTime = 1.5f;
		//End save
		
		currentDuration = 3f;
		
		currentWaveLabel.text = Singleton.currentInfWave.ToString();
		lastWaveLabel.text = Singleton.lastInfWave.ToString();
		bestWaveLabel.text = Singleton.farthestInfWave.ToString();
		
		currentSparksLabel.text = Singleton.currentInfSparks.ToString();
		lastSparksLabel.text = Singleton.lastInfSparks.ToString();
		bestSparksLabel.text = Singleton.bestInfSparks.ToString();
		
		// Throws if no player is present when the board is activated.
		followScript.target = Singleton.thePlayer.transform;
		followScript.enabled = true;
		
		scoreboardPanel.gameObject.SetActiveRecursively(true);
		
		//Turn off touchscreen button if this is not a mobile build
		if(Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.OSXEditor ||
		   Application.platform == RuntimePlatform.OSXPlayer
		   )
		{
			if(Singleton.controls == "gamepad")
			{
				// With a gamepad on desktop the close button is hidden and cannot be clicked, so
				// only the timer closes the board.
				closeButton.buttonMessage = "NoClick";
				closeButton.enabled = false;
				closeButton.GetComponent<BoxCollider>().enabled = false;
				closeButton.GetComponentInChildren<UISprite>().enabled = false;
				closeButton.GetComponentInChildren<UILabel>().enabled = false;
			}
		}
		
		startTimer = true;
		
		Singleton.lastInfSparks = Singleton.currentInfSparks;
		Singleton.lastInfWave = Singleton.currentInfWave;
		// Only sparks reset here; the current wave carries over.
		Singleton.currentInfSparks = 0;
		
		//Send steam achievement at the end of a level
		if(!sentSteamAch)
		{
			// sentSteamAch is never cleared, so only the first activation in this object's life
			// reports the stat.
			Singleton.steamCall.ReportSteamStats("infiniteProgress", Singleton.lastInfWave);
			sentSteamAch = true;
		}
	}

	public override void UIMessage (GameObject theObject, string eventName)
	{
		if(eventName == "Click")
		{
			switch(theObject.name)
			{
			case "CloseScoreButton":
				if(startTimer)
				{
					currentDuration = 0.5f;
					// Forces the timer past zero so the next Update hides the board at once.
					tweenTimer = -1f;
				}
				if(!Singleton.platformerTutorials[0])
				{
				}
				break;
			default:
				print ("Unhandled button or tab press. Something is wrong");
				break;
			}
		}
	}
}
