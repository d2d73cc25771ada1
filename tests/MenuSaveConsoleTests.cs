// Jobs 2-4: the main menu and its save slots, saving and loading, the debug console.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with Fresh.Engine and then sets the Singleton globals it depends on itself; the
/// static helpers build menu and console objects and drive input through EngineHost one frame at a
/// time.
/// </summary>
public class MenuSaveConsoleTests
{
	static GameObject Part (string name)
	{
		// The `as` cast yields null when the asset is absent or is not a GameObject, so a wrong
		// name shows up later as a null entry in an inventory.
		return Resources.Load ("LoadablePrefabs/" + name) as GameObject;
	}

	static string Cloud (string file)
	{
		// Save, account and settings files are checked under this folder; tests pass an empty name
		// to get the folder itself before writing to it.
		return Application.dataPath + "/CloudSaves/" + file;
	}

	/// <summary>Starts on the "menu" scene, as the game does; a later "menu" also holds the DieDoodleDie that clears the kept player.</summary>
	static MainMenuGui Menu ()
	{
		Singleton.spawnedDoodle = false;
		EngineHost.LoadScene ("menu");
		// Re-registering after the first load means every later Application.LoadLevel("menu")
		// rebuilds the menu together with DieDoodleDie.
		EngineHost.RegisterScene ("menu", () => {
			Scenes.BuildMenu (null);
			new GameObject ("DieDoodleDie").AddComponent<DieDoodleDie> ();
		});
		// Two frames are stepped so the built objects exist before the lookup; if no MainMenuGui
		// is found the cast passes null through to the caller.
		EngineHost.Step (2);
		return (MainMenuGui)Object.FindObjectOfType (typeof(MainMenuGui));
	}

	/// <summary>A played slot: some progress, saved by the game into that file.</summary>
	static void PlaySlot (string file, int ink, int wave, string level)
	{
		Singleton.sparks = ink;
		Singleton.farthestInfWave = wave;
		Singleton.campaignScene = level;
		// Two prefabs are stored, so the slot later reports "Weapons Collected: 2", and a load
		// must give back the same prefab names.
		Singleton.weaponInventory = new List<GameObject> { Part ("gun_basic"), Part ("gun_spread") };
		SaveLoad.Save (file);
	}

	static string Text (string name)
	{
		// GameObject.Find returns null for a missing object, so an absent label ends the test with
		// a NullReferenceException rather than an assertion.
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	static void GoOn ()
	{
		// At most 300 frames are stepped, stopping early once "homeGarden" is loaded; it never
		// fails itself, so callers assert the level afterwards.
		for (int frame = 0; frame < 300 && Application.loadedLevelName != "homeGarden"; frame++)
			EngineHost.Step ();
	}

	[Fact]
	public void MainMenuShowsEachSlotFromItsSaveAndStartsOrContinuesIt ()
	{
		Fresh.Engine ();
		Menu ();
		// Menu slots are numbered one above the file index: Game1 uses save0.bps and Game2 uses
		// save1.bps, as the asserts below show.
		PlaySlot ("save1.bps", 120, 7, "entrino_spring1");
		// The menu is reloaded so its slot labels are read from the file just written.
		Application.LoadLevel ("menu");
		EngineHost.Step (2);

		Scenes.Click ("continuePg");
		// Slot 1 has no file, so it shows EMPTY and no load button, while slot 2 shows the saved
		// level, wave 7 and two weapons.
		Assert.Equal ("EMPTY", Text ("Game1EmptyLabel"));
		Assert.Equal ("Story: Entrino Spring", Text ("Game2CampaignLabel"));
		Assert.Equal ("Infinite: Wave 7", Text ("Game2WaveLabel"));
		Assert.Equal ("Weapons Collected: 2", Text ("Game2WeaponsLabel"));
		Assert.Null (GameObject.Find ("Game1LoadButton"));

		Scenes.Click ("MainMenuBackButton");
		Scenes.Click ("newGamePg");
		// Starting on a filled slot first asks for confirmation: the level stays "menu" until
		// ConfirmButton, and CancelButton drops the question.
		Scenes.Click ("Game2StartButton");
		Assert.Equal ("menu", Application.loadedLevelName);
		Scenes.Click ("CancelButton");
		Scenes.Click ("Game2StartButton");
		Scenes.Click ("ConfirmButton");
		Assert.Empty (EngineHost.Exceptions);
		GoOn ();
		Assert.Equal ("homeGarden", Application.loadedLevelName);
		Assert.Equal ("save1.bps", Singleton.thisSaveFile);

		// Sparks are zeroed so that reading 120 after the load proves the value came from
		// save1.bps.
		Singleton.sparks = 0;
		Application.LoadLevel ("menu");
		EngineHost.Step (2);
		Scenes.Click ("continuePg");
		// Earlier exceptions are cleared so the next assertion checks only the load itself.
		EngineHost.Exceptions.Clear ();
		Scenes.Click ("Game2LoadButton");
		Assert.Empty (EngineHost.Exceptions);
		Assert.Equal ("save1.bps", Singleton.thisSaveFile);
		Assert.Equal (120, Singleton.sparks);
		Assert.Equal (new[] { "gun_basic", "gun_spread" }, Singleton.weaponInventory.Select (p => p.name));
		GoOn ();
		Assert.Equal ("homeGarden", Application.loadedLevelName);

		Application.LoadLevel ("menu");
		EngineHost.Step (2);
		Scenes.Click ("newGamePg");
		// A new game on the empty slot 1 starts at once, writes to save0.bps, and leaves sparks,
		// wave and weapons at zero.
		Scenes.Click ("Game1StartButton");
		GoOn ();
		Assert.Equal ("save0.bps", Singleton.thisSaveFile);
		Assert.Equal (new[] { 0, 0 }, new[] { Singleton.sparks, Singleton.farthestInfWave });
		Assert.Empty (Singleton.weaponInventory);
	}

	/// <summary>The desktop menu: the 3D items under "introMenu" that carry the NGUI buttons, the menu camera.</summary>
	static void AddDesktopMenu (MainMenuGui gui)
	{
		GameObject intro = new GameObject ("introMenu");
		MainMenu menu = intro.AddComponent<MainMenu> ();
		menu.creditsScroller = gui.creditsScroller;
		Animation anim = intro.AddComponent<Animation> ();
		// The clips carry only a name and a length of 8 s and 2 s; they exist so that plays by
		// those names find a clip.
		anim.AddClip (new AnimationClip ("introMenu", 8f), "introMenu");
		anim.AddClip (new AnimationClip ("menuCredits", 2f), "menuCredits");
		// Parallel arrays: index i pairs a scene object with its whichButton, so creditsPg becomes
		// "menuCredits", the value menuCam reports as selected.
		string[] items = { "newGamePg", "continuePg", "creditsPg" };
		string[] which = { "menuNewGame", "continue", "menuCredits" };
		GamepadMenu pad = intro.AddComponent<GamepadMenu> ();
		pad.guiObject = gui.gameObject;
		pad.menuItems = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject item = GameObject.Find (items [i]);
			item.transform.parent = intro.transform;
			item.AddComponent<MeshRenderer> ();
			item.AddComponent<MainMenuItem> ().whichButton = which [i];
			pad.menuItems [i] = item;
		}
		// Index 0 to 2 in both button arrays stands for slots 1 to 3.
		pad.loadGameBtns = new[] { gui.Game1LoadButton, gui.Game2LoadButton, gui.Game3LoadButton };
		pad.newGameBtns = new[] { gui.Game1StartButton, gui.Game2StartButton, gui.Game3StartButton };
		pad.cancelBtn = GameObject.Find ("CancelButton");
		pad.acceptBtn = GameObject.Find ("ConfirmButton");
		menuCam cam = Camera.main.gameObject.AddComponent<menuCam> ();
		cam.cursor = new GameObject ("cursor").transform;
	}

	[Fact]
	public void DesktopMenuByGamepadRollsTheCreditsAndStartsANewGame ()
	{
		Fresh.Engine ();
		Singleton.spawnedDoodle = false;
		Singleton.gamestick = false;
		EngineHost.SetJoystickNames ("pad");
		EngineHost.LoadScene ("menu");
		Singleton.controls = "gamepad";
		MainMenuGui gui = (MainMenuGui)Object.FindObjectOfType (typeof(MainMenuGui));
		EngineHost.Build (() => AddDesktopMenu (gui));
		EngineHost.Step (2);
		Transform credits = gui.creditsScroller.transform;

		// Each push is followed by a frame at rest so the two pushes count as two moves: from the
		// first item, two steps down reach the third, creditsPg.
		EngineHost.SetAxis ("VerticalJoy", -1f);
		EngineHost.Step ();
		EngineHost.SetAxis ("VerticalJoy", 0f);
		EngineHost.Step ();
		EngineHost.SetAxis ("VerticalJoy", -1f);
		EngineHost.Step ();
		EngineHost.SetAxis ("VerticalJoy", 0f);
		EngineHost.Step ();
		Assert.Equal ("menuCredits", Camera.main.GetComponent<menuCam> ().currentSelected);
		// Confirming on the credits item shows the back button panel and sets the scroller moving,
		// more than 0.9 along z within one second.
		EngineHost.TapButton ("Fire1Joy");
		EngineHost.Step ();
		Assert.True (gui.backButtonPanel.enabled);
		Vector3 start = credits.position;
		EngineHost.Run (1f);
		Assert.True (credits.position.z - start.z > 0.9f);

		// Backing out hides the panel, stops the scroller with a zero moveSpeed and returns
		// MainMenu to "mainMenu".
		EngineHost.TapButton ("JoyNo");
		EngineHost.Step (2);
		Assert.False (gui.backButtonPanel.enabled);
		Assert.Equal (Vector3.zero, credits.GetComponent<CreditScroller> ().moveSpeed);
		Assert.Equal ("mainMenu", GameObject.Find ("introMenu").GetComponent<MainMenu> ().currentState);

		// Leaving the credits puts the selection back on the first item, so the next confirm opens
		// the new game page.
		Assert.Equal ("menuNewGame", Camera.main.GetComponent<menuCam> ().currentSelected);
		EngineHost.TapButton ("Fire1Joy");
		EngineHost.Step (2);
		// With no save files the confirmed new game lands on save0.bps, as the last assert checks.
		EngineHost.TapButton ("JoyYes");
		EngineHost.Step ();
		Assert.Empty (EngineHost.Exceptions);
		GoOn ();
		Assert.Equal ("homeGarden", Application.loadedLevelName);
		Assert.Equal ("save0.bps", Singleton.thisSaveFile);
	}

	[Fact]
	public void DesktopMenuByMouseRollsTheCreditsAndQuits ()
	{
		Fresh.Engine ();
		MainMenuGui gui = Menu ();
		EngineHost.Build (() => AddDesktopMenu (gui));
		EngineHost.SetMousePosition (new Vector3 (400f, 500f, 0f));
		EngineHost.Step (2);
		GameObject credits = GameObject.Find ("creditsPg");
		// The mouse events are sent straight to creditsPg, so the test does not depend on what
		// lies under the cursor.
		credits.SendMessage ("OnMouseEnter");
		EngineHost.Step ();
		Assert.Equal ("menuCredits", Camera.main.GetComponent<menuCam> ().currentSelected);
		credits.SendMessage ("OnMouseDown");
		EngineHost.Run (1f);
		Assert.True (gui.creditsScroller.transform.position.z > -149.1f);
		Assert.Equal ("menuCredits", GameObject.Find ("introMenu").GetComponent<MainMenu> ().currentState);

		// The back button stops the scroller, which had been moving for a second, and the exit
		// button then asks the host application to quit.
		Scenes.Click ("MainMenuBackButton");
		Assert.Equal (Vector3.zero, gui.creditsScroller.GetComponent<CreditScroller> ().moveSpeed);
		Scenes.Click ("ExitGameButton");
		Assert.True (Application.quitRequested);
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>"menu_touch": the same NGUI menu, with the New Game item as a lever on "introMenu_touch".</summary>
	static void BuildTouchMenu ()
	{
		Scenes.BuildMenu (null);
		MainMenuGui gui = (MainMenuGui)Object.FindObjectOfType (typeof(MainMenuGui));
		// Renamed so the test can find the MainMenu_touch it adds here by the name
		// "introMenu_touch".
		gui.menuObject.name = "introMenu_touch";
		gui.menuObject.AddComponent<MainMenu_touch> ();
		GameObject lever = GameObject.Find ("newGamePg");
		// Lever and camera both sit at x = y = 0, 5 units apart on z, where the test's
		// centre-of-screen touches aim.
		lever.transform.position = new Vector3 (0f, 0f, -5f);
		TouchableItem touch = lever.AddComponent<TouchableItem> ();
		touch.touchRotate = true;
		touch.useTouchY = true;
		// The lever turns about z up to 90 degrees; a turn of at least 45 on release activates it,
		// as the 40-degree pull in the test shows by staying shut.
		touch.maxRotation = new Vector3 (0f, 0f, 90f);
		touch.activeRotation = 45f;
		DragMenuItem drag = lever.AddComponent<DragMenuItem> ();
		// The lever works only in menu state 1 and, once pulled far enough, moves the menu to
		// state 2, the new game page.
		drag.myActiveState = 1;
		drag.menuDestination = 2;
		Camera.main.transform.position = new Vector3 (0f, 0f, -10f);
		Camera.main.gameObject.AddComponent<menuCam> ();
	}

	[Fact]
	public void TouchMenuLeverOpensNewGameAndBackReturnsToTheFront ()
	{
		Fresh.Engine ();
		Menu ();
		EngineHost.RegisterScene ("menu_touch", BuildTouchMenu);
		Application.LoadLevel ("menu_touch");
		// 6.5 seconds are run so the intro has brought the menu to state 1, which the lever needs.
		EngineHost.Run (6.5f);
		MainMenu_touch touchMenu = GameObject.Find ("introMenu_touch").GetComponent<MainMenu_touch> ();
		Assert.Equal (1, touchMenu.currentState);

		Vector2 center = new Vector2 (Screen.width / 2, Screen.height / 2);
		TouchableItem lever = GameObject.Find ("newGamePg").GetComponent<TouchableItem> ();
		lever.useTouchY = !(lever.useTouchX = true); // pulled sideways 20 twice: 40, short of 45, lets go shut
		EngineHost.SetTouches (new Touch (center, Vector2.zero, TouchPhase.Began));
		EngineHost.Step ();
		for (int i = 0; i < 2; i++) {
			EngineHost.SetTouches (new Touch (center, new Vector2 (20f, 0f), TouchPhase.Moved));
			EngineHost.Step ();
		}
		// Two sideways moves of 20 give 40 degrees, checked to three decimals.
		Assert.Equal (40f, lever.transform.eulerAngles.z, 3);
		EngineHost.SetTouches (new Touch (center, Vector2.zero, TouchPhase.Ended));
		// Let go short of 45 degrees, the lever falls back and the state stays 1.
		EngineHost.Step (2);
		Assert.Equal (1, touchMenu.currentState);
		lever.useTouchX = !(lever.useTouchY = true);
		EngineHost.SetTouches (new Touch (center, Vector2.zero, TouchPhase.Began));
		EngineHost.Step ();
		// A single upward move of 60 passes 45 degrees, so on release the menu moves to state 2,
		// whose page shows slot 1 empty.
		EngineHost.SetTouches (new Touch (center, new Vector2 (0f, 60f), TouchPhase.Moved));
		EngineHost.Step ();
		EngineHost.SetTouches (new Touch (center, Vector2.zero, TouchPhase.Ended));
		EngineHost.Step ();
		Assert.Equal (2, touchMenu.currentState);
		Assert.Equal ("EMPTY", Text ("Game1EmptyLabel"));

		Scenes.Click ("MainMenuBackButton");
		// MainMenuBackButton brings the touch menu back to its Front state.
		Assert.Equal (MainMenu_touch.MenuState.Front, touchMenu.currentState);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void SaveThenLoadOfASlotGivesBackTheProgressAndTheAccount ()
	{
		Fresh.Engine ();
		Menu ();
		Singleton.sparks = 345;
		Singleton.weaponInventory = new List<GameObject> { Part ("gun_basic"), Part ("gun_spread") };
		Singleton.wingInventory = new List<GameObject> { Part ("wing_basic") };
		Singleton.noseInventory = new List<GameObject> { Part ("nose_basic") };
		Singleton.upgradeLevels = new Dictionary<string, int> { { "gun_spread", 2 } };
		Singleton.currentWeap1 = 1;
		// Mission 4's high score and name are both checked after the load, so both must be part of
		// the saved data.
		Singleton.allMissions [4].highScore = 900;
		Singleton.allMissions [4].mName = "The Owls";
		Singleton.groundQuests = new bool[15];
		Singleton.groundQuests [2] = true;
		Singleton.keyboardTutorials = new bool[] { false, true, false, false, false, true };
		Singleton.campaignScene = "entrino_spring1";
		Singleton.doodleCampaignPlacing = new Vector3 (1f, 2f, 3f);
		Singleton.farthestInfWave = 9;
		Singleton.bestInfSparks = 70;
		Singleton.totalInfPlays = 6;
		Singleton.campaignUnlocked = true;
		Singleton.trophyList = new List<string> { "trophy_cup" };
		Singleton.tokens = 4;
		AcheivementList.acheivementUnlocked = new bool[] { true, false, true };
		Singleton.controls = "gamepad";
		Singleton.soundVolume = 0.5f;
		Singleton.sensitivity = 8;
		Singleton.inkMultiplier = 2;
		SaveLoad.Save ("save2.bps");

		// The chained assignment zeroes all five counters at once; each value below is set away
		// from its saved one so a passing assert proves it was read back.
		Singleton.sparks = Singleton.currentWeap1 = Singleton.farthestInfWave = Singleton.bestInfSparks = Singleton.totalInfPlays = 0;
		Singleton.weaponInventory = new List<GameObject> ();
		Singleton.upgradeLevels = new Dictionary<string, int> ();
		Singleton.allMissions [4].highScore = 0;
		Singleton.groundQuests = new bool[15];
		Singleton.keyboardTutorials = new bool[6];
		Singleton.doodleCampaignPlacing = Vector3.zero;
		Singleton.campaignUnlocked = false;
		Singleton.trophyList = new List<string> ();
		Singleton.tokens = Singleton.sensitivity = Singleton.inkMultiplier = 0;
		AcheivementList.acheivementUnlocked = new bool[3];
		Singleton.controls = "mouse";
		Singleton.soundVolume = 1f;
		// Load and LoadAccount are both called; between them they must restore every value set
		// before the save.
		SaveLoad.Load ("save2.bps");
		SaveLoad.LoadAccount ();

		Assert.Equal (345, Singleton.sparks);
		Assert.Equal (new[] { "gun_basic", "gun_spread" }, Singleton.weaponInventory.Select (p => p.name));
		Assert.Equal ("wing_basic", Singleton.wingInventory.Single ().name);
		Assert.Equal ("nose_basic", Singleton.noseInventory.Single ().name);
		Assert.Equal (2, Singleton.upgradeLevels ["gun_spread"]);
		Assert.Equal (1, Singleton.currentWeap1);
		Assert.Equal (900, Singleton.allMissions [4].highScore);
		Assert.Equal ("The Owls", Singleton.allMissions [4].mName);
		Assert.True (Singleton.groundQuests [2]);
		Assert.Equal (new[] { false, true, false, false, false, true }, Singleton.keyboardTutorials);
		Assert.Equal ("entrino_spring1", Singleton.campaignScene);
		Assert.Equal (new Vector3 (1f, 2f, 3f), Singleton.doodleCampaignPlacing);
		Assert.Equal (9, Singleton.farthestInfWave);
		Assert.Equal (70, Singleton.bestInfSparks);
		Assert.Equal (6, Singleton.totalInfPlays);
		Assert.True (Singleton.campaignUnlocked);
		Assert.Equal ("trophy_cup", Singleton.trophyList.Single ());
		Assert.Equal (4, Singleton.tokens);
		Assert.Equal (new[] { true, false, true }, AcheivementList.acheivementUnlocked);
		Assert.Equal ("gamepad", Singleton.controls);
		Assert.Equal (0.5f, Singleton.soundVolume);
		Assert.Equal (8, Singleton.sensitivity);
		Assert.Equal (2, Singleton.inkMultiplier);
		// Although campaignScene is "entrino_spring1", a load sets the next level to "homeGarden".
		Assert.Equal ("homeGarden", Singleton.levelToLoad);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (0, 1)]
	[InlineData (3, 3)]
	public void AccountInkMultiplierOfZeroOrLessLoadsAsOne (int saved, int loaded)
	{
		Fresh.Engine ();
		// The account file is written into the CloudSaves folder, which must exist first.
		Directory.CreateDirectory (Cloud (""));
		Singleton.inkMultiplier = saved;
		SaveLoad.SaveAccount ();
		// Seven differs from both saved values, so the result shows what was read: a saved 0
		// becomes 1 and a saved 3 stays 3.
		Singleton.inkMultiplier = 7;
		SaveLoad.LoadAccount ();
		Assert.Equal (loaded, Singleton.inkMultiplier);
	}

	[Fact]
	public void SavedWindowAndQualitySettingsLoadBack ()
	{
		Fresh.Engine ();
		Singleton.windowed = false;
		Singleton.qualitySet = 1;
		SaveLoad.SaveSettings ();
		// Both settings are changed after saving so the load must bring back false and 1.
		Singleton.windowed = true;
		Singleton.qualitySet = 2;
		SaveLoad.LoadSettings ();
		Assert.False (Singleton.windowed);
		Assert.Equal (1, Singleton.qualitySet);
	}

	[Fact]
	public void AMissingSlotIsReportedAndChangesNothing ()
	{
		Fresh.Engine ();
		Menu ();
		Singleton.sparks = 5;
		// Null marks that a failed load leaves levelToLoad untouched.
		Singleton.levelToLoad = null;
		SaveLoad.Load ("save1.bps");
		SaveLoad.LoadAccount ();
		// Both the missing slot and the missing account are only logged; sparks stay at 5 and
		// nothing throws.
		Assert.Contains ("Cannot load FILE, File does not exist.", EngineHost.Log);
		Assert.Contains ("Account FILE Missing", EngineHost.Log);
		Assert.Equal (5, Singleton.sparks);
		Assert.Null (Singleton.levelToLoad);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void AnOldSaveWithoutListsKeepsTrophiesAndGivesEachTutorialSetItsOwnArray ()
	{
		Fresh.Engine ();
		Menu ();
		MemoryStream m = new MemoryStream ();
		// A SaveData with only sparks set is serialized and stored as Base64 text, the same form
		// Load reads from the slot file.
		new SaveDataSerializer ().Serialize (m, new ProtoLibrary.SaveData { sparks = 12 });
		File.WriteAllText (Cloud ("save0.bps"), System.Convert.ToBase64String (m.ToArray ()));
		Singleton.trophyList = new List<string> { "trophy_cup" };
		Singleton.weaponInventory = new List<GameObject> { Part ("gun_basic") };

		SaveLoad.Load ("save0.bps");
		Assert.Equal (12, Singleton.sparks);
		// With no lists in the file, trophies keep their current value while the weapon inventory
		// is emptied.
		Assert.Equal ("trophy_cup", Singleton.trophyList.Single ());
		Assert.Empty (Singleton.weaponInventory);
		// Setting one mouse tutorial flag must leave the keyboard and touch flags false, which
		// holds only if the load gave each set its own array.
		Singleton.mouseTutorials [0] = true;
		Assert.False (Singleton.keyboardTutorials [0]);
		Assert.False (Singleton.touchTutorials [0]);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void SavedPlayTimeGrowsOnlyByTheTimeSinceTheLastSaveOrLoad ()
	{
		Fresh.Engine ();
		Menu ();
		// Time counting starts here; from 100: +10 gives 110 at the first save, +10 gives 120 at
		// the second, the next 10 is dropped by the load, and +5 gives 125.
		Singleton.TimePlayed ();
		Singleton.totalTimePlayed = 100f;
		EngineHost.Run (10f);
		SaveLoad.Save ("save0.bps");
		EngineHost.Run (10f);
		SaveLoad.Save ("save0.bps");
		EngineHost.Run (10f); // not in this slot
		SaveLoad.Load ("save0.bps");
		EngineHost.Run (5f);
		SaveLoad.Save ("save0.bps");
		// Only the play time is kept; the other outputs are discarded.
		SaveLoad.LoadConsoleSaveData ("save0.bps", out float time, out int _, out int _, out int _, out string _, out Vector3 _, out int _, out int _, out int _, out int _);
		// The ±0.1 range allows for frame timing.
		Assert.InRange (time, 124.9f, 125.1f);
	}

	[Fact]
	public void CloudCopiesPushOnlyFilesOver1200BytesAndPullOnlyNewerFiles ()
	{
		Fresh.Engine ();
		string local = Application.persistentDataPath + "/";
		Directory.CreateDirectory (local);
		Directory.CreateDirectory (Cloud (""));
		System.DateTime then = new System.DateTime (2020, 1, 1);
		// The files hold only 'a' characters, so their length in characters equals their size in
		// bytes.
		File.WriteAllText (local + "big.bps", new string ('a', 1201));
		File.WriteAllText (local + "small.bps", new string ('a', 1200));
		File.WriteAllText (Cloud ("big.bps"), "old");
		File.SetLastWriteTime (Cloud ("big.bps"), System.DateTime.Now.AddDays (1)); // pushed over even a newer copy
		// Only the 1201-byte file is pushed, and it replaces the cloud copy even though that copy
		// is newer; the 1200-byte file stays local.
		SaveLoad.CopyToCloudDirectory ();
		Assert.Equal (1201, File.ReadAllText (Cloud ("big.bps")).Length);
		Assert.False (File.Exists (Cloud ("small.bps")));

		foreach (string name in new[] { "newer", "equal", "older", "new" })
			File.WriteAllText (Cloud (name + ".bps"), "cloud");
		foreach (string name in new[] { "newer", "equal", "older" })
			File.WriteAllText (local + name + ".bps", "local");
		File.SetLastWriteTime (Cloud ("newer.bps"), then.AddDays (1));
		File.SetLastWriteTime (local + "newer.bps", then);
		File.SetLastWriteTime (Cloud ("equal.bps"), then);
		File.SetLastWriteTime (local + "equal.bps", then);
		File.SetLastWriteTime (Cloud ("older.bps"), then);
		File.SetLastWriteTime (local + "older.bps", then.AddDays (1));
		// Pulling replaces a local file only when the cloud copy is newer, and copies files that
		// exist only in the cloud; equal or older cloud copies leave the local text in place.
		SaveLoad.CopyFromCloudDirectory ();
		Assert.Equal (new[] { "cloud", "local", "local", "cloud" }, new[] { "newer", "equal", "older", "new" }.Select (n => File.ReadAllText (local + n + ".bps")));
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>The console as a scene holds it: the input field and the controller on one object, its text list, its tween.</summary>
	static UIInput Console ()
	{
		GameObject go = new GameObject ("console");
		UIInput input = go.AddComponent<UIInput> ();
		ConsoleController console = go.AddComponent<ConsoleController> ();
		console.consoleInput = input;
		console.textList = new GameObject ("consoleText").AddComponent<UITextList> ();
		console.textList.gameObject.AddComponent<UILabel> ();
		// A high limit keeps earlier lines in the list, which Type relies on when it cuts off the
		// text that was already there.
		console.textList.maxEntries = 1000;
		console.consoleTween = go.AddComponent<TweenPosition> ();
		// The tween starts disabled, as the console is closed until opened.
		console.consoleTween.enabled = false;
		return input;
	}

	/// <summary>Types a line into the console (the field taking the focus as a click gives it) and returns what it printed.</summary>
	static string Type (UIInput input, string line)
	{
		string before = GameObject.Find ("consoleText").GetComponent<UILabel> ().text;
		input.selected = true;
		// The trailing newline submits the line, as Enter would.
		input.SendMessage ("OnInput", line + "\n");
		EngineHost.Step ();
		// Assumes the label text only grows; if earlier lines were dropped, the Substring would no
		// longer start at the new output.
		return GameObject.Find ("consoleText").GetComponent<UILabel> ().text.Substring (before.Length);
	}

	static UIInput OpenConsole ()
	{
		UIInput input = null;
		EngineHost.Build (() => input = Console ());
		EngineHost.Step ();
		// The period key opens the console and gives the field focus, which the assert checks.
		EngineHost.TapKey (KeyCode.Period);
		EngineHost.Step (2);
		Assert.True (input.selected);
		return input;
	}

	[Fact]
	public void ConsoleOnTheMenuListsTheSlotsAndResetsTheAccount ()
	{
		Fresh.Engine ();
		Menu ();
		// The slot saved to save0.bps is reported as "Save File 1".
		PlaySlot ("save0.bps", 120, 7, "entrino_spring1");
		Singleton.tokens = 3;
		SaveLoad.SaveAccount ();
		UIInput input = OpenConsole ();

		// This command prints the command list, which includes the /ganims help line.
		Assert.Contains ("/ganims # - Gives # number of ink", Type (input, "/sorryaboutthesavefiles"));
		string info = Type (input, "/accountinfo");
		Assert.Contains ("Save File 1: Filled", info);
		Assert.Contains ("Ink: 120\nTokens: 3", info);
		Assert.Contains ("Last Level: entrino_spring1", info);
		Assert.Contains ("Weapon Count: 2", info);
		Assert.Contains ("Save File 2: Empty", info);
		// A number after /accountinfo picks one slot; only 1 to 3 are accepted.
		Assert.Contains ("Save File 3: Empty", Type (input, "/accountinfo 3"));
		Assert.Contains ("Save files are between 1 and 3", Type (input, "/accountinfo 4"));
		Assert.Contains ("Cannot load save file info in menu", Type (input, "/saveinfo"));
		Assert.Contains ("Invalid command", Type (input, "/flyme"));
		// On the menu, /ganims leaves sparks unchanged.
		int sparks = Singleton.sparks;
		Type (input, "/ganims 50");
		Assert.Equal (sparks, Singleton.sparks);

		// Sent without Type, which reads the printed text afterwards; the reset deletes the slot
		// and account files and loads "menu" again.
		input.selected = true;
		input.SendMessage ("OnInput", "/resetaccount\n");
		EngineHost.Step ();
		Assert.False (File.Exists (Cloud ("save0.bps")));
		Assert.False (File.Exists (Cloud ("account.bps")));
		Assert.Equal ("menu", Application.loadedLevelName);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void ConsoleInALevelGivesInkAndCheatsAndShowsTheSave ()
	{
		Fresh.Engine ();
		EngineHost.RegisterScene ("level", () => { });
		EngineHost.LoadScene ("level");
		UIInput input = OpenConsole ();
		Singleton.sparks = 10;
		Singleton.deltaSparks = 0;
		Singleton.farthestInfWave = 3;
		Singleton.unlockAllMissions = false;
		Singleton.doodleCampaignPlacing = new Vector3 (1f, 2f, 3f);
		Singleton.trophyList = new List<string> ();
		Singleton.groundQuests = new bool[] { true, false };
		Singleton.currentShip = new[] { Part ("gun_basic"), null, Part ("nose_basic"), Part ("wing_basic") };

		Type (input, "/ganims 50");
		Type (input, "/ganims");
		// 10 + 50 + 1000 = 1060: a bare /ganims adds a default of 1000, and deltaSparks collects
		// both gifts, 1050.
		Assert.Equal (1060, Singleton.sparks);
		Assert.Equal (1050, Singleton.deltaSparks);
		Type (input, "/theremightbeacowlevel");
		Assert.True (Singleton.unlockAllMissions);
		// The first use raises the wave from 3 to 70; a second use, with the wave already at 70,
		// prints a refusal.
		Assert.Contains ("Setting infinite wave to 70", Type (input, "/seventyisthenewsixty"));
		Assert.Contains ("Nah brah", Type (input, "/seventyisthenewsixty"));
		Assert.Equal (70, Singleton.farthestInfWave);
		string info = Type (input, "/saveinfo");
		Assert.Contains ("Last Postion: (1,2,3)", info);
		// The null second ship entry prints as an empty weapon name; entries 0 and 1 are weapons,
		// 3 wings and 2 the nose.
		Assert.Contains ("Weapon 1: gun_basic\nWeapon 2: \nWings: wing_basic\nNose: nose_basic", info);
		// Each ground quest flag is printed as Complete or Incomplete after its mission's name.
		Assert.Contains ("Training On The Rocks: Complete\nThe Battleship: Incomplete", info);
		// In a level, /resetaccount is refused.
		Assert.Contains ("Cannot clear saves in game", Type (input, "/resetaccount"));
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData ("/tokenup 5", 5)]
	[InlineData ("/tokenup -3", -3)]
	[InlineData ("/tokenup", 10)]
	[InlineData ("/tokenup 0", 10)]
	[InlineData ("/tokenup lots", 10)]
	public void ConsoleTakesTheNumberAfterTheCommandAndZeroOrNoneMeansTheDefault (string line, int added)
	{
		Fresh.Engine ();
		EngineHost.RegisterScene ("level", () => { });
		EngineHost.LoadScene ("level");
		UIInput input = OpenConsole ();
		Singleton.tokens = 1;
		// Tokens start at 1, so the cases end at 6, -2 or 11; a missing, zero or non-numeric
		// argument adds the default of 10.
		Assert.Contains ("Adding " + added + " tokens!", Type (input, line));
		Assert.Equal (1 + added, Singleton.tokens);
	}
}
