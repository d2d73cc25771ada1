using UnityEngine;
using System.Collections.Generic;



//PauseMenuGui is the base script for all pausing/sub-menu activity
public class PauseMenuGui : bpuGUI
{

 	public StoreGui theStore;			//The store script (also on guiObject)
	public UISprite menuButtonSprite;	//The pause menu button
	public UIPanel menuButtonPanel;
	public Color menuSpriteColor;
	
	public UIButton[] gamepadButtons;
 
	public UISprite fullScreenFade;	//The panel that fades the entire screen while the pause menu is up
	public UISprite quitFade;			//Same as above, but for use in the quit panel
	public UISprite sketchFade;			//Same for the sketch details
	public UISprite sketchDetailSprite;	//The image for the sketch selected

	public TweenPosition quitConfirmTween;	//The quit game confirmation panel
	public TweenPosition sketchDetailTween;	//The sketchbook details panel
	public TweenPosition moreTokensTween;	//The purchase tokens panel
	public TweenPosition notEnoughTokensTween; //Same, in non-mobile
	public TweenPosition tokenTweenPos;		//Position of the token...token
	public TweenScale tokenTweenScale;		//Scale of the token...token
	public TweenAlpha tokenTweenAlpha;		//Fade of...the token...as it fliiiiies
	public TweenPosition tokenConfirmTween;	//Confirmation of Endless Mode

	public TweenPosition[] pauseMenuTween;	//All of the tween panels for the pause menu

	public UIPanel flightDragPanel;		//The drag panels for the campaign and sketch listings
	public UIPanel sketchDragPanel;		// ---""---
	
	public List<string> flightLevelScenes;		//The scene names for each campaign level
	public string[] flightLevelNames;			//The user-facing names for each campaign level
	public string[] flightSpriteNames;			//The textures for each campaign level button
	public string[] sketchNames;				//Each sketchitem prefab name
	public GameObject[] flightGridCells;	//Each listing in the campaign panel
	public GameObject[] infGridCells;		//Each listing in the endless mode panel (which is the campaign panel, reused)
	public GameObject[] sketchGridCells;	//Each listing in the sketch panel
	public Color enabledColor;				//The white color, kind of
	public Color disabledColor;				//The black color, also kind of
	public Color disabledFlightColor;		//The dark red color for the mouseover

	public UISlider soundSlider;		//The music volume slider
	public UISlider iosControlSlider;	//The control slider for touch devices
	public UISlider pcControlSlider;	//The gamepad vs mouse+keyboard slider
	public UISlider sensitivitySlider;	//The sensitivity slider for gamepad control
	public GameObject iosSliderObject;	//The slider itself
	public GameObject pcSliderObject;	// --""--
	public GameObject sensitivitySliderObject; // --""--

	public GameObject abortMissionButton;	//In-mission abort button
	public GameObject quitGameButton;		//On-menu abort button
	public GameObject homeGardenButton;		// If not in flight or customize, unlocks home garden
	public GameObject continueInfiniteButton; // If not in mission, unlocks infinite mode continue
	public GameObject storeButton;			//The storefront button
	public TweenPosition pauseButtonTween;	// The button to pause on in-flight
	public TweenPosition shopButtonTween;	// Button to buy stuff from mid-flight
	public UIButton pauseButton;			// Script attached to button to pause
	public UIButton shopButton;				// Button to buy stuff from mid-flight

	public UILabel highestWaveLabel;	//The game's current highest wave count, so the player knows what to expect
	public UILabel tokenLabel;			//How many tokens the player has
	public UILabel confirmWaveLabel;	//From what wave the player is starting at, for double-checks

	public AudioClip missionSong;		//Song to play when a mission starts

	public UILabel 	errorLabel;			//Messages for erroneous player activity
	public UISprite errorSprite;		// ---""---

	private bool errorOnScreen; 		//Is the thing on the screen?
	private float errorTextTimer; 		//Defusing countdown
    static public bool isPaused = false;		//Is the game currently in paused state?
	private bool sliderChange = true;	//Have sliders been changed?
	private int maxFlightScroll = -1800; //Unlike the sketch scroll, this is a set number. Flight levels panel still scrolls horizontally
	private int maxInfScroll = -360; //Unlike the sketch scroll, this is a set number. Infinite waves panel still scrolls horizontally
	private int maxSketchScroll = -7652;//Keeps the sketches from scrolling themselves to Narnia
	private int minScroll = 0;			//Set number in both instances, haven't scrolled at all yet
 
	private UILabel nameLabel;			//generic name label reused in various places
	private UISprite backgroundSprite;	//generic background sprite
	private UISprite infSprite;			//generic sprite
	private UIButton buttonScript;		//generic script
	private bool isTouch;				//are we on a touch device?
	public static bool needsPauseButtonTween; //quick toggle to animate the pause button
	public static bool animationOverride;
	public bool debugTesting;			//unlock more things early
	public UISprite[] extraGraphic;		//more clutter on the store

	private float sketchDelta;			//keeps track of the distance it should still move for gamepad controls
	private float campDelta;			//--ditto--
	private bool needsScroll;			//should it be moving?
	
	private TutorialGui theTutorialGui;
	
	void Start () {
		
		isPaused = false;
		//not percolating (not for a while)
		sketchFade.enabled = false;
		sketchFade.GetComponent<BoxCollider>().enabled = false;
		
		//debugtesting unlocks all gear--do not delete
		if(debugTesting)
		{
			GameObject.Find("Singleton").GetComponent<LoaderMenu>().AddAllEquips();
		}
		
		//Disables home garden button when on the "home garden" level, duh
		if(Application.loadedLevelName == "homeGarden")
		{
			UISprite[] buttonSprites = homeGardenButton.GetComponentsInChildren<UISprite>();
			foreach (UISprite s in buttonSprites)
			{
				s.color = disabledColor;
			}
			UIButton clickScript = homeGardenButton.GetComponent<UIButton>();
			clickScript.enabled = false;
			// Disabling the UIButton is not enough by itself; the message is also changed to one
			// that UIMessage ignores.
			clickScript.buttonMessage = "NotClick";
		}
		
		//same deal, but for in mission
		if(Singleton.farthestInfWave < 2 || Application.loadedLevelName == "infLevel" || Singleton.customize)
		{
			UISprite[] buttonSprites = continueInfiniteButton.GetComponentsInChildren<UISprite>();
			foreach (UISprite s in buttonSprites)
			{
				s.color = disabledColor;
			}
			highestWaveLabel.color = disabledColor;
			UIButton clickScript = continueInfiniteButton.GetComponent<UIButton>();
			clickScript.enabled = false;
			clickScript.buttonMessage = "NotClick";
		}
		
		//not percolating
		fullScreenFade.enabled = false;
		fullScreenFade.GetComponent<BoxCollider>().enabled = false;
		quitFade.enabled = false;
		quitFade.GetComponent<BoxCollider>().enabled = false;
		
		CheckCampaignUnlock();
	
		CheckPlatform();
		
		// Outside flight and the customizer only quit is offered; inside them only abort is.
		if(!Singleton.flight && !Singleton.customize)
		{
			abortMissionButton.SetActiveRecursively(false);
		}
		else 
		{
			quitGameButton.SetActiveRecursively(false);
		}
		
		errorOnScreen = false;
		errorLabel.text = string.Empty;
		errorSprite.enabled = false;
		
		theTutorialGui = GameObject.Find("guiObject").GetComponent<TutorialGui>();
		
	}
	
	//checks the platform to make some user-interface decisions
	private void CheckPlatform()
	{
		UISprite[] storeSprites = storeButton.GetComponentsInChildren<UISprite>();
		UISprite[] goldSprites = shopButtonTween.GetComponentsInChildren<UISprite>();
		//mobile
		if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) && !Singleton.beta)
		{
			//show mobile stuff
			storeButton.GetComponent<UIButton>().buttonMessage = "Click";
			storeButton.GetComponent<BoxCollider>().enabled = true;
			foreach(UISprite ss in storeSprites)
			{
				ss.enabled = true;
			}
			//unless midflight (those buttons are replaced with in-flight gold buttons
			//and need different sprites, so they are left off)
			if(Singleton.flight == false){
				shopButtonTween.GetComponent<UIButton>().buttonMessage = "Click";
				shopButtonTween.GetComponent<BoxCollider>().enabled = true;
				foreach(UISprite gs in goldSprites)
				{
					gs.enabled = true;
				}
			}
			else
			{
				shopButtonTween.GetComponent<UIButton>().buttonMessage = "NoClick";
				shopButtonTween.GetComponent<BoxCollider>().enabled = false;
				foreach(UISprite gs in goldSprites)
				{
					gs.enabled = false;
				}
			}
			//falsify for mobile builds
			foreach(UISprite es in extraGraphic)
			{
				es.enabled = false;
			}
			//falsify for mobile builds pt 2
			sensitivitySliderObject.SetActiveRecursively(false);
		}
		else {
			//falsify for non-mobile builds, like the "real" game
			storeButton.GetComponent<UIButton>().buttonMessage = "NoClick";
			storeButton.GetComponent<BoxCollider>().enabled = false;
			foreach(UISprite ss in storeSprites)
			{
				ss.enabled = false;
			}
			shopButtonTween.GetComponent<UIButton>().buttonMessage = "NoClick";
			shopButtonTween.GetComponent<BoxCollider>().enabled = false;
			foreach(UISprite gs in goldSprites)
			{
				gs.enabled = false;
			}
			//turns on this graphic if it's not a gamepad build
			if(Singleton.controls != "gamepad")
			{
				foreach(UISprite es in extraGraphic)
				{
					es.enabled = true;
				}
				sensitivitySliderObject.SetActiveRecursively(false);
			}
			//otherwise goes off
			else
			{	
				foreach(UISprite es in extraGraphic)
				{
					es.enabled = false;
				}
				sensitivitySliderObject.SetActiveRecursively(true);
			}
		}
		
		//turns off pc/touch sliders if the platform is correct
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			pcSliderObject.SetActiveRecursively(false);
			isTouch = true;
		}
		else if (Application.platform == RuntimePlatform.OSXEditor ||
				Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.WindowsWebPlayer ||
				Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			iosSliderObject.SetActiveRecursively(false);
			isTouch = false;
		}
	}
	
	void Update () {

		// Arrow scrolling runs outside the isPaused block, so a panel keeps sliding even after the
		// menu closes, until its delta reaches 0.
		if(needsScroll)
		{
			GamepadScrollPanels();
		}
		//fading out the error message
		if(errorTextTimer > 0 && errorOnScreen)
		{
			// The countdown is per frame, not per second: 3 units at 0.02 last 150 frames whatever
			// the frame rate, and it still runs with timeScale at 0.
			errorTextTimer -= 0.02f;
		}
		else if(errorTextTimer <= 0 && errorOnScreen)
		{
			errorOnScreen = false;
			errorLabel.text = string.Empty;
			errorSprite.enabled = false;
		}
		
		//hides the menu button panel for gamepads
		if(Singleton.controls == "gamepad" && menuButtonPanel.enabled) {
			menuButtonPanel.enabled = false;
		}
		else if(Singleton.controls != "gamepad" && menuButtonPanel.enabled == false) {
			menuButtonPanel.enabled = true;
		}
		
		
		// A gamepad scheme with no joystick attached falls back to mouse, shows the cursor and
		// flags the sliders for a reload so the control slider shows mouse.
		if(Singleton.controls == "gamepad" && Input.GetJoystickNames().Length == 0) {
			pcControlSlider.sliderValue = 0.5f; //mouse and keyboard according to the weird
			//goofy slider I set up
			Singleton.controls = "mouse";
			Screen.showCursor = true;
			print("Turning on cursor");
			sliderChange = true;
			errorSprite.enabled = true;
			// The error sprite is widened to 720 x 58 so this longer message fits behind the
			// label.
			errorSprite.transform.localScale = new Vector3(720,58,1);
			errorLabel.text = "Cannot detect gamepad. If you have one connected, please restart and try again.";
			errorTextTimer = 3;
			errorOnScreen = true;
			print("No gamepad present");
		}
		
		//main pause code loop
		if(isPaused)
		{
			//hard listings to keep scrolling from breaking and sending the list to Narnia
			if(flightDragPanel.transform.localPosition.x > minScroll)
			{
				flightDragPanel.transform.localPosition = new Vector3(minScroll, -231,-7);
				flightDragPanel.clipRange = new Vector4(0,58,900,130);
			}
			if(flightDragPanel.transform.localPosition.x < maxFlightScroll)
			{
				flightDragPanel.transform.localPosition = new Vector3(maxFlightScroll, -231,-7);
				flightDragPanel.clipRange = new Vector4(1800,58,900,130);
			}
			if(sketchDragPanel.transform.localPosition.x > minScroll)
			{
				sketchDragPanel.transform.localPosition = new Vector3(minScroll, -366, -7);
				sketchDragPanel.clipRange = new Vector4(0,58,900,100);
			}
			if(sketchDragPanel.transform.localPosition.x < maxSketchScroll)
			{
				sketchDragPanel.transform.localPosition = new Vector3(maxSketchScroll, -366, -7);
				// The sketch bound negates the limit for the same mirroring: -7652 gives a clip x
				// of 7652.
				sketchDragPanel.clipRange = new Vector4(maxSketchScroll * -1, 58, 900, 100);
				
			}
			
			//on menu open, load in the settings and figure out what they are
			if(sliderChange)
			{
				
				soundSlider.sliderValue = AudioListener.volume;
				float oldSensitivity = Singleton.sensitivity;
				sensitivitySlider.sliderValue = oldSensitivity / 10f;
				
				if(isTouch)
				{
					if(Singleton.controls == "touch")
					{
						iosControlSlider.sliderValue = 1f; //touch and keyboard
					}
					else if(Singleton.controls == "joystick")
					{
						iosControlSlider.sliderValue = 0f;	//joystick and keyboard
					}
				}
				else if(!isTouch)
				{
					if(Singleton.controls == "keyboard")
					{
						pcControlSlider.sliderValue = 1f;
						Screen.showCursor = true;
						print("Turning on cursor");
					}
					else if(Singleton.controls == "mouse")
					{
						pcControlSlider.sliderValue = 0.5f;	//mouse/keyboard
						Screen.showCursor = true;
						print("Turning on cursor");
					}
					else if(Singleton.controls == "gamepad" && Input.GetJoystickNames().Length > 0)
					{
						pcControlSlider.sliderValue = 0f;	//gamepad
						Screen.showCursor = false;
						print("Turning off cursor");
					}
				}
				//shows the gamepad buttons only for gamepad controls
				if(Singleton.controls != "gamepad")
				{
					foreach(UIButton gb in gamepadButtons)
					{
						UISprite[] buttonSprites = gb.GetComponentsInChildren<UISprite>();
						foreach(UISprite s in buttonSprites)
						{
							s.enabled = false;
						}
						gb.GetComponent<BoxCollider>().enabled = false;
						gb.enabled = false;
					}
				}
				else
				{	
					foreach(UIButton gb in gamepadButtons)
					{
						UISprite[] buttonSprites = gb.GetComponentsInChildren<UISprite>();
						foreach(UISprite s in buttonSprites)
						{
							s.enabled = true;
						}
						gb.GetComponent<BoxCollider>().enabled = true;
						gb.enabled = true;
					}
				}
				sliderChange = false;
			}
			
		}
		
		//check for setting needed to animate the pause button in-game, which is button enabled only when in mission
		//and not in the customize wardrobe
		if(theTutorialGui != null)
		{
	 		// Escape and JoyPause only toggle the menu while the pause button tween rests at y ==
	 		// 25, outside tutorials and the customizer; an exact float compare, so a button caught
	 		// mid-tween ignores the keys.
	 		if(pauseButtonTween.transform.localPosition.y == 25 && !theTutorialGui.inTutorial && !Singleton.customize)
			{
				//keyboard pausing
				if(Input.GetKeyDown(KeyCode.Escape)) 
				{
					// Opening also requires timeScale == 1, so a key press while something else
					// has frozen time does not stack a second pause; closing needs an open menu.
					if(isPaused == false && Time.timeScale == 1f)
					{
						ActivatePauseMenu(true);
					}
					else if(isPaused)
					{
						ActivatePauseMenu(false);
					}
				}
				
				//same, for gamepads
				if(Input.GetButtonDown("JoyPause") && Singleton.controls == "gamepad")
				{
					if(isPaused == false && Time.timeScale == 1f)
					{
						ActivatePauseMenu(true);
					}
					else if(isPaused)
					{
						ActivatePauseMenu(false);
					}
				}
			}
		}
		

		if(needsPauseButtonTween)
		{
			//for non-customizer and non-mid flight levels
			if(!Singleton.customize && !Singleton.flight)
			{
				//plays fading tween if it's true there is a quest present (only gets called from
				//player spawn/rest/quest conclusion)
				if((Singleton.thePlayer != null) && (Singleton.thePlayer.GetComponent<CharacterMover_Physics>() != null))
				{
					if((Singleton.thePlayer.GetComponent<CharacterMover_Physics>().quest) && !animationOverride)
					{
						pauseButtonTween.Play(true);
						pauseButton.buttonMessage = "NoClick";
						pauseButton.enabled = false;
						//also the shop button, except on desktop players
						if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.LinuxPlayer)
						{
							shopButtonTween.Play(true);
							shopButton.buttonMessage = "NoClick";
							shopButton.enabled = false;
						}
					}
					else
					{
						pauseButtonTween.Play(false);
						pauseButton.buttonMessage = "Click";
						pauseButton.enabled = true;
						//also the shop button, except on desktop players
						if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.LinuxPlayer)
						{
							shopButtonTween.Play(false);
							shopButton.buttonMessage = "Click";
							shopButton.enabled = true;
						}
					}
				}
			}
			else if(Singleton.customize)
			{
				//turns it off in customize mode, obviously
				pauseButtonTween.Play(true);
				pauseButton.buttonMessage = "NoClick";
				pauseButton.enabled = false;
			}
			// Both flags are one-shot and are cleared after a single pass, whichever branch ran.
			needsPauseButtonTween = false;
			animationOverride = false;
		}
		
	}
	
	//the master ui message for the pause menu
	public override void UIMessage(GameObject theObject, string eventName)
	{
		
		//keeps track of what the menu does
		if(eventName == "Click"){
			switch(theObject.name)
			{
				case "CloseSparkButton":
					ActivateSketchDetail(false);
					break;
				case "MenuButton":
					if(!isPaused)
					{
						ActivatePauseMenu(true);
					}
					else
					{
						ActivatePauseMenu(false);
					}
					break;
				case "GetSparksButton":
					theStore.ActivateStore(false, false, true);
					break;
				//and back to the main menu
				case "MainMenuButton":
					
					// Saving happens before flags are changed, so the file holds the state the
					// player paused in.
					PauseSave();
				
					Singleton.lastNPC = null;
					isPaused = false;
					Time.timeScale = 1f;
					Singleton.flight = false;
					Singleton.customize = false;
					// Leaving through the main menu always counts as a failed mission, even when
					// no mission is running.
					Singleton.missionFailed = true; //yep
	
					Singleton.lastNPC = null;
					//mobile versions go to the touch menu
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
					{
						Singleton.LoadLevel("menu_touch");
					}
					else
					{
						Singleton.LoadLevel("menu");
					}
					break;
				//go to home garden
				case "HomeGardenButton":
					//stops in-motion movement
					if(!Singleton.flight)
					{
						// Outside flight the player rigidbody is stopped so the momentum is gone
						// when the next scene starts.
						Singleton.thePlayer.rigidbody.velocity = Vector3.zero;
						((CharacterMover_Physics)Singleton.thePlayer.GetComponent(typeof(CharacterMover_Physics))).speed = 0.0f;
					}
					//if abandoned from a quest in the home garden
					if(Singleton.lastExpLevel == "homeGarden")
					{
						Singleton.needsQuestSet = true;
					}
					//otherwise
					else
					{
						Singleton.lastNPC = null;
					}
					//go to garden
					PauseSave();
					isPaused = false; //surprise, surprise
					Time.timeScale = 1f;
					
					//resets flags so that you're not in the middle of a flight level
					//or the customize wardrobe
					Singleton.flight = false;
					Singleton.customize = false;
					
					//ends infinite mode
					if(flightLevelScenes.Contains(Application.loadedLevelName) || Application.loadedLevelName == "customizer" || Application.loadedLevelName == "infLevel")
					{
						Singleton.missionFailed = true;
					}
					// Endless stats are finalised again here, after PauseSave already did so,
					// before the scoreboard flag is set.
					if(Application.loadedLevelName == "infLevel")
					{
						EndlessWaveDirector.UpdateInfiniteStats();
						
						Singleton.showInfScoreboard = true;
					}
				
					//goes to the homegarden
					Singleton.LoadNextLevelFromMenu("homeGarden");
					break;
				case "ExitButton": //the exit game button in the main menu
					quitFade.enabled = true;
					quitFade.GetComponent<BoxCollider>().enabled = true;
					quitConfirmTween.Play(true);
					//this invokes the quit panel; it stays separate from the rest (you don't want to quit by accident)
					break;

				case "CancelExitButton": //the cancel button that falsifies the exit game invocation
					quitFade.enabled = false;
					quitFade.GetComponent<BoxCollider>().enabled = false;
					quitConfirmTween.Play(false);
					//turns off the exit box so that it can't haunt you later
					break;
				//confirms quitting the game
				case "ExitGameButton":
					//quitting...
					PauseSave();
					Application.Quit();
					break;
				//leaderboard button in main menu
				case "LeaderboardButton":
					break;
				//enter endless mode button
				case "TryInfiniteButton":
					ActivateTokenConfirmPanel(true);
					break;
				//cross out of endless mode 'are you sure?'
				case "CancelInfiniteButton":
					ActivateTokenConfirmPanel(false);
					break;
				//activate!
				case "ContinueInfiniteButton":
					ActivateTokenConfirmPanel(false);
					TokenStart();
					break;
				//exit mission without dying
				case "AbortMissionButton":
					PauseSave();
					isPaused = false;
					Time.timeScale = 1f;
					Singleton.flight = false;
					Singleton.customize = false;
					// Aborting always queues the quest to be set again, unlike the home garden
					// path, which checks lastExpLevel.
					Singleton.needsQuestSet = true; //hmm
					//ends endless mode
					if(flightLevelScenes.Contains(Application.loadedLevelName) || Application.loadedLevelName == "customizer" || Application.loadedLevelName == "infLevel")
					{
						Singleton.missionFailed = true;
					}
					if(Application.loadedLevelName == "infLevel")
					{
						EndlessWaveDirector.UpdateInfiniteStats();
						Singleton.showInfScoreboard = true;
					}
					GameObject.Find("Singleton").GetComponent<Singleton>().AbortMission();
					break;
				case "BuyTokensButton":
					theStore.ActivateStore(false, false, true);
					ActivateMoreTokensPanel(false);
					break;
				case "CancelTokensButton":
					ActivateMoreTokensPanel(false);
					break;
				
				// Campaign arrows move one step of 360, played out by GamepadScrollPanels as 20
				// frames of 18.
				case "CampaignLeftButton":
					campDelta = 360;
					needsScroll = true;
					break;	
				case "CampaignRightButton":
					campDelta = -360;
					needsScroll = true;
					break;
				// Sketch arrows move one step of 450, played out as 20 frames of 22.5.
				case "SketchLeftButton":
					sketchDelta = 450;
					needsScroll = true;
					break;
				case "SketchRightButton":
					sketchDelta = -450;
					needsScroll = true;
					break;
				default:
					print("Unhandled button or tab press. Something is wrong");
					break;
			}
		}
		//we're going for a new level when the campaign or endless buttons are clicked
		else if(eventName == "LevelLoadClick")
		{
			StartMissionMusic();
			Singleton.midFlight = false;
			GameObject NPCMan = GameObject.Find("NPCManager");
			if(NPCMan != null)
			{
				NPCManager NPCDirector = NPCMan.GetComponent<NPCManager>();
				NPCDirector.actualNPC = false;
			}
			Singleton.PrepNPC(theObject.name);
			// The player's position is kept in doodleReturn, presumably the spot the player
			// returns to after the mission.
			Singleton.doodleReturn = Singleton.thePlayer.transform.position;
			Singleton.lastExpLevel = Application.loadedLevelName;
			Time.timeScale = 1f;
			isPaused = false;
			Application.LoadLevel("customizer");
			//and yes, if you're using the strings, they are clearly different things.
			Singleton.missionScene = theObject.name;
			Singleton.flight = false;
			Singleton.customize = true;
			GameObject.Find("Singleton").GetComponent<Singleton>().PrepareLevel();
		}
		//in sketch detail
		else if(eventName == "SketchClick")
		{
			print("++++++++++++++++++++++++++++++++++++++++SKETCH CLICK MOFO+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
			//uses a picture
			sketchDetailSprite.spriteName = theObject.name + "_icon";
			
			//swings open the box with the detail inside
			ActivateSketchDetail(true);
		}
		//when a slider is changed, all hell breaks loose...
		else if(eventName == "SliderChange")
		{
			// sliderChange is true while Update is writing stored settings into the sliders; those
			// writes fire SliderChange too, and this guard keeps them from being saved back as
			// user input.
			if(!sliderChange) {
				if(theObject == soundSlider.gameObject)
				{
					AudioListener.volume = soundSlider.sliderValue;
					Singleton.soundVolume = soundSlider.sliderValue;
				}
				else if(theObject == iosControlSlider.gameObject && isTouch)
				{
					if(iosControlSlider.sliderValue > 0.5f)
					{
						Singleton.controls = "touch";
						SparksGUI.needsJoystickTween = true;
					}
					else
					{
						Singleton.controls = "joystick";
						SparksGUI.needsJoystickTween = true;
					}
				}
				else if(theObject == pcControlSlider.gameObject && !isTouch)
				{
					// Control bands: above 0.8 is keyboard, above 0.4 is mouse, below 0.4 is
					// gamepad; exactly 0.4 matches none and keeps the current scheme. Update
					// writes 1, 0.5 and 0 for these.
					if(pcControlSlider.sliderValue > 0.8f)
					{
						Singleton.controls = "keyboard";
					}
					else if(pcControlSlider.sliderValue > 0.4f)
					{
						Singleton.controls = "mouse";
					}
					else if(pcControlSlider.sliderValue < 0.4f)
					{
						Singleton.controls = "gamepad";
					}
					// The store graphics and sensitivity slider depend on the scheme, so the
					// platform layout is rebuilt right after it changes.
					CheckPlatform();
					
				}
				else if(theObject == sensitivitySlider.gameObject && !isTouch)
				{
					// Sensitivity is stored as a whole number from 0 to 10; a slider at 0.57
					// truncates to 5, and Update maps 5 back to 0.5.
					Singleton.sensitivity = (int)(sensitivitySlider.sliderValue * 10);
					print("Sensitity is now: " + Singleton.sensitivity);
				}
				else
				{
					print("Unhandled slider change. Something is wrong");
				}
				// Setting the flag again makes the next paused Update re-read every setting, so
				// the sliders snap to the stored values (e.g. a control slider at 0.7 snaps to 0.5
				// for mouse).
				sliderChange = true;
				PauseSave();
			}
		}
	}
	
	
	/// <summary>
	/// Each frame moves a panel one increment and shifts its clip range the opposite way to keep
	/// the two mirrored. The step sizes divide the deltas exactly, so each delta lands on 0; a
	/// delta that is not a multiple of its step would never reach 0, and needsScroll would never
	/// clear.
	/// </summary>
	private void GamepadScrollPanels()
	{
						
		// Campaign uses else-if; the sketch checks below are two separate ifs, harmless because a
		// sketch delta can only change sign by reaching 0.
		if(campDelta > 0)
		{
			flightDragPanel.transform.localPosition = new Vector3(flightDragPanel.transform.localPosition.x + 18, -231,-7);
			flightDragPanel.clipRange = new Vector4(flightDragPanel.clipRange.x - 18,58,900,130);
			campDelta -= 18;
		}
		else if(campDelta < 0)
		{
			flightDragPanel.transform.localPosition = new Vector3(flightDragPanel.transform.localPosition.x - 18, -231,-7);
			flightDragPanel.clipRange = new Vector4(flightDragPanel.clipRange.x + 18,58,900,130);
			campDelta += 18;
		}
		
		if(sketchDelta > 0)
		{
			sketchDragPanel.transform.localPosition = new Vector3(sketchDragPanel.transform.localPosition.x + 22.5f, -366,-7);
			sketchDragPanel.clipRange = new Vector4(sketchDragPanel.clipRange.x - 22.5f,58,900,100);
			sketchDelta -= 22.5f;
		}
		if(sketchDelta < 0)
		{
			sketchDragPanel.transform.localPosition = new Vector3(sketchDragPanel.transform.localPosition.x - 22.5f, -366,-7);
			sketchDragPanel.clipRange = new Vector4(sketchDragPanel.clipRange.x + 22.5f,58,900,100);
			sketchDelta += 22.5f;
		}
		if(sketchDelta == 0 && campDelta == 0) 
		{
			needsScroll = false;
		}
	}
	
	
	
	private void ActivateSketchDetail(bool direction)
	{
		//turns fade back on or off in correct
		sketchFade.enabled = direction;
		sketchFade.GetComponent<BoxCollider>().enabled = direction;
		//turns on tween because its in a two-tween script (normally)
		sketchDetailTween.enabled = true;
		//plays the open/close animation
		sketchDetailTween.Play(direction);
	}
	
	//restarts the main song
	private void StartMissionMusic()
	{
		//turns off ambient song
		Object.Destroy(AudioManager.currentMusic);
		//and renables the mission song, duh
		AudioManager.PlayLooped(missionSong, transform.position, 1);
	}
	
	//spends a token and animates it; the level starts when the animation finishes
	private void TokenStart()
	{
		//token check
		if(Singleton.tokens > 0)
		{
			sketchFade.GetComponent<BoxCollider>().enabled = true;
			tokenTweenPos.enabled = true;
			tokenTweenPos.Play(true);
			tokenTweenScale.enabled = true;
			tokenTweenScale.Play(true);
			tokenTweenAlpha.eventReceiver = gameObject;
			tokenTweenAlpha.callWhenFinished = "StartInfLevel";
			tokenTweenAlpha.enabled = true;
			tokenTweenAlpha.Play(true);
			
			Singleton.tokens --;
			tokenLabel.text = Singleton.tokens.ToString();
		}
		else
		{
			//oops, out of tokens; bring up the popup
			ActivateMoreTokensPanel(true);
		}
	}
	
	//turns on the token panel
	private void ActivateMoreTokensPanel(bool direction)
	{
		//separates mobile (with a store) from the other platforms, which get
		//a panel that only tells you that you're out of tokens
		if(!Singleton.beta && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android))
        {
            moreTokensTween.enabled = true;
            moreTokensTween.Play(direction);
        }
        else
        {
		    notEnoughTokensTween.enabled = true;
		    notEnoughTokensTween.Play(direction);
        }
		sketchFade.enabled = direction;
		sketchFade.GetComponent<BoxCollider>().enabled = direction;

	}
	
	//Endless confirmation panel
	private void ActivateTokenConfirmPanel(bool direction)
	{
		tokenConfirmTween.enabled = true;
		tokenConfirmTween.Play(direction);
		sketchFade.enabled = direction;
		sketchFade.GetComponent<BoxCollider>().enabled = direction;
		// The label uses farthestInfWave directly, which StartInfLevel also copies into
		// currentInfWave.
		confirmWaveLabel.text = ("Continue at Wave " + Singleton.farthestInfWave.ToString() + " ?");
	}
	
	
	//called when the token animation finishes; the logic
	//is the same as for the flight panels
	private void StartInfLevel()
	{
		StartMissionMusic();
		
		Singleton.midFlight = false;
		// Endless play resumes at the farthest wave reached instead of starting over.
		Singleton.currentInfWave = Singleton.farthestInfWave;
		Time.timeScale = 1f;
		isPaused = false;
		Singleton.lastExpLevel = Application.loadedLevelName;
		// Both mission starts go through the customizer; missionScene and the flags are set after
		// LoadLevel is called, which works because Unity only swaps scenes at the end of the
		// frame.
		Application.LoadLevel("customizer");
		Singleton.missionScene = "infLevel";
		Singleton.flight = false;
		Singleton.customize = true;
		
		GameObject.Find("Singleton").GetComponent<Singleton>().PrepareLevel();
	}
	
	//Rebuilds the level buttons so that if you unlock something in-game (through
	//perfecting some mission levels) it becomes available in the pause menu too
	public void SetUpSlideMenus()
	{
		//Sets up names, medals, and art assets
		int i = 0;
		// flightGridCells is indexed in step with flightLevelScenes, flightLevelNames and
		// flightSpriteNames, so those lists need at least as many entries as there are cells, or
		// the lookup throws.
		foreach(GameObject panel in flightGridCells)
		{
			backgroundSprite = panel.transform.FindChild("Background").GetComponent<UISprite>();
			buttonScript = panel.GetComponent<UIButton>();
			
			UISprite bronze = panel.transform.FindChild("Medal_1").GetComponent<UISprite>();
			UISprite silver = panel.transform.FindChild("Medal_2").GetComponent<UISprite>();
			UISprite gold = panel.transform.FindChild("Medal_3").GetComponent<UISprite>();
			
			bronze.spriteName = "medal_empty";
			silver.spriteName = "medal_empty";
			gold.spriteName = "medal_empty";
			
			// Renaming the cell to its scene name matters: LevelLoadClick reads theObject.name as
			// the mission scene.
			panel.name = flightLevelScenes[i];
			
			UILabel nameLabel = panel.transform.Find("NameLabel").GetComponent<UILabel>();
			UILabel descriptionLabel = panel.transform.Find("DescriptionLabel").GetComponent<UILabel>();
			
			nameLabel.text = flightLevelNames[i];
			
			descriptionLabel.text = string.Empty;
			
			backgroundSprite.color = Color.white;
			backgroundSprite.spriteName = flightSpriteNames[i];
			buttonScript.enabled = true;
			buttonScript.buttonMessage = "LevelLoadClick";
	
			//turns off the buttons for unfinished levels
			bool found = false;
			// Medal thresholds: a high score above 0 unlocks the cell with bronze, above 2 adds
			// silver, and exactly 5 adds gold.
			foreach(MissionClass ms in Singleton.allMissions)
			{
				if(ms.mScene == flightLevelScenes[i])
				{
					if(Singleton.unlockAllMissions)
					{
						found = true;
					}
					if(ms.highScore > 0)
					{
						found = true;
						bronze.spriteName = "medal_bronze";
					}
					if(ms.highScore > 2)
					{
						silver.spriteName = "medal_silver";
					}
					if(ms.highScore == 5)
					{
						gold.spriteName = "medal_gold";
					}
				}
			}
			// Cells stay playable if debugTesting or unlockAllMissions is set, even with no medal;
			// before the campaign is unlocked, locked cells also hide their names.
			if(!(debugTesting) && !(found) && !(Singleton.unlockAllMissions))
			{
				backgroundSprite.color = disabledFlightColor;
				buttonScript.enabled = false;
				if(Singleton.campaignUnlocked)
				{
					descriptionLabel.text = "Complete This Level in Campaign to Unlock";
				}
				else
				{
					descriptionLabel.text = string.Empty;
					nameLabel.text = string.Empty;
				}
				
				buttonScript.buttonMessage = "NotClick";
			}
			
			//turns the buttons off while in a mission, endless mode or the customizer (doesn't use buttonMessage, but "LevelLoadClick" relies on the name, so it's important)
			if(flightLevelScenes.Contains(Application.loadedLevelName) || Application.loadedLevelName == "infLevel" || Application.loadedLevelName == "customizer")
			{
				backgroundSprite.color = Color.black;
				buttonScript.enabled = false;
				buttonScript.tweenTarget[0].GetComponent<UISprite>().color = Color.black;
				bronze.color = Color.black;
				silver.color = Color.black;
				gold.color = Color.black;
				descriptionLabel.text = string.Empty;
				nameLabel.text = string.Empty;
				buttonScript.buttonMessage = "NotClick";
			}
			
 
			i += 1;	
		}
		
		
		//Sketchbook cells
		i = 0;
		// sketchGridCells is indexed in step with sketchNames, which needs at least as many
		// entries.
		foreach(GameObject sketch in sketchGridCells)
		{
			backgroundSprite = sketch.GetComponentInChildren<UISprite>();
			buttonScript = sketch.GetComponent<UIButton>();
			sketch.name = sketchNames[i];
			nameLabel = sketch.GetComponentInChildren<UILabel>();
			
			backgroundSprite.spriteName = sketchNames[i] + "_icon";
			backgroundSprite.color = enabledColor;
			buttonScript.buttonMessage = "SketchClick";
			buttonScript.enabled = true;
			
			//locks sketch cells if you haven't unlocked them
			bool found = false;
			foreach(string s in Singleton.trophyList)
			{
				// A trophy counts whether it was stored with or without the "(Clone)" suffix Unity
				// adds to instantiated objects.
				if(s == sketchNames[i] + "(Clone)" || s == sketchNames[i])
				{
					found = true;
				}
			}
			
			if(!(found))
			{
				backgroundSprite.color = Color.black;
				buttonScript.buttonMessage = "NoClick";
				buttonScript.enabled = false;
			}
			i += 1;		
		}
		
		
		//Always goes into endless mode on the farthest wave you've reached
		if(Singleton.farthestInfWave > 2)
		{
			highestWaveLabel.text = Singleton.farthestInfWave.ToString();
		}
		else
		{
			highestWaveLabel.text = "2";
		}
		tokenLabel.text = Singleton.tokens.ToString();
		
	}
	
	//for the pause menu; not isPaused, necessarily, so you can allow other scripts to turn this on
	//and off whenever you want, without too much strain
	public void ActivatePauseMenu(bool direction)
	{
		//resets while its up so that you always enter in its root position, thus ensuring
		//that it works
		if(direction) //open it
		{
			//turns on menu-closing sprites
			menuButtonSprite.spriteName = "upgrade";
			menuButtonSprite.transform.localScale = new Vector3(28f,30f,1f);
			menuButtonSprite.color = menuSpriteColor;
			//resets slide buttons/positions
			SetUpSlideMenus();
			//uses this script to check if you can cross into the campaign
			CheckCampaignUnlock();
			//duh
			Time.timeScale = 0f;
		}
		else //shut it
		{
			//menu open sprites
			menuButtonSprite.spriteName = "pause";
			menuButtonSprite.transform.localScale = new Vector3(22f,25f,1f);
			menuButtonSprite.color = Color.white;
			
			//snaps back for drag
			flightDragPanel.transform.position = new Vector3(0,470,-7);
			flightDragPanel.clipRange = new Vector4(0,58,900,130);
			sketchDragPanel.transform.position = new Vector3(0,344,-7);
			sketchDragPanel.clipRange = new Vector4(0,58,900,100);
			//resumes the game
			Time.timeScale = 1f;
		}
		//turns on animations for pause menu panels
		foreach(TweenPosition tp in pauseMenuTween)
		{
			tp.enabled = true;
			tp.Play(direction);
			//returns that graphic back to transparency as it recedes
			fullScreenFade.enabled = direction;
			fullScreenFade.GetComponent<BoxCollider>().enabled = direction;
		}
		// isPaused is set after the tweens start; Update only clamps scroll and reloads sliders
		// while it is true.
		isPaused = direction;
	}
	
	//lets other scripts refresh the campaign unlock state of the pause menu
	public static void CampaignUnlocked()
	{
		GameObject g = GameObject.Find("guiObject");
		if(g != null)
		{
			g.GetComponent<PauseMenuGui>().CheckCampaignUnlock();
		}
	}
	
	public void CheckCampaignUnlock()
	{

	}
	//whenever the game is saved by pausing, pre-pausing, deactivating a menu, autosaving,
	//or pressing continue in the main game, this plugs into the save game method
	public void PauseSave()
	{
		//special check for infinite mode
		if(Application.loadedLevelName == "infLevel")
		{
			EndlessWaveDirector.UpdateInfiniteStats();
		}
		//calls for save game
		SaveLoad.Save(Singleton.thisSaveFile);	
	}
}
