using UnityEngine;


/// <summary>
/// An NPC that pages through dialogue, reacts to "/" keywords in the dialogue array, offers
/// missions, and tallies gold, silver and bronze rewards by lives saved.
/// </summary>
public class AllInteractions : MonoBehaviour {
	
	public string name = "greg";
	public string name_ger = "not_used"; // if "not_used", english name is moved forward
	public float dialogueHeight = 30;
	public float dialogueWidth = 80;
	public bool oneShot = false;
	public GameObject deathParticle;
	public GUISkin guiSkin;
	private string nameString;
	
	public string[] baseDialogue = new string[] {"default", "default2"}; // leave as a failsafe for the case of no dialogue
	public string[] baseDialogue_ger = new string[] {"deutsch", "deutsch2"}; // leave as a failsafe for the case of no dialogue

	public string[] dialogue;
	private float buttonOscilate;
	public bool alreadyGivenItem = false;
	public bool questGiver = false; // sets behavior in choicebox
	private bool groundQuestGiver = false; // sets behavior in choicebox
	private float interactTimer=0;
	private bool questing = false;
	public bool infiniteMission = false; // sets what buttons are available after completing a mission
	public bool mainQuest;
	public int whichMainQuest;
	private bool alreadyMade = false; // checks if the quest has been made already
	private MissionClass myPartner; // field that contains this questgiver's mission information on start
	
	public bool returnedFromMission = false; // will persist through pausemenu switch
	public bool scoreGui = false; // bool to show score screen
	public string[] failDialogue = new string[] {"you failed!"};
	public string[] failDialogue_ger = new string[] {"you failed!"};
	public string[] winDialogue = new string[] {"you won!","/reward"};
	public string[] winDialogue_ger = new string[] {"you won!","/reward"};
	private float scoreGuiSoftWidth = 0; // for easing scoregui in
	private float livesPixelWidth = 0; // for knowing how far to ease in to
	private float indicatorX = 0; // for the scoreBar
	private bool runIndicator = false;
	private bool runRewards = false;
	private float flashTime = 3f; // time earned items flash before being tallied
	/// <summary>
	/// Indexes 0 to 2 line up with rewardNames, rewards and the drawn tier rows.
	/// </summary>
	private int[] rewardRequirement = new int[3] {5,3,1}; // the number of lives saved to recieve the reward
	private string[] rewardNames = new string[] {"gold", "silver", "bronze"};
	private string[] rewardNames_ger = new string[] {"Gold", "Silber", "Bronze"};
	private bool[] gotThisReward = new bool[3];
	private bool[] rewardsInMemory = new bool[3];
	private Color rewardsColor;
	private bool rewardActive=false;
	public Texture2D lifeIcon;
	private bool scoreGuiFade=false;
	private string scoreString;
	public GameObject myAchievement;
	public GameObject[] rewards;
	public string missionScene = "defaultScene"; // put here the name of the scene that this interaction will lead to
	public string missionName = "defaultName"; // the name of the place that your talking to.
	public string missionName_ger= "default german";
	private string missionName_input =" ";
	public AudioClip missionSong;
	private int livesNum;
	private StoreGui mainStore;
	private bool mainStoreIsActive = false;
	
	// fields active while talking ------
	private bool canTalk=false; // bool that controles whether a touch or button press should initiate dialogue.
	private float scoreGuiAlpha = 0f;
	private string itemGiverName;
	
	private bool acting = false; // is the object visible or not
	private bool missionAccepted = false;
	
	// dialogue box variables
	public bool dialogueBox =false;
	private int dialoguePage=0;
	private Rect dialogueWindow;
	private Rect nameWindow;
	private float dialogueAlpha = 0f;
	private bool dialogueFade=false;
	private float dialogueHeightPX;
	private float dialogueWidthPX;
	
	// choice box variables
	private bool choiceBox; // the menu for accepting task
	private Rect nextButton;
	private Rect choiceWindow;
	private Rect yesRect;
	private Rect noRect;
	private float choiceAlpha=0f;
	private bool choiceFade;
	
	
	private NotifyGUI notifyScript;
	public CharacterMover_Physics characterMover;
	private NPCmover npcScript;

	private GiveItem itemScript;
	private bool givesItem = false;


	private PlatCam platCamScript;


	private int dataPosition = -5; // used to save dataPosition for finding missionName match
	
	private NotificationGui theNotifyGUI;
	private bool removeOneShotNotify;


	private GameObject forceTalkObj; // the object that forces the player to talk

	// Use this for initialization
	void Start () {

		// Only "english" and "german" set nameString and dialogue. DialogueBox reads
		// nameString.Length, so any other language value leaves these unset.
		if (Singleton.language == "english") {
			scoreString = "SCORE";
			nameString = name;
		}
		if (Singleton.language == "german") {
			scoreString = "Punkte";
			if (name_ger != "not_used") {
				nameString = name_ger;
			}
			else
				nameString = name; // no german name is entered. default to english version
		}

		// see if this is a groundQuestGiver
		if (gameObject.GetComponent<GroundQuest>() != null) {
			print (name + " has a ground quest attached.");
			groundQuestGiver = true;
		}
		// _assuming the quest has not been made, grab the next available slot in the singleton objects.
		if (questGiver) {
	
			// go through the allMissions 
			for (int i = 0; i < Singleton.allMissions.Length; i++) {
				// if the mission name is found, then set fields
				if (Singleton.allMissions [i].mName == missionName) {
					// There is no break, so if two entries share this name, the last match becomes
					// the partner.
					alreadyMade = true;
					myPartner = Singleton.allMissions [i];
				}
			}
			// if the partner was not found
			if (!alreadyMade) {
				print ("mission data for " + missionName + " being placed in singleton");
				// go through the allMissions and find next availalble with notUsed and place this questGiver inside it.
				for (int i = 0; i < Singleton.allMissions.Length; i++) {
					// The dataPosition < 0 check keeps the first "notUsed" slot. If no slot is
					// free, dataPosition stays -5, so allMissions must always have one spare.
					if (Singleton.allMissions [i].mName == "notUsed" && dataPosition < 0) {
						dataPosition = i;
					}
				}
				myPartner = Singleton.allMissions [dataPosition];
				myPartner.mName = missionName;
				myPartner.mScene = missionScene;
				print ("complete! allMissions[] spot " + dataPosition + " used by mission: " + myPartner.mName);
				alreadyMade = true;
			}
			// if your high score is less than 1, spawn the force talk object.
			if (myPartner.highScore < 1 && !infiniteMission) {
				
				print ("all interactions called a force interact");

				forceTalkObj = Resources.Load ("forceTalkCollider") as GameObject;
				GameObject ftObj = Instantiate(forceTalkObj, transform.position, Quaternion.identity) as GameObject;
				ftObj.GetComponent<ForceToTalkToMe>().whichNPC = gameObject;
				ftObj.GetComponent<ForceToTalkToMe>().levelProgress = myPartner.highScore;
				ftObj.GetComponent<ForceToTalkToMe>().beginningOnly = false;
			}


			// Marks the tiers already reached by the saved high score, so GiveRewards does not
			// toss them again.
			for(int i = 0; i<3; i++) // for 5,3,1 scores up to 5.
			{
				if (myPartner.highScore >= rewardRequirement [i]) {
					rewardsInMemory [i] = true;
				}
			}
		}
		notifyScript = gameObject.GetComponent<NotifyGUI>();

		itemScript = GetComponent<GiveItem> ();

		// if no script attached, nothing deactives.
		if (itemScript == null) {
			givesItem = false;
		} else {// if a script is attached, grab the data
			// The scene name is joined to the NPC name, so same-named NPCs in different scenes are
			// tracked apart. Same-named NPCs in one scene share a key.
			itemGiverName = Application.loadedLevelName + name;
			givesItem = true;
			// is the givers name already in the givenItems singleton list?
			if (Singleton.givenItems.Contains (itemGiverName)) {
				alreadyGivenItem = true;
			}
		}

		platCamScript = Camera.main.GetComponent<PlatCam>();

		// npc movement script
		if (GetComponent<NPCmover>() != null) {
			npcScript = gameObject.GetComponent<NPCmover>();	
		}

		if(Singleton.language == "english")
		{
			dialogue = baseDialogue;
			missionName_input=missionName;
		}
		if(Singleton.language == "german")
		{
			dialogue = baseDialogue_ger;
			missionName_input=missionName_ger;
		}

	}

	
	public void ForceInteract(){ // a public function that can get called from a forcetotalktome script.  allows for a one in game interaction that is needed.
		if (!scoreGui) {
			TalkToMe ();
		}
	}

	void OnEnable() {
		EasyButton.On_ButtonDown += On_ButtonDown;
	}
	
	void OnDisable() {
		EasyButton.On_ButtonDown -= On_ButtonDown;
	}
	
	private void On_ButtonDown( string buttonName ) {
		if (canTalk && !scoreGui) {
			if (buttonName == "button2") {
				if (dialogueBox) {
					AdvanceDialogue ();
				}
				TalkToMe ();
				// Blocks the same press from also advancing the page in CheckInput or DialogueBox
				// until the counter runs out.
				interactTimer = 10;

			}
		}
	}
	
	private void AffectMainQuest(){
		if (mainQuest) {
			Singleton.groundQuests[whichMainQuest] = true;
		}
	}
	private void GiveAchievement()
	{
		print ("giving out achievement");
		if (myAchievement != null) 
			Instantiate(myAchievement, transform.position,transform.rotation);
	}

	private void GiveRewards(){
		// The high score only rises, and is set before ResetQuests saves.
		if (livesNum > myPartner.highScore) {
			myPartner.highScore = livesNum;
		}
		ResetQuests();
		Singleton.steamCall.ReportSteamStats (missionName, livesNum);

		for (int i = 0; i < 3; i++) {

			// Tiers already reached by an earlier high score are skipped, so each reward is tossed
			// only once. For example, with a saved score of 3 (silver and bronze held), a run of 5
			// gives only gold.
			if (!rewardsInMemory [i] && livesNum >= rewardRequirement [i]) { // true is that i got enough for a reward and the rewardsinmemory are false
				if (i == 0) { // if this is a gold reward, give an achievement too right now
					GiveAchievement();
				}
				itemScript.ItemToss(rewards[i]);
			}
		}

		if (oneShot) {
			Instantiate (deathParticle, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+1, gameObject.transform.position.z-2), Quaternion.identity);
			
			Destroy (gameObject.GetComponent<NotifyGUI> ());
			theNotifyGUI.TweenNotify (true);
			removeOneShotNotify = true;
			Destroy (gameObject, 0.15f);
		}
	}

	public void TalkToMe(){
		if (!missionAccepted) {
			PauseMenuGui.needsPauseButtonTween = true;
			dialogueBox = true;
				
			characterMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics> ();
			characterMover.quest = true;
				
			// this link is needed to prevent movement while reading the box.
			if (npcScript != null) {
				npcScript.quest = true;
			}
		}
	}
	
	private void CheckInput(){

		// if the score gui is showing, no button try to keep the dialogue going.
		if (rewardActive && scoreGui) {
			return;
		}

		// if the box is says we can talk or we have text left to talk through
		if (canTalk || dialogueBox || choiceBox) {
			// if a player is around and it is grounded.
			if (Singleton.thePlayer != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>() != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>().grounded) {
				// if we are in a dialogue box and button is pressed.  dialogue box should only active if a trigger is entered.
				if (dialogueBox && Singleton.controls != "touch") { // if not on a touch device
					if (Input.GetButtonDown("Interact") || Input.GetButtonDown ("JoyYes")) {
						
						if (!choiceBox && !PauseMenuGui.isPaused && interactTimer == 0) {
							AdvanceDialogue();
						}
						
					}
				}
				// if a right click, start conversations with questing npcs
				if (Singleton.controls == "mouse") {
					if (Input.GetMouseButtonDown(1)){ // if a right mouse button is pushed
						TalkToMe();
					}
				}
				
				// if the controls are set at, check gamepad inputs
				if (Singleton.controls == "gamepad") {
					if ((Input.GetButtonDown ("JoyYes")) && !dialogueBox && !PauseMenuGui.isPaused) {
						// start npc convo with gamepadbuttons
						TalkToMe();
						interactTimer = 10;
					}
					// if we are in a choice box, don't accept the quest, close the box.
					if (choiceBox) {
						if (Input.GetButtonDown ("JoyNo")) {
							choiceFade = true;
							print ("selected no");

						}
						// if we are in a choice box, accept the quest,
						if ((Input.GetButtonDown ("JoyYes")) && interactTimer == 0 && !questing) {						
							interactTimer = 10;
							theNotifyGUI.NotifyOnQuest (false, true);
							theNotifyGUI.TweenNotify (true);
							missionAccepted = true;
							MissionAccept();

						}
					}
				}

				// if the controls are keyboard
				if (Singleton.controls == "keyboard") {
					// if the button2 is held on a quest launching npc
					if (Input.GetButtonDown ("Interact") && !dialogueBox) {
						
						TalkToMe();
						interactTimer = 10;
					}
				}
			}
		}
	}

	private void SetDialogue(){
		if (groundQuestGiver) {
			if (gameObject.GetComponent<GroundQuest> () == null) {
				groundQuestGiver = false;
			} else {
				if (Singleton.language == "english") {
					dialogue = GetComponent<GroundQuest> ().questDialogue;
				}
				if (Singleton.language == "german") {
					dialogue = GetComponent<GroundQuest> ().questDialogue_ger;
				}
			}

		} else if (!scoreGui && !returnedFromMission) {
			if (Singleton.language == "english") {
				if (!alreadyGivenItem) {
					dialogue = baseDialogue;
				} else {
					dialogue = baseDialogue;
				}
			}
			if (Singleton.language == "german") {
				if (!alreadyGivenItem) {
					dialogue = baseDialogue_ger;
				} else {
					dialogue = baseDialogue_ger;
				}
			}
		}
	}

	void OnGUI(){
		// While timeScale is 0, nothing is drawn and interactTimer does not count down.
		if (Time.timeScale > 0) {
			if( GUI.skin != guiSkin ) {
				GUI.skin = guiSkin;
			}
			
			if (interactTimer > 0) {
				// This counts OnGUI calls, not frames. Unity calls OnGUI several times per frame,
				// for layout, repaint and each event, so a value of 10 runs out within a few
				// frames.
				interactTimer-- ;
			}


			// This is re-chosen on every call until the fade clears returnedFromMission. Only a
			// win enables the reward tally.
			if (returnedFromMission) {
				if (Singleton.missionFailed) {
					if (Singleton.language == "english") {
						dialogue = failDialogue;
					}
					if (Singleton.language == "german") {
						dialogue = failDialogue_ger;
					}
				} else {
					if (Singleton.language == "english") {
						dialogue = winDialogue;
					}
					if (Singleton.language == "german") {
						dialogue = winDialogue_ger;
					}
					rewardActive = true;
				}

			}

			if (scoreGuiFade) {
				scoreGuiAlpha -= Time.deltaTime;
				if (scoreGuiAlpha <= 0) {
					scoreGui = false;
					scoreGuiFade = false;
					scoreGuiAlpha = 0;
				}
			}

			// if the score gui is active
			if (scoreGui) {
				// if the alpha for the scoreGui & its individual components is not.. fade it in
				if (scoreGuiAlpha < 1 && !scoreGuiFade) {
					scoreGuiAlpha += Time.deltaTime;
				}
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, scoreGuiAlpha);

				int boxSize = 70;
				int stringLength = 100;
				livesNum = Singleton.lives;
				// Capped at 5 so the lives row never goes past the gold requirement, and never
				// past the rows drawn from lifeRect.
				if (livesNum > 5) {
					livesNum = 5;
				}
				livesPixelWidth = livesNum * boxSize;
				float barYPos = Screen.height * 0.3f;
				// width of the background for the score (baseline, lives, string length (for SCORE)
				float fullWidth = Singleton.defaultLives * boxSize + 50 + stringLength;

				// easing for bar light up
				if (scoreGuiSoftWidth < fullWidth) {
					// Once the width reaches fullWidth it swings around that value, and from then
					// on the indicator is allowed to run.
					scoreGuiSoftWidth += Time.deltaTime * 200;
				} else {
					scoreGuiSoftWidth -= Time.deltaTime * 200;
					runIndicator = true;

				}
				if (runIndicator && rewardActive) {
					if (indicatorX < livesPixelWidth + stringLength - 2) {
						// This moves 4 pixels per OnGUI call, so the sweep speed depends on how
						// many GUI events arrive, not on time.
						indicatorX += 4;
					} 
					else if (!scoreGuiFade)//if  the end has been reached and the ScoreGuiFade has ended
					{
						runRewards = true;
					}
				}

				if (runRewards) {
					flashTime -=  Time.deltaTime;
					if (flashTime <= 0) { // start fade after they flash for a second and a half
						// Runs once per tally, because runRewards is cleared in the same step. It
						// waits until flashTime has counted down to zero.
						AffectMainQuest();
						GiveRewards();
						scoreGuiFade = true;
						runRewards = false;
					}
					// Rounding Time.time * 30 flips parity about 30 times a second, so earned
					// tiers blink between cyan and white.
					int flashStep = (int)Mathf.Round(Time.time*30);
					if (flashStep%2 ==0) {
						rewardsColor = Color.cyan;
					}
					else
						rewardsColor = Color.white;
				}
				
				// draw the lives based on the amount of rabbits saved in the scene
				Rect titleRect = new Rect (0,barYPos-85, Screen.width,80);
				if (rewardActive) {
					GUI.Label (titleRect, missionName_input, "title");
				}

				Rect scoreStringRect = new Rect (Screen.width * .2f - 80, barYPos, 150, 60);
				if (rewardActive) {
					GUI.Label (scoreStringRect, scoreString);
				}
				Rect scoreBox = new Rect (Screen.width * .2f, barYPos, scoreGuiSoftWidth + 10 + stringLength , boxSize * 5);
				GUI.BeginGroup (scoreBox);

				// Sized by defaultLives but indexed by both livesNum and rewardRequirement, up to
				// 5. So defaultLives must be at least 5.
				Rect[] lifeRect = new Rect[Singleton.defaultLives];

				if (rewardActive) {
					
					Rect livesGreyRect = new Rect (stringLength, 0, scoreGuiSoftWidth, boxSize);
						GUI.Label (livesGreyRect, " ");
						for (int i = 0; i < livesNum; i++) {
							lifeRect [i] = new Rect (i * boxSize + stringLength + 20 , 0, boxSize, boxSize);
							GUI.Box (lifeRect [i], lifeIcon);
						};
					
					
				}

				Rect[] greyRect = new Rect[3];
				Rect[] badgeRect = new Rect[3];
				for (int i = 0; i < 3; i++) {
					// Tier rows start below the lives row: 80, 150 and 220 pixels for gold, silver
					// and bronze.
					float yPos = (boxSize+10) + boxSize * i;
					if (runRewards) {
						if (livesNum >= rewardRequirement [i]) {
							GUI.color = rewardsColor;
							gotThisReward [i] = true;
						}
					}
					// Tiers held from an earlier run are drawn green, and this overrides the flash
					// color.
					if(rewardRequirement[i] <= myPartner.highScore)
					{
						GUI.color = Color.green;
					}
					
					
					greyRect [i] = new Rect (stringLength, yPos, scoreGuiSoftWidth, boxSize);
					GUI.Label (greyRect [i], string.Empty);
					for (int a = 0; a < rewardRequirement[i]; a++) {
						lifeRect [a] = new Rect (a * boxSize + stringLength + 20 , yPos, boxSize, boxSize);
						GUI.Box (lifeRect [a], lifeIcon,"blank");
					};
					badgeRect[i] = new Rect(0, (boxSize + 10) + boxSize*i, stringLength, boxSize);
					if (Singleton.language == "english") {
						GUI.Label (badgeRect [i], rewardNames [i]);
					}
					if (Singleton.language == "german") {
						GUI.Label (badgeRect [i], rewardNames_ger [i]);
					}
				}
				
				// the white line
				GUI.color = new Color (1, 1, 1, 1);
				if (runIndicator && rewardActive) {
					Rect indicatorRect = new Rect (indicatorX, 0, 20, boxSize * 4.5f);

					GUI.Label (indicatorRect, string.Empty,"indicator");
				}
				GUI.EndGroup ();


			}

			if (acting){ // if acting is true, the objects rednerer is on the screen
				SetDialogue();
				if (dialogueBox) {
					DialogueBox ();
				}
				
				if (choiceBox) {
					ChoiceBox ();
				}
			}
			

			
			
			// dialogue fade used because when checking interact before fade, fast double clicks
			// skip dialogue because the dialoguePage var resets too fast
			if (dialogueFade) {
				if (dialogueAlpha > 0) {
					dialogueAlpha -= Time.deltaTime * 3;
				} else {//  if the reset returnFromMissionBool is on
					if (returnedFromMission == true) {
						returnedFromMission = false;// turn the reset thing off so it happens only when needed
					
						// A winning return ends in GiveRewards, which removes a one-shot NPC
						// itself. Here that happens only when no reward ran.
						if (oneShot && !rewardActive) {
							Instantiate (deathParticle, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+1, gameObject.transform.position.z-2), Quaternion.identity);

							Destroy (gameObject.GetComponent<NotifyGUI> ());
							theNotifyGUI.TweenNotify (true);
							removeOneShotNotify = true;
							Destroy (gameObject, 0.15f);
							
						}
					}
					// if the npc has an item_go and an item_from attached
					if (givesItem) {
						// if its is active, give the objects, make the itemGive bool different so it doesnt
						if (!alreadyGivenItem) {
							if (itemScript != null) {
								itemScript.GiveMyItems ();
							}
							Singleton.givenItems.Add (itemGiverName);
							alreadyGivenItem = true;
						}
				
					}
					// While the score screen is up, GiveRewards calls ResetQuests once the tally
					// ends. Calling it here as well would save and reset a second time.
					if(!scoreGui) ////// if you have just barely completed the mission, there will be no need to reset the mission again
					{
						ResetQuests ();
					}
					dialoguePage = 0;		
					dialogueBox = false;
					dialogueFade=false;
				}
				
				if (platCamScript) {
					platCamScript.target = Singleton.thePlayer.transform;
				}
				else
				{
					platCamScript = Camera.main.GetComponent<PlatCam>();
					platCamScript.target = Singleton.thePlayer.transform;
				}
			}
			if (choiceFade) {
				if (choiceAlpha > 0) {
					choiceAlpha -= Time.deltaTime * 3;
				} else {
					scoreGui = false;
					
					choiceFade = false;
					// Closing the choice box goes straight into the dialogue fade, which resets
					// the page and the quest locks.
					choiceBox = false;
					
					
					dialogueFade = true;
					// A started mission keeps pausing blocked.
					if (!questing) {
						Singleton.canPause = true;
					}
					
					if(!missionAccepted)
					{
						PauseMenuGui.animationOverride = true;
						PauseMenuGui.needsPauseButtonTween = true;
					}
				}
			}
			
		}
	}
	
	private void DialogueBox(){
		
		buttonOscilate = Mathf.Sin (Time.time * 5) * 12;
		if (platCamScript) {
			platCamScript.target = transform;			
		}
		else
		{
			platCamScript = Camera.main.GetComponent<PlatCam>();
			platCamScript.target = transform;
		}
		if (dialogueAlpha < 1 && !dialogueFade) {
			dialogueAlpha+=Time.deltaTime *3;
		}
		GUI.color = new Color(1f,1f,1f,dialogueAlpha);

		// if height is set as 20, and dialoguePX or dialogueHeightPX is 1600 pixels, box is 320pixels high. 320/1600 = 20/100
		dialogueHeightPX = dialogueHeight /100 * Screen.height;
		dialogueWidthPX = dialogueWidth /100 * Screen.width;
		
		
		float dialogueXpos = Screen.width/2 - dialogueWidthPX/2;
		dialogueWindow = new Rect (dialogueXpos,0,dialogueWidthPX,dialogueHeightPX);
		// The button sits a quarter box-height past the right edge and bobs by ±12 pixels.
		nextButton = new Rect (dialogueXpos+dialogueWidthPX-dialogueHeightPX/4,dialogueHeightPX/2+buttonOscilate, dialogueHeightPX/2, dialogueHeightPX/2);
		// 20 pixels per character plus 50, so "greg" gives a box 130 pixels wide.
		int nameBoxWidth = 20 * nameString.Length + 50;
		nameWindow = new Rect(dialogueXpos, dialogueHeightPX-30, nameBoxWidth, 80);

		GUI.Label (dialogueWindow, dialogue[dialoguePage],"dialogue");

		// if the entry in the dialogue is a keyword
		if (dialogue [dialoguePage] == "/quest") {
			choiceBox = true;
			// The label for this page was already drawn above. Stepping back one page keeps the
			// choice box over the line before "/quest", so that keyword needs at least one line in
			// front of it. The checks below then read the earlier page.
			dialoguePage--;
		}

		if (dialogue [dialoguePage] == "/continueInf") {
			choiceBox = true;
			dialoguePage--;
			// Rounds the farthest wave down to a multiple of 4, then starts one past it. A
			// farthest wave of 10 leaves 2, so play starts at 9. A farthest wave of 8 leaves 0, so
			// play also starts at 9.
			int howMuchOverZero = Singleton.farthestInfWave%4;
				Singleton.currentInfWave = Singleton.farthestInfWave - howMuchOverZero+1;

			print ("starting player at wave "+Singleton.currentInfWave+ " after removing remainder "+howMuchOverZero);
		}

		if (dialogue [dialoguePage] == "/startInf") {
			choiceBox = true;
			dialoguePage--;
			Singleton.currentInfWave = 1;
			print ("starting player at wave "+Singleton.currentInfWave);
		}

		if (dialogue [dialoguePage] == "/giveAch") {
			dialoguePage--;
			if (GetComponent<AchievementGiver>() != null) {
				GetComponent<AchievementGiver>().GiveAchievements();
			}			
			dialoguePage =0;
			dialogueFade = true;
			print ("dialogue finished");
		}

		if (dialogue [dialoguePage] == "/reward") {
			print ("turn score gui on");
			scoreGui = true;
			// The net effect sets the page to 0. The fade then closes the box.
			dialoguePage--;
			dialoguePage =0;
			dialogueFade = true;
			print ("dialogue finished");
		}


		// The !dialogueFade check stops this from firing again on each frame of the fade.
		if (dialogue [dialoguePage] == "/setGroundQuest" && !dialogueFade) {
			Singleton.groundQuests[whichMainQuest] = true;
			print ("set ground quest "+whichMainQuest+  " to "+ Singleton.groundQuests[whichMainQuest]);
			dialogueFade = true;
			print ("dialogue finished");
		}

		if (dialogue [dialoguePage] == "/switch") {
			if (gameObject.GetComponent<ThrowSwitch> () != null) {
				gameObject.GetComponent<ThrowSwitch>().TurnItOn();
				Destroy(GetComponent<ThrowSwitch>());
			}
			dialogueFade = true;
			print ("dialogue finished");
		}





		if (dialogue [dialoguePage] == "/openShop") {
			if (!Singleton.beta) {
				// The shop opens only on iPhone and Android builds outside beta. Everywhere else
				// this keyword just ends the dialogue.
				if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
	
					dialoguePage--;
					if (mainStore != null) {
						mainStore.ActivateStore (false, false, true);
						mainStoreIsActive = true;
					} else {
						print ("main store was null...searching again");
						mainStore = GameObject.Find ("guiObject").GetComponent<StoreGui> ();
						mainStore.ActivateStore (false, false, true);
						mainStoreIsActive = true;
					}


				}
			}
			dialogueFade = true;
			print ("dialogue finished");
		}


		
		
		if(!choiceBox){ // dont show the contintue button if you are in a choicebox
			if(GUI.Button(nextButton,string.Empty,"nextBtn")) {
				AdvanceDialogue();
			}
		}

		if (Singleton.controls != "touch") { // if on a non-touch device
			if (Input.GetButtonDown("Interact") || Input.GetButtonDown ("JoyYes")) {
				
				if (!choiceBox && interactTimer == 0) {
					AdvanceDialogue();
				}
				
			}
		}
		
		GUI.Label (nameWindow, nameString,"bold");

		GUI.color = new Color(1f,1f,1f,1f);
	}
	private void ChoiceBox(){
		Singleton.canPause = false;
		if (!infiniteMission) {
			// The choice box reuses the score screen to preview the reward tiers. With
			// rewardActive false, the title, lives row and indicator are hidden. choiceFade turns
			// scoreGui off again.
			scoreGui = true;
		}
		rewardActive = false;
		// alpha fade in
		if (choiceAlpha < 1 && !choiceFade) {
			choiceAlpha += Time.deltaTime*3;
		}
		
		float boxSize = Screen.height*0.14f;			
		Rect missionText = new Rect(0, dialogueHeightPX+Screen.height*0.4f, Screen.width, 80);
		GUI.Label (missionText, missionName_input, "title");
		Rect choiceGroupRect = new Rect(Screen.width /1.3f, dialogueHeightPX,boxSize*2, boxSize);
		

		GUI.BeginGroup(choiceGroupRect);
		choiceWindow = new Rect(0, 0, boxSize*2, boxSize);
		yesRect = new Rect(0, 0,boxSize, boxSize);
		noRect = new Rect(boxSize+5, 0,boxSize,boxSize);
		
		GUI.color = new Color(1f,1f,1f,choiceAlpha);
		GUI.Label(choiceWindow," ");
			
		if(GUI.Button(yesRect,string.Empty,"yesBtn") && !questing) {
			theNotifyGUI.NotifyOnQuest(false, true);
			theNotifyGUI.TweenNotify(true);
			missionAccepted = true;
			MissionAccept();
		}
		
		if(GUI.Button(noRect,string.Empty,"noBtn")) {
			choiceFade=true;
			print ("selected no");
		}
		if (Singleton.controls == "keyboard") {
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				choiceFade=true;
				print ("selected no");
				
			}
			if (Input.GetButtonDown("Interact") && interactTimer == 0 && !questing) {
				interactTimer = 10;
				theNotifyGUI.NotifyOnQuest(false, true);
				theNotifyGUI.TweenNotify(true);
				missionAccepted = true;
				MissionAccept();
			} 
		}
		
		GUI.color = new Color(1f,1f,1f,1f);
		GUI.EndGroup();
	}

	private void AdvanceDialogue(){ // advance the dialogue and turn it off when there is nothing left in the array
		print ("Dialogue page "+ dialoguePage);
		interactTimer = 10;
		// On the last page this closes any shop that "/openShop" opened, then fades out.
		if (dialoguePage < dialogue.Length-1) {
			dialoguePage++;
		} else {

			if (mainStoreIsActive){
				mainStore.ActivateStore (false, false, false);
				mainStoreIsActive = false;
			}
			dialogueFade = true;
			print ("dialogue finished");
			
		}
	}

	private void ShowRewards(){
	}
	
	private void ResetQuests(){
		print ("Saving checkpoint at NPC ");
		SaveLoad.Save(Singleton.thisSaveFile);
		characterMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
 		if (!questing) {
			characterMover.quest = false;
		}
		
		if (npcScript != null) {
			npcScript.quest = false;
		}


		if(!missionAccepted)
		{

			PauseMenuGui.needsPauseButtonTween = true;
		}

	}

	public void MissionAccept(){ // start the level
		Singleton.lastNPC = gameObject.name;
		Singleton.PrepNPC (missionScene);
		missionAccepted = true;
		// The infinite level does not count as questing, so canTalk and the accept checks still
		// work after it starts.
		if (missionScene != "infLevel") {
			questing = true;
			Singleton.needsQuestSet = true;
			print ("i set the needsQuestSet to: "+Singleton.needsQuestSet);
			
		} else
			questing = false;



		//prevent the player from accessing the pausemenu
		Singleton.midFlight = false;
		Singleton.canPause = false;

		Singleton.missionScene = missionScene;
		Singleton.lastExpLevel = Application.loadedLevelName;
		choiceFade=true;
		
		// This uses characterMover as assigned by TalkToMe, so the player must have started
		// talking first.
		characterMover.visible = false;
		
		Singleton.doodleReturn = Singleton.thePlayer.transform.position;
		
		Destroy (AudioManager.currentMusic);
		AudioManager.PlayLooped (missionSong, transform.position, 1f);
		GetComponent<QuestAnimaton> ().DoodleAnimation(Singleton.thePlayer.transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		// Keeps hiding the notification each frame until the delayed Destroy removes this object.
		if (removeOneShotNotify) {
			theNotifyGUI.TweenNotify (true);
		}
		CheckInput ();

		if (theNotifyGUI == null) {
			GameObject guiObj = GameObject.Find("guiObject");
			if (guiObj != null) {
				theNotifyGUI = guiObj.GetComponent<NotificationGui> ();
			}
			
		}		
		if (notifyScript.notify && !Singleton.nearBridge  && !questing) {
			canTalk = true;
		} else
			canTalk = false;
		// Needs a Renderer on this object or a child. Dialogue and choice boxes draw only while it
		// is on screen.
		if (transform.GetComponentInChildren<Renderer>().isVisible) { // if the object is visible on the screen, make the gui react.
			acting=true;
		}else
			acting=false;
	}
}
