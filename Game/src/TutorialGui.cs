/*
 * Shows and hides numbered tutorial lessons, chooses their widgets by lesson number and
 * Singleton.controls, records seen lessons in Singleton arrays, and eases timeScale around them.
 * Lesson 0 is the first-run flight lesson, 1–6 are control-specific combat lessons, 7–11 are
 * customize lessons, 12 only marks customizing finished, 13–15 are ally lessons and 16–19 are
 * platformer lessons. Start builds the lookup lists, hides every widget and opens the first lesson
 * for the current mode. Update polls CheckForTutorials, runs a frame cooldown and the timeScale
 * ramps, and handles the Interact and JoyYes dismiss keys. Both those keys and UIMessage dismiss
 * through ShowTutorial(number, false), then chain to the next customize or platformer lesson;
 * every show or hide is saved.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialGui:bpuGUI
{

	public UIPanel tutorialPanel;

	public UISprite tutorialFade;

	public TweenPosition tutorialTween;

	public TweenPosition tutorialButtonTween;

	public BoxCollider tutorialButtonCollider;

	public UIButton tutorialBuyButton;


	public UIWidget[] flightTutorial0;

	public UIWidget[] tutorial1Joystick;

	public UIWidget[] tutorial1Touch;

	public UIWidget[] tutorial1Mouse;

	public UIWidget[] tutorial1Keyboard;

	public UIWidget[] tutorial1Gamepad;

	public UIWidget[] tutorial2Default;

	public UIWidget[] tutorial3Joystick;

	public UIWidget[] tutorial3Touch;

	public UIWidget[] tutorial3Mouse;

	public UIWidget[] tutorial3Default;

	public UIWidget[] tutorial4Default;

	public UIWidget[] tutorial5Default;

	public UIWidget[] tutorial5Touch;

	public UIWidget[] tutorial6Joystick;

	public UIWidget[] tutorial6Touch;

	public UIWidget[] tutorial6Mouse;

	public UIWidget[] tutorial6Keyboard;

	public UIWidget[] tutorial6Gamepad;

	public UIWidget[] customizeTutorial1;

	public UIWidget[] customizeTutorial2;

	public UIWidget[] customizeTutorial3;

	public UIWidget[] customizeTutorial4;

	public UIWidget[] customizeTutorial5;


	public UIWidget[] allyTutorial1;

	public UIWidget[] allyTutorial2;

	public UIWidget[] allyTutorial3;


	public UIWidget[] platformerTutorial1;

	public UIWidget[] platformerTutorial2;

	public UIWidget[] platformerTutorial3;

	public UIWidget[] platformerTutorial4;

	public GameObject oldTutorials;

	/// <summary>
	/// Number of the lesson last shown. It is also the lesson a dismissal acts on, and the base for
	/// chaining to the next lesson.
	/// </summary>
	private int currentTutorial = 0;

	/// <summary>
	/// Only one lesson is shown at a time. While this is true, requests to show another lesson are
	/// dropped.
	/// </summary>
	public bool inTutorial = false;

	private UIWidget[] currentWidgets;

	/// <summary>
	/// Used only in Start, to hide every widget. Lookups go through the per-control, customize,
	/// ally and platformer lists below, which are indexed from 0 (lesson minus its group's first
	/// number).
	/// </summary>
	private List <UIWidget[] >allWidgets;

	private List <UIWidget[] >joystickWidgets;

	private List <UIWidget[] >touchWidgets;

	private List <UIWidget[] >mouseWidgets;

	private List <UIWidget[] >keyboardWidgets;

	private List <UIWidget[] >gamepadWidgets;

	private List <UIWidget[] >customizeWidgets;

	private List <UIWidget[] >allyWidgets;

	private List <UIWidget[] >platformerWidgets;

	/// <summary>
	/// Instance found on "guiObject", used by the static DisplayTutorial. It stays null, and
	/// DisplayTutorial does nothing, until Update finds it.
	/// </summary>
	private static TutorialGui theGUI;

	PauseMenuGui thePauseMenu;


	float tutorialTimer = 0f;

	float startTimer = 0f;


	public bool needsTimeScale = false;

	public bool needsTimeScaleIn = false;

	float timeCounter = 0f;

	/// <summary>
	/// Counted in frames, not seconds. After a dismissal, further dismissals are ignored for 20
	/// frames.
	/// </summary>
	int coolDown = 20;

	bool onCooldown = false;


	float lastTime;

	float realDeltaTime;

	void Start ()
	{
		lastTime = Time.time;
		realDeltaTime = Time.time;

		// If the customize run never reached lesson 12, all five customize lessons are marked
		// unseen again, so an unfinished run starts over from lesson 7.
		if (!Singleton.customizeTutorials [5]) {
			for (int i = 0; i < 5; i++) {
				Singleton.customizeTutorials [i] = false;
			}
		}
		// On Mac and Windows desktop players, all four platformer lessons are marked seen and
		// saved, so they never show.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) {
			Singleton.platformerTutorials [0] = true;
			Singleton.platformerTutorials [1] = true;
			Singleton.platformerTutorials [2] = true;
			Singleton.platformerTutorials [3] = true;
			SaveLoad.Save (Singleton.thisSaveFile);
		}
		oldTutorials.SetActiveRecursively (false);
		allWidgets = new List<UIWidget[]> ();

		joystickWidgets = new List <UIWidget[] > (6);

		touchWidgets = new List <UIWidget[] > (6);

		mouseWidgets = new List <UIWidget[] > (6);

		keyboardWidgets = new List <UIWidget[] > (6);

		gamepadWidgets = new List <UIWidget[] > (6);

		customizeWidgets = new List <UIWidget[] > (5);

		allyWidgets = new List <UIWidget[] > (3);

		platformerWidgets = new List <UIWidget[] > (3);

		allWidgets.Add (tutorial1Joystick);
		allWidgets.Add (tutorial1Touch);
		allWidgets.Add (tutorial1Mouse);
		allWidgets.Add (tutorial1Keyboard);
		allWidgets.Add (tutorial1Gamepad);
		allWidgets.Add (tutorial2Default);
		allWidgets.Add (tutorial3Joystick);
		allWidgets.Add (tutorial3Touch);
		allWidgets.Add (tutorial3Mouse);
		allWidgets.Add (tutorial3Default);
		allWidgets.Add (tutorial4Default);
		allWidgets.Add (tutorial5Default);
		allWidgets.Add (tutorial5Touch);
		allWidgets.Add (tutorial6Joystick);
		allWidgets.Add (tutorial6Touch);
		allWidgets.Add (tutorial6Mouse);
		allWidgets.Add (tutorial6Keyboard);
		allWidgets.Add (tutorial6Gamepad);

		allWidgets.Add (customizeTutorial1);
		allWidgets.Add (customizeTutorial2);
		allWidgets.Add (customizeTutorial3);
		allWidgets.Add (customizeTutorial4);
		allWidgets.Add (customizeTutorial5);

		allWidgets.Add (flightTutorial0);
		allWidgets.Add (allyTutorial1);
		allWidgets.Add (allyTutorial2);
		allWidgets.Add (allyTutorial3);

		allWidgets.Add(platformerTutorial1);
		allWidgets.Add(platformerTutorial2);
		allWidgets.Add(platformerTutorial3);
		allWidgets.Add(platformerTutorial4);

		joystickWidgets.Insert (0, tutorial1Joystick);
		joystickWidgets.Insert (1, tutorial2Default);
		joystickWidgets.Insert (2, tutorial3Joystick);
		joystickWidgets.Insert (3, tutorial4Default);
		joystickWidgets.Insert (4, tutorial5Default);
		joystickWidgets.Insert (5, tutorial6Joystick);

		touchWidgets.Insert (0, tutorial1Touch);
		touchWidgets.Insert (1, tutorial2Default);
		touchWidgets.Insert (2, tutorial3Touch);
		touchWidgets.Insert (3, tutorial4Default);
		touchWidgets.Insert (4, tutorial5Touch);
		touchWidgets.Insert (5, tutorial6Touch);


		mouseWidgets.Insert (0, tutorial1Mouse);
		mouseWidgets.Insert (1, tutorial2Default);
		mouseWidgets.Insert (2, tutorial3Mouse);
		mouseWidgets.Insert (3, tutorial4Default);
		mouseWidgets.Insert (4, tutorial5Default);
		mouseWidgets.Insert (5, tutorial6Mouse);


		keyboardWidgets.Insert (0, tutorial1Keyboard);
		keyboardWidgets.Insert (1, tutorial2Default);
		keyboardWidgets.Insert (2, tutorial3Default);
		keyboardWidgets.Insert (3, tutorial4Default);
		keyboardWidgets.Insert (4, tutorial5Default);
		keyboardWidgets.Insert (5, tutorial6Keyboard);

		gamepadWidgets.Insert (0, tutorial1Gamepad);
		gamepadWidgets.Insert (1, tutorial2Default);
		gamepadWidgets.Insert (2, tutorial3Default);
		gamepadWidgets.Insert (3, tutorial4Default);
		gamepadWidgets.Insert (4, tutorial5Default);
		gamepadWidgets.Insert (5, tutorial6Gamepad);


		customizeWidgets.Insert (0, customizeTutorial1);
		customizeWidgets.Insert (1, customizeTutorial2);
		customizeWidgets.Insert (2, customizeTutorial3);
		customizeWidgets.Insert (3, customizeTutorial4);
		customizeWidgets.Insert (4, customizeTutorial5);

		allyWidgets.Insert (0, allyTutorial1);
		allyWidgets.Insert (1, allyTutorial2);
		allyWidgets.Insert (2, allyTutorial3);

		platformerWidgets.Insert(0, platformerTutorial1);
		platformerWidgets.Insert(1, platformerTutorial2);
		platformerWidgets.Insert(2, platformerTutorial3);
		platformerWidgets.Insert(3, platformerTutorial4);

		// Every registered widget starts disabled, so only ShowTutorial turns them on. Empty
		// arrays are skipped.
		foreach (UIWidget[] wArray in allWidgets) {
			if (wArray.Length > 0) {
				foreach (UIWidget g in wArray) {
					g.enabled = false;
				}
			}
		}

		tutorialFade.enabled = false;
		tutorialFade.gameObject.GetComponent<BoxCollider> ().enabled = false;

		// The buy button and its sprite and collider stay off until customize lesson 10 turns them
		// on.
		tutorialBuyButton.enabled = false;
		tutorialBuyButton.gameObject.GetComponentInChildren<UISprite> ().enabled = false;
		tutorialBuyButton.gameObject.GetComponent<BoxCollider> ().enabled = false;

		// A customize scene opens at lesson 7 and a flight scene at lesson 0, which shows only on
		// the first run. Other modes wait for CheckForTutorials or outside calls.
		if (Singleton.customize) {
			ShowTutorial (7, true);
		} else if (!Singleton.customize && Singleton.flight) {
			ShowTutorial (0, true);
		}
	}

	void Update ()
	{
		// Real time is used because Time.deltaTime stops while timeScale is 0, and the ramps below
		// must still move then.
		realDeltaTime = (Time.realtimeSinceStartup - lastTime);
		lastTime = Time.realtimeSinceStartup;

		if (thePauseMenu == null) {
			thePauseMenu = gameObject.GetComponent<PauseMenuGui> ();
		}

		// This timer uses scaled time, so it does not advance while time is frozen; the check runs
		// every 5 seconds of game time.
		startTimer += Time.deltaTime;
		if (startTimer > 5.0f) {
			CheckForTutorials ();
			startTimer = 0f;
		}

		if (theGUI == null) {
			GameObject guiObject = GameObject.Find ("guiObject");
			if (guiObject != null) {
				theGUI = guiObject.GetComponent <TutorialGui> ();
			}
		}

		if (coolDown > 0) {
			coolDown--;
		} else if (coolDown <= 0) {
			coolDown = 0;
			onCooldown = false;
		}
		// Lowers timeScale by the elapsed real time each frame, down to exactly 0, where the ramp
		// ends.
		if (needsTimeScaleIn) {
			if (Time.timeScale > 0f) {
				// Starting from 1 at 60 frames per second, where the real delta is about 0.0167,
				// the ramp reaches 0 in about 60 frames.
				Time.timeScale = Mathf.Max (0f, Time.timeScale - realDeltaTime);
			} else {
				Time.timeScale = 0f;
				needsTimeScaleIn = false;
			}
		}

		if (needsTimeScale) {
			// timeCounter starts at 0 and is assigned directly, so timeScale climbs from 0 to
			// about 1 over roughly one real second. At 0.995 or above it snaps to 1. Only then
			// does inTutorial clear and the pause button come back, so no new lesson can open
			// during the climb.
			if (Time.timeScale < 0.995f) {
				timeCounter += realDeltaTime;
				Time.timeScale = timeCounter;
			} else {
				timeCounter = 0f;
				Time.timeScale = 1f;
				needsTimeScale = false;
				inTutorial = false;
				if (thePauseMenu != null) {
					thePauseMenu.pauseButton.buttonMessage = "Click";
					thePauseMenu.pauseButton.enabled = true;
					thePauseMenu.pauseButtonTween.Play (false);
				}

			}
		}

		if (Input.GetButtonDown ("Interact")|| Input.GetButtonDown("JoyYes")) {
			// Keyboard and joystick dismissal works only while the dismiss button's collider is
			// enabled, which is off for customize lessons above 9.
			if (currentTutorial > -1 && tutorialButtonCollider.enabled && !onCooldown) {
				ShowTutorial (currentTutorial, false);
				needsTimeScaleIn = false;
				tutorialTimer = 0f;
				onCooldown = true;
				coolDown = 20;
				// Customize lessons chain 7 → 8 → … → 12. Reaching 12 only saves the finished
				// flag.
				if (Singleton.customize && currentTutorial >= 7 && currentTutorial < 12) {
					currentTutorial++;
					ShowTutorial(currentTutorial, true);
				}
				// Platformer lessons chain 16 → 19. Dismissing 19 moves currentTutorial to 20,
				// which ShowTutorial rejects, so later presses do nothing. The pause button is
				// restored once 19 is shown.
				if(!Singleton.flight && currentTutorial >= 16 && currentTutorial < 20) {
					currentTutorial++;
					ShowTutorial (currentTutorial, true);
					if(currentTutorial == 19) {
						if (thePauseMenu != null) {
							thePauseMenu.pauseButton.buttonMessage = "Click";
							thePauseMenu.pauseButton.enabled = true;
							thePauseMenu.pauseButtonTween.Play (false);
						}
									
					}
				}
			}

		}

	}

	/// <summary>
	/// Lessons 4 and 5 depend on a sword or shield in either of the two currentShip slots (the second
	/// is empty when only one weapon is owned). Lessons 13-15 depend on each ally having a level
	/// above 0.
	/// </summary>
	void CheckForTutorials ()
	{
		// Showing lesson 1, if it is still unseen, sets inTutorial, so the later calls in the same
		// pass are dropped. At most one lesson opens per pass, with the earliest unseen lesson in
		// the order 1, 4, 5, 13, 14, 15 winning. Lessons 2, 3 and 6 are not requested here.
		if(Singleton.flight && !inTutorial) {
			// COMBAT TUTORIALS
			ShowTutorial(1, true);
			
			if(Singleton.currentShip[0].GetComponent<WeaponScript>().weaponType == WeaponScript.weaponEnum.Sword || (Singleton.currentShip[1] != null && Singleton.currentShip[1].GetComponent<WeaponScript>().weaponType == WeaponScript.weaponEnum.Sword)) {
				ShowTutorial(4, true);
			}
			if(Singleton.currentShip[0].GetComponent<WeaponScript>().weaponType == WeaponScript.weaponEnum.Shield || (Singleton.currentShip[1] != null && Singleton.currentShip[1].GetComponent<WeaponScript>().weaponType == WeaponScript.weaponEnum.Shield)) {
				ShowTutorial (5, true);
			}

			if(Singleton.wingAllyLevel > 0) {
				ShowTutorial (13, true);
			}
			if(Singleton.noseAllyLevel > 0) {
				ShowTutorial (14, true);
			}
			if(Singleton.weaponAllyLevel > 0) {
				ShowTutorial (15, true);
			}
		}
	}

	public static void DisplayTutorial (int number, bool direction)
	{
		if (theGUI != null) {
			theGUI.ShowTutorial (number, direction);
		}
	}

	public void ShowTutorial (int number, bool direction)
	{
		// The first block filters out lessons already marked seen. For lessons 1–12 outside
		// customize mode, it checks the array for the current control scheme at index number minus
		// 1.
		if (number > 19) {
			return;
		}
		if (number == 0) {
			if (!Singleton.firstRun) {
				return;
			}
		} else if (!Singleton.customize && number < 13) {
			if (Singleton.controls == "joystick" && Singleton.joystickTutorials [number - 1]) {
				return;
			} else if (Singleton.controls == "touch" && Singleton.touchTutorials [number - 1]) {
				return;
			} else if (Singleton.controls == "mouse" && Singleton.mouseTutorials [number - 1]) {
				return;
			} else if (Singleton.controls == "keyboard" && Singleton.keyboardTutorials [number - 1]) {
				return;
			} else if (Singleton.controls == "gamepad" && Singleton.gamepadTutorials [number - 1]) {
				return;
			}
		} else if (number >= 13 && number < 16) {			// ALLY TUTORIALS

			if(Singleton.allyTutorials[number - 13]) {
				return;
			}

		} else if(number >= 16) {

			if(Singleton.platformerTutorials[number - 16]) {
				return;
			}

		} else {
			if (Singleton.customizeTutorials [number - 7]) {
				return;
			}
		}
		if (direction && inTutorial) {
			return;
		}
		// Hiding applies only while a lesson is up. The exception is 12, which always goes through
		// so the customize run is marked finished.
		if (!direction && !inTutorial && number != 12) {
            return;
        }
		if (number != 0) {			// #####################################__SETTING THE CURRENT WIDGETS BASED ON WHICH GROUP IT IS IN
			// Lessons 1–6 take the set for the current control scheme. Keyboard and gamepad share
			// the default widgets for lesson 3, and the mouse uses the default for lesson 5.
			if (Singleton.controls == "joystick" && number <= 6) {				
				currentWidgets = joystickWidgets [number - 1];
			} else if (Singleton.controls == "touch" && number <= 6) {
				currentWidgets = touchWidgets [number - 1];
				
			} else if (Singleton.controls == "mouse" && number <= 6) {
				currentWidgets = mouseWidgets [number - 1];
				
			} else if (Singleton.controls == "keyboard" && number <= 6) {
				currentWidgets = keyboardWidgets [number - 1];
			} else if (Singleton.controls == "gamepad" && number <= 6) {
				currentWidgets = gamepadWidgets [number - 1];
			} else if (number < 12) {
				currentWidgets = customizeWidgets [number - 7];
				
				// The buy button appears for lesson 10 and is destroyed once lesson 11 is shown.
				if(tutorialBuyButton != null) {
					if(number == 10) {
						tutorialBuyButton.enabled = true;
						tutorialBuyButton.gameObject.GetComponentInChildren<UISprite>().enabled = true;
						tutorialBuyButton.gameObject.GetComponent<BoxCollider>().enabled = true;
					} else if(number > 10) {
						Destroy(tutorialBuyButton.gameObject);
					}
				}
			}
			else {
				// Lesson 12 has no widgets. It only sets customizeTutorials[5] and saves, then
				// returns before any display or time changes.
				if(number == 12) {
					Singleton.customizeTutorials[5] = true;
					SaveLoad.Save (Singleton.thisSaveFile);
					return;
				} else if(number > 12 && number < 16) {
					currentWidgets = allyWidgets[number - 13];
				} else if(number >= 16) {
					currentWidgets = platformerWidgets[number - 16];
				} else {
					currentWidgets = null;
				}
			}
		} else if (number == 0) {
				currentWidgets = flightTutorial0;
		}										
		
		if (currentWidgets != null) {								// ############################__LETS DISPLAY CURRENT WIDGETS
			if (currentWidgets.Length > 0) {
				foreach (UIWidget g in currentWidgets) {
					g.enabled = direction;
				}
			}
			if (direction) {
				inTutorial=true;
				currentTutorial = number;
				// Flight lessons other than 0 ease time down through the ramp in Update.
				// Non-flight, non-customize lessons freeze time at once, and lesson 0 and
				// customize lessons leave timeScale alone.
				if(!Singleton.customize && Singleton.flight && currentTutorial !=0) {
					needsTimeScaleIn=true;
				} else if (!Singleton.customize && !Singleton.flight) {
					Time.timeScale = 0f;
				}
				
				// For lessons 10 and 11, the dismiss button is tweened away and its collider
				// disabled, so neither a click nor the Interact path can advance them.
				if(Singleton.customize && currentTutorial > 9) {						// END OF CUSTOMIZE TUTORIALS
					tutorialButtonCollider.enabled = false;
					tutorialButtonTween.enabled = true;
					tutorialButtonTween.Play(true);
				} else {
					tutorialButtonCollider.enabled = true;
					tutorialButtonTween.enabled = true;
					tutorialButtonTween.Play (false);
				}
 
			} else if (!direction && Singleton.flight && !Singleton.customize) {
				needsTimeScale = true;
				
			} else {

				// Time is not resumed while the pause menu reports it is paused.
				if(!PauseMenuGui.isPaused) {
					Time.timeScale = 1f;
				}
				inTutorial = false;
			}

			// The pause button is blocked while a non-customize lesson shows.
			if (direction && !Singleton.customize) {
				if (thePauseMenu != null) {
					thePauseMenu.pauseButton.buttonMessage = "NoClick";
					thePauseMenu.pauseButton.enabled = false;
					thePauseMenu.pauseButtonTween.Play (true);
				}
			}

			// The fade overlay and its collider are enabled only in customize mode, together with
			// the lesson.
			if (Singleton.customize) {
				tutorialFade.enabled = direction;
				tutorialFade.gameObject.GetComponent<BoxCollider> ().enabled = direction;
			} 
			tutorialTween.enabled = true;
			tutorialTween.Play (direction);
			// When a lesson is hidden, it is marked seen in the same array the filter above reads.
			// Lesson 0 clears firstRun instead.
			if (!direction) {
				if (!Singleton.customize && number < 13) {
					if (number == 0) {
						Singleton.firstRun = false;
					} else if (Singleton.controls == "touch") {
						Singleton.touchTutorials [number - 1] = true;
					} else if (Singleton.controls == "joystick") {
						Singleton.joystickTutorials [number - 1] = true;
					} else if (Singleton.controls == "mouse") {
						Singleton.mouseTutorials [number - 1] = true;
					} else if (Singleton.controls == "keyboard") {
						Singleton.keyboardTutorials [number - 1] = true;
					} else if (Singleton.controls == "gamepad") {
						Singleton.gamepadTutorials [number - 1] = true;
					}
					
				} else if(number >= 13 && number < 16) {

					Singleton.allyTutorials[number - 13] = true;
				
				} else if(number >= 16) {

					Singleton.platformerTutorials[number - 16] = true;

				} else {
					Singleton.customizeTutorials [number - 7] = true;
				}
			}
			// Seen flags are written to the save file on every show and hide.
			SaveLoad.Save (Singleton.thisSaveFile);


		}
	}

	/// <summary>
	/// A "Click" from "TutorialButton" follows the same dismiss-and-chain steps as the Interact key
	/// in Update, except that it does not check the button's collider.
	/// </summary>
	public override void UIMessage (GameObject theObject, string eventName)
	{
		if (eventName == "Click") {
			switch (theObject.name) {
				case "TutorialButton":
			if (currentTutorial > -1 && !onCooldown) {
				ShowTutorial (currentTutorial, false);
				needsTimeScaleIn = false;
				tutorialTimer = 0f;
				onCooldown = true;
				coolDown = 20;
				if (Singleton.customize && currentTutorial >= 7 && currentTutorial < 12) {
					currentTutorial++;
					ShowTutorial (currentTutorial, true);
				}
				if (!Singleton.flight && currentTutorial >= 16 && currentTutorial < 20) {
					currentTutorial++;
					ShowTutorial (currentTutorial, true);
					if (currentTutorial == 19) {
						if (thePauseMenu != null) {
							thePauseMenu.pauseButton.buttonMessage = "Click";
							thePauseMenu.pauseButton.enabled = true;
							thePauseMenu.pauseButtonTween.Play (false);
						}
						
						}
				}
			}
				break;
				

			}
		}
	}
	}
