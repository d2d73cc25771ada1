/*
 * Drives the main-menu save-slot screen. On Start it reads three save slots into parallel per-slot
 * arrays and maps each slot's last scene to a display name. Button clicks arrive through
 * UIMessage, or through the public NewGame, NewGameConfirm and BackButtonActions entry points.
 * These set currentState to "NewGame", "Continue", "Credits" or "MainMenu" and call ActivateMenu,
 * which switches the slot buttons to load or new-game mode, refreshes the slot labels and tweens
 * the panel. Starting a new game on a filled slot first raises a confirm popup and remembers the
 * slot in currentConfirm; confirming then calls LoadGame with that slot.
 */
using UnityEngine;

public class MainMenuGui : bpuGUI {
	public UISprite fullScreenFade;
	public UISprite confirmFade;
	public TweenPosition clearSaveTween;
	public TweenPosition menuTween;
	public TweenPosition confirmTween;
	public TweenPosition inkwellTween;
	public UIPanel backButtonPanel;
	public UIPanel quitButtonPanel;
	public UIPanel clearButtonPanel;
	public UIPanel menuPanel;
	public UIPanel confirmPanel;
	public UILabel Game1CampaignLabel;
	public UILabel Game1WaveLabel;
	public UILabel Game1SketchesLabel;
	public UILabel Game1WingsLabel;
	public UILabel Game1NosesLabel;
	public UILabel Game1WeaponsLabel;
	public UILabel Game1EmptyLabel;
	public GameObject Game1LoadButton;
	public GameObject Game1StartButton;
	public UILabel Game2CampaignLabel;
	public UILabel Game2WaveLabel;
	public UILabel Game2SketchesLabel;
	public UILabel Game2WingsLabel;
	public UILabel Game2NosesLabel;
	public UILabel Game2WeaponsLabel;
	public UILabel Game2EmptyLabel;
	public GameObject Game2LoadButton;
	public GameObject Game2StartButton;
	public UILabel Game3CampaignLabel;
	public UILabel Game3WaveLabel;
	public UILabel Game3SketchesLabel;
	public UILabel Game3WingsLabel;
	public UILabel Game3NosesLabel;
	public UILabel Game3WeaponsLabel;
	public UILabel Game3EmptyLabel;
	public GameObject Game3LoadButton;
	public GameObject Game3StartButton;
	public UILabel sparksLabel;
	public GameObject creditsScroller;
	public GameObject creditsAnimation;
	public GameObject menuObject;
	/// <summary>
	/// sceneNames and niceLevelNames are parallel: GetNiceLevelNames pairs index j of one with
	/// index j of the other, so they need the same order and niceLevelNames must be at least as
	/// long.
	/// </summary>
	public string[] sceneNames;
	public string[] niceLevelNames;
	
	//regular variables
	private string currentState = string.Empty;
	/// <summary>
	/// Cached by Update, and only in the "menu_touch" scene; the MainMenuBackButton case uses it in
	/// that scene.
	/// </summary>
	private MainMenu_touch theTouchMenu;
	/// <summary>
	/// Display name per slot, filled by GetNiceLevelNames from lastLevel.
	/// </summary>
	private string[] foundNiceNames;
	private UIButton Game1LoadButtonScript;
	private UIButton Game2LoadButtonScript;
	private UIButton Game3LoadButtonScript;
	private UIButton Game1StartButtonScript;
	private UIButton Game2StartButtonScript;
	private UIButton Game3StartButtonScript;
	private BoxCollider Game1LoadButtonCollider;
	private BoxCollider Game2LoadButtonCollider;
	private BoxCollider Game1StartButtonCollider;
	private BoxCollider Game2StartButtonCollider;
	
	//Save File
	private int fileCount;
	/// <summary>
	/// Slot index (0–2) waiting for overwrite confirmation; read by the ConfirmButton case and
	/// NewGameConfirm.
	/// </summary>
	private int currentConfirm;
	/// <summary>
	/// Per-slot arrays, sized 3 in Start and written through out parameters of
	/// SaveLoad.LoadSaveData; entries for empty slots keep their defaults (0 or null).
	/// </summary>
	private int[] weaponCount;
	private int[] wingCount;
	private int[] noseCount;
	private int[] trophyCount;
	private int[] sparks;
	private int[] farthestWave;
	private string[] lastLevel;
	private string[] saveFileNames;
	private bool[] saveFilled;
	/// <summary>
	/// Mirrors whether the confirm popup is open; set only by ActivateConfirmPopup.
	/// </summary>
	public bool confirmUp = false;
	
	// Use this for initialization
	void Start () {
		// The back button starts hidden; the same call also switches off the clear-save button,
		// which ActivateBackButton turns off in every call.
		ActivateBackButton(false);
	
	
		// With gamepad controls the quit button is hidden and made unclickable by disabling its
		// panel, collider and button script together.
		if (Singleton.controls == "gamepad") {
			quitButtonPanel.enabled = false;
			quitButtonPanel.GetComponentInChildren<BoxCollider>().enabled = false;
			quitButtonPanel.GetComponentInChildren<UIButton>().enabled = false;
		}
		
		// Runs before SaveFileRead below queries SecuredPlayerPrefs, so it must stay ahead of that
		// call.
		SecuredPlayerPrefs.SetSecretKey("SECRET_KEY_PLACEHOLDER");
		
		// Index 0–2 of this array is the slot number used throughout the class; LoadGame copies
		// the chosen name into Singleton.thisSaveFile.
		saveFileNames = new string[] {
			"save0.bps",
			"save1.bps",
			"save2.bps" };
		
		// Every per-slot array must exist before SaveFileRead writes into it through out
		// parameters.
		weaponCount  = new int[3];
		wingCount    = new int[3];
		noseCount    = new int[3];
		trophyCount  = new int[3];
		sparks       = new int[3];
		farthestWave = new int[3];
		lastLevel    = new string[3];
		saveFilled   = new bool[3];
		foundNiceNames = new string[3];
		
		//turn off fades
		fullScreenFade.enabled = false;
		// The fade and its collider start off; ActivateMenu switches both together with the menu.
		fullScreenFade.GetComponent<BoxCollider>().enabled = false;

		//turn off confirm fade
		confirmFade.enabled = false;
		confirmFade.GetComponent<BoxCollider>().enabled = false;

		// Components are cached once here, then switched on every menu open by ContinueMode and
		// NewGameMode.
		Game1LoadButtonScript  = Game1LoadButton.GetComponent<UIButton>();
		Game2LoadButtonScript  = Game2LoadButton.GetComponent<UIButton>();
		Game3LoadButtonScript  = Game3LoadButton.GetComponent<UIButton>();
		Game1StartButtonScript = Game1StartButton.GetComponent<UIButton>();
		Game2StartButtonScript = Game2StartButton.GetComponent<UIButton>();
		Game3StartButtonScript = Game3StartButton.GetComponent<UIButton>();
		Game1LoadButtonCollider = Game1LoadButton.GetComponent<BoxCollider>();
		Game2LoadButtonCollider = Game2LoadButton.GetComponent<BoxCollider>();
		Game1StartButtonCollider = Game1StartButton.GetComponent<BoxCollider>();
		Game2StartButtonCollider = Game2StartButton.GetComponent<BoxCollider>();
		

		// Needs saveFileNames and the arrays created above.
		SaveFileRead();
		
		// AudioListener.volume is global, so this sets the volume for all audio in the scene.
		AudioListener.volume = Singleton.soundVolume;
	}
	
	// Update is called once per frame
	void Update () {
		// Only in the "menu_touch" scene, this looks up MainMenu_touch on menuObject each frame
		// until it is found, then keeps the cached reference.
		if (menuObject != null) {
			if (Application.loadedLevelName == "menu_touch") {
				if (theTouchMenu == null) {
					MainMenu_touch theMenu = menuObject.GetComponent<MainMenu_touch>();
					if (theMenu != null)
					{
						theTouchMenu = theMenu;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A true result from SaveLoad.CheckDirForJsonFiles makes a slot count as filled when
	/// SecuredPlayerPrefs has a key named after its file. Otherwise a slot counts as filled when a
	/// file of that name exists under Application.dataPath/CloudSaves. The same flag is passed on
	/// to LoadSaveData.
	/// </summary>
	void SaveFileRead() {
		print ("Reading SaveFiles");
		bool read = SaveLoad.CheckDirForJsonFiles();
		if (read) {
			for (int j = 0; j < 3; j++) {
				if (SecuredPlayerPrefs.HasKey(saveFileNames[j])) {
					saveFilled[j] = true;
					print("FOUND THIS JSON:" + saveFileNames[j]);
					SaveLoad.LoadSaveData(saveFileNames[j], out weaponCount[j], out wingCount[j], out noseCount[j], out trophyCount[j], out sparks[j], out farthestWave[j], out lastLevel[j], read);
					// Counts filled slots; it is never reset, so each call of SaveFileRead adds to
					// it again.
					fileCount++;
				} else {
					saveFilled[j] = false;
				}
			}
		} else {
			for (int j = 0; j < 3; j++) {
				// For slot 1 this is <dataPath>/CloudSaves/save1.bps.
				string binaryDir = Application.dataPath + "/CloudSaves/" + saveFileNames[j];
				if (System.IO.File.Exists(binaryDir)) {
					saveFilled[j] = true;
					SaveLoad.LoadSaveData(saveFileNames[j], out weaponCount[j], out wingCount[j], out noseCount[j], out trophyCount[j], out sparks[j], out farthestWave[j], out lastLevel[j], read);
					fileCount++;
				} else {
					saveFilled[j] = false;
				}
			}
		}
		
		// Runs last because it reads lastLevel as filled above.
		GetNiceLevelNames();
	}
	
	/// <summary>
	/// Example: with sceneNames {"a","b"} and lastLevel[0] == "b", j = 0 sets "Not Started", then j
	/// = 1 matches and overwrites it with niceLevelNames[1]. When nothing matches, the last pass
	/// leaves "Not Started"; an empty sceneNames leaves the entry null.
	/// </summary>
	void GetNiceLevelNames() {
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < sceneNames.Length; j++) {
				if (lastLevel[i] == sceneNames[j]) {
					foundNiceNames[i] = niceLevelNames[j];
					break;
				} else {
					foundNiceNames[i] = "Not Started";
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the load button only for filled slots and hides every start button. The buttonMessage
	/// values match UIMessage, which acts only on the "Click" event.
	/// </summary>
	void ContinueMode() {
		
		if (saveFilled[0]) {
			Game1LoadButton.SetActiveRecursively(true);
			Game1LoadButtonScript.buttonMessage = "Click";
			Game1LoadButtonCollider.enabled = true;
		} else {
			Game1LoadButton.SetActiveRecursively(false);
			Game1LoadButtonScript.buttonMessage = "NoClick";
			Game1LoadButtonCollider.enabled = false;
		}
		if (saveFilled[1]) {
			Game2LoadButton.SetActiveRecursively(true);
			Game2LoadButtonScript.buttonMessage = "Click";
			Game2LoadButtonCollider.enabled = true;
		} else {
			Game2LoadButton.SetActiveRecursively(false);
			Game2LoadButtonScript.buttonMessage = "NoClick";
			Game2LoadButtonCollider.enabled = false;
		}
		if (saveFilled[2]) {
			Game3LoadButton.SetActiveRecursively(true);
			Game3LoadButtonScript.buttonMessage = "Click";
			Game3LoadButtonScript.enabled = true;
		} else {
			Game3LoadButton.SetActiveRecursively(false);
			Game3LoadButtonScript.buttonMessage = "NoClick";
			Game3LoadButtonScript.enabled = false;
		}
		
		Game1StartButton.SetActiveRecursively(false);
		Game2StartButton.SetActiveRecursively(false);
		Game3StartButton.SetActiveRecursively(false);
		Game1StartButtonScript.buttonMessage = "NoClick";
		Game2StartButtonScript.buttonMessage = "NoClick";
		Game3StartButtonScript.buttonMessage = "NoClick";
		Game1StartButtonCollider.enabled = false;
		Game2StartButtonCollider.enabled = false;
		Game3StartButtonScript.enabled = false;
	}
	
	/// <summary>
	/// The reverse of ContinueMode: hides every load button and shows all three start buttons
	/// whether or not the slot is filled. UIMessage and NewGame route filled slots through the
	/// confirm popup.
	/// </summary>
	void NewGameMode() {
		
		Game1LoadButton.SetActiveRecursively(false);
		Game2LoadButton.SetActiveRecursively(false);
		Game3LoadButton.SetActiveRecursively(false);
		Game1LoadButtonScript.buttonMessage = "NoClick";
		Game2LoadButtonScript.buttonMessage = "NoClick";
		Game3LoadButtonScript.buttonMessage = "NoClick";
		Game1LoadButtonCollider.enabled = false;
		Game2LoadButtonCollider.enabled = false;
		Game3LoadButtonScript.enabled = false;
		
		Game1StartButton.SetActiveRecursively(true);
		Game2StartButton.SetActiveRecursively(true);
		Game3StartButton.SetActiveRecursively(true);
		Game1StartButtonScript.buttonMessage = "Click";
		Game2StartButtonScript.buttonMessage = "Click";
		Game3StartButtonScript.buttonMessage = "Click";
		Game1StartButtonCollider.enabled = true;
		Game2StartButtonCollider.enabled = true;
		Game3StartButtonScript.enabled = true;
		
	}
	
	/// <summary>
	/// Outside "menu_touch", this stops the credits scroller and puts it back at a fixed position;
	/// inside it, the touch menu returns to Front. In both cases "menuCredits" plays backwards from
	/// its end (speed -1, time = length), and the back button is hidden.
	/// </summary>
	void CloseCredits() {
		
		if (Application.loadedLevelName != "menu_touch") {
			creditsScroller.GetComponent<CreditScroller>().moveSpeed = Vector3.zero;
			creditsScroller.transform.position = new Vector3(13.0f, 4.0f, -150.0f);
		} else {
			menuObject.GetComponent<MainMenu_touch>().currentState = MainMenu_touch.MenuState.Front;
		}
		
		AnimationState CreditsRollAnimationState = creditsAnimation.animation.PlayQueued("menuCredits", QueueMode.PlayNow);
		CreditsRollAnimationState.speed = -1.0f;
		CreditsRollAnimationState.time = CreditsRollAnimationState.length;
		ActivateBackButton(false);
	}
	
	/// <summary>
	/// Stores the mode first, because the private overload branches on currentState.
	/// </summary>
	public void ActivateMenu(bool direction, string newState) {
		currentState = newState;
		ActivateMenu(direction);
	}
	
	/// <summary>
	/// direction true opens the menu and false closes it. Labels refresh in both directions, and
	/// the tween plays forward or back using the same flag. An unknown currentState only prints a
	/// warning; labels and tween still run.
	/// </summary>
	void ActivateMenu(bool direction) {
		//turn on fake alpha
		fullScreenFade.enabled = direction;
		fullScreenFade.GetComponent<BoxCollider>().enabled = direction;
		
		if (direction == true) {
			if (currentState == "Continue") {
				ContinueMode();
			} else if (currentState == "NewGame") {
				NewGameMode();
			} else {
				print("Warning: Invalid menu mode, something is worng!");
			}
		}
		
		//load and display save information
		sparksLabel.text = Singleton.sparks.ToString();
		// A filled slot with farthestWave 7 shows "Infinite: Wave 7", and with 0 it shows
		// "Infinite: Not Started". An empty slot blanks every stat label and shows "EMPTY".
		if (saveFilled[0]){
			Game1CampaignLabel.text = "Story: " + foundNiceNames[0];
			if (farthestWave[0] != 0) {
				Game1WaveLabel.text = "Infinite: Wave " + farthestWave[0].ToString();
			} else {
				Game1WaveLabel.text = "Infinite: Not Started";
			}
			Game1SketchesLabel.text = "Golden Sketches: " + trophyCount[0].ToString();
			Game1WingsLabel.text = "Wings Collected: " + wingCount[0].ToString();
			Game1NosesLabel.text = "Noses Collected: " + noseCount[0].ToString();
			Game1WeaponsLabel.text = "Weapons Collected: " + weaponCount[0].ToString();
			Game1EmptyLabel.text = string.Empty;
		} else {
			Game1CampaignLabel.text = string.Empty;
			Game1WaveLabel.text = string.Empty;
			Game1SketchesLabel.text = string.Empty;
			Game1WingsLabel.text = string.Empty;
			Game1NosesLabel.text = string.Empty;
			Game1WeaponsLabel.text = string.Empty;
			Game1EmptyLabel.text = "EMPTY";
		}
		if (saveFilled[1]){
			Game2CampaignLabel.text = "Story: " + foundNiceNames[1];
			if (farthestWave[1] != 0) {
				Game2WaveLabel.text = "Infinite: Wave " + farthestWave[1].ToString(); 
			} else {
				Game2WaveLabel.text = "Infinite: Not Started";
			}
			Game2SketchesLabel.text = "Golden Sketches: " + trophyCount[1].ToString();
			Game2WingsLabel.text = "Wings Collected: " + wingCount[1].ToString();
			Game2NosesLabel.text = "Noses Collected: " + noseCount[1].ToString();
			Game2WeaponsLabel.text = "Weapons Collected: " + weaponCount[1].ToString();
			Game2EmptyLabel.text = string.Empty;
		} else {
			Game2CampaignLabel.text = string.Empty;
			Game2WaveLabel.text = string.Empty;
			Game2SketchesLabel.text = string.Empty;
			Game2WingsLabel.text = string.Empty;
			Game2NosesLabel.text = string.Empty;
			Game2WeaponsLabel.text = string.Empty;
			Game2EmptyLabel.text = "EMPTY";
		} if (saveFilled[2]){
			Game3CampaignLabel.text = "Story: " + foundNiceNames[2];
			if (farthestWave[2] != 0) {
				Game3WaveLabel.text = "Infinite: Wave " + farthestWave[2].ToString(); 
			} else {
				Game3WaveLabel.text = "Infinite: Not Started";
			}
			Game3SketchesLabel.text = "Golden Sketches: " + trophyCount[2].ToString();
			Game3WingsLabel.text = "Wings Collected: " + wingCount[2].ToString();
			Game3NosesLabel.text = "Noses Collected: " + noseCount[2].ToString();
			Game3WeaponsLabel.text = "Weapons Collected: " + weaponCount[2].ToString();
			Game3EmptyLabel.text = string.Empty;
		} else {
			Game3CampaignLabel.text = string.Empty;
			Game3WaveLabel.text = string.Empty;
			Game3SketchesLabel.text = string.Empty;
			Game3WingsLabel.text = string.Empty;
			Game3NosesLabel.text = string.Empty;
			Game3WeaponsLabel.text = string.Empty;
			Game3EmptyLabel.text = "EMPTY";
		}
		
		//turn on menu
		menuTween.enabled = true;
		// Plays forward when opening and backward when closing.
		menuTween.Play(direction);
	
		ActivateBackButton(direction);
	}
	
	/// <summary>
	/// Shows or hides the back button's panel, collider and script together; the clear-save button
	/// is switched off whatever direction is.
	/// </summary>
	void ActivateBackButton(bool direction) {
		backButtonPanel.enabled = direction;
		backButtonPanel.GetComponentInChildren<BoxCollider>().enabled = direction;
		backButtonPanel.GetComponentInChildren<UIButton>().enabled = direction;
		clearButtonPanel.enabled = false;
		clearButtonPanel.GetComponentInChildren<BoxCollider>().enabled = false;
		clearButtonPanel.GetComponentInChildren<UIButton>().enabled = false;
	}
	
	//Button Messages
	
	public override void UIMessage(GameObject theObject, string eventName) {
		// Routes clicks by the clicked object's name and ignores every other event name. A start
		// button on a filled slot stores the slot and raises the confirm popup; on an empty slot
		// it calls LoadGame with newGame true at once.
		if (eventName == "Click") {
			switch (theObject.name) {
			case "newGamePg":
				currentState = "NewGame";
				ActivateMenu(true);
				break;
			case "continuePg":
				currentState = "Continue";
				ActivateMenu(true);
				break;
			case "creditsPg":
				currentState = "Credits";
				ActivateBackButton(true);
				break;
			//SELECTABLE BUTTONS
			case "Game1StartButton":
				if (saveFilled[0] == true) {
					currentConfirm = 0;
					ActivateConfirmPopup(true);
				} else {
					LoadGame(0,true);
				}
				break;
			case "Game1LoadButton":
				LoadGame(0,false);
				break;
			case "Game2StartButton":
				if (saveFilled[1] == true) {
					currentConfirm = 1;
					ActivateConfirmPopup(true);
				} else {
					LoadGame(1,true);
				}
				break;
			case "Game2LoadButton":
				LoadGame(1,false);
				break;
			case "Game3StartButton":
				if (saveFilled[2] == true) {
					currentConfirm = 2;
					ActivateConfirmPopup(true);
				} else {
					LoadGame(2,true);
				}
				break;
			case "Game3LoadButton":
				LoadGame(2,false);
				break;
			// Same state changes as BackButtonActions; in "menu_touch" it also returns the touch
			// menu to Front, using the reference Update cached.
			case "MainMenuBackButton":
				if (currentState == "Credits") {
					CloseCredits();
					currentState = "MainMenu";
				} else if (currentState == "Continue") {
					ActivateMenu(false);
					currentState = "MainMenu";
				} else if (currentState == "NewGame") {
					ActivateMenu(false);
					currentState = "MainMenu";
				}
				if (Application.loadedLevelName == "menu_touch") {
					theTouchMenu.currentState = MainMenu_touch.MenuState.Front;
				}
				break;
			case "CancelButton":
				ActivateConfirmPopup(false);
				break;
			// Closes the popup, then starts a new game in the slot stored by the start-button
			// case.
			case "ConfirmButton":
				ActivateConfirmPopup(false);
				LoadGame(currentConfirm,true);
				break;
			case "ExitGameButton":
				print("Exit!");
				Application.Quit();
				break;
			default:
				print("Unhandled button or tab press. Something is wrong");
				break;
			}
		}
	}
	
	/// <summary>
	/// Both branches record the slot file in Singleton.thisSaveFile. Continuing clears
	/// Singleton.canSaveNow and hands the file to SaveLoad.Load; a new game loads "homeGarden"
	/// without reading the file. selection must be 0–2 or the array index throws.
	/// </summary>
	public void LoadGame(int selection, bool newGame) {
		string fileToLoad = saveFileNames[selection];
		Singleton.thisSaveFile = fileToLoad;
		if (newGame == false) {
			Singleton.canSaveNow = false;
			SaveLoad.Load(fileToLoad);
		} else {
			Singleton.LoadNextLevelFromMenu("homeGarden");
		}
	}
	
	/// <summary>
	/// Same flow as the start-button cases in UIMessage, for callers that pass the slot index
	/// directly.
	/// </summary>
	public void NewGame (int selection) {
		if (saveFilled[selection] == true) {
			currentConfirm = selection;
			ActivateConfirmPopup(true);
		} else {
			LoadGame(selection,true);
		}
	}
	
	/// <summary>
	/// Uses currentConfirm as set by NewGame or a start button; if no popup was raised, it keeps
	/// its last value, 0 at first.
	/// </summary>
	public void NewGameConfirm() {
		ActivateConfirmPopup(false);
		LoadGame(currentConfirm,true);
	}
	
	/// <summary>
	/// Same transitions as the MainMenuBackButton case, without touching the touch menu.
	/// </summary>
	public void BackButtonActions() {
		if (currentState == "Credits") {
			CloseCredits();
			currentState = "MainMenu";
		} else if (currentState == "Continue") {
			ActivateMenu(false);
			currentState = "MainMenu";
		} else if (currentState == "NewGame") {
			ActivateMenu(false);
			currentState = "MainMenu";
		}
	}
	
	/// <summary>
	/// Keeps confirmUp, the confirm fade and its collider in step with the popup tween.
	/// </summary>
	public void ActivateConfirmPopup(bool direction) {
		confirmUp = direction;
		confirmFade.enabled = direction;
		confirmFade.GetComponent<BoxCollider>().enabled = direction;
		confirmTween.enabled = true;
		confirmTween.Play(direction);
	}
	
	/// <summary>
	/// Shares confirmFade with the confirm popup but plays clearSaveTween and leaves confirmUp
	/// unchanged.
	/// </summary>
	public void ActivateSaveClearPopup(bool direction) {
		confirmFade.enabled = direction;
		confirmFade.GetComponent<BoxCollider>().enabled = direction;
		clearSaveTween.enabled = true;
		clearSaveTween.Play(direction);
	}
}
