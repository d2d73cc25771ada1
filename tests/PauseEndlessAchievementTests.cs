// Tests of jobs 5 (pause menu and settings), 14 (endless mode) and 15 (achievements and trophies).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Builds each scene in code, loads it through EngineHost, steps frames or seconds, and then checks
/// Singleton statics and scene objects for the pause menu, endless waves, drops, achievements and
/// trophy displays. Boot must run first: it takes a fresh engine, passes through the menu, resets
/// the flags, runs a test's setup and then loads the level its builder describes. The builders
/// share two statics. Button fills the buttons map that Click and the tests read, and root is the
/// engine folder under which the save-file checks look. Most tests end by asserting that EngineHost
/// recorded no exceptions while the frames ran.
/// </summary>
public class PauseEndlessAchievementTests
{
	/// <summary>
	/// Keyed by GameObject name and never cleared, so a later Button with the same name replaces
	/// the entry, and Click always reaches the most recently built object.
	/// </summary>
	static readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Set only by Boot. The save-file assertions look for Data/CloudSaves/save1 under this folder,
	/// so tests that call Fresh.Engine directly must not read it.
	/// </summary>
	static string root;

	/// <summary>Starts the game in the menu (the Singleton), runs setup (statics, assets the level relies on), then loads a level built by build.</summary>
	static void Boot (string level, System.Action build, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, System.Action setup = null)
	{
		root = Fresh.Engine ();
		// The platform is set before any scene loads, so the menu and the level both start under
		// the chosen one; Android cases change which endless panel and drops appear.
		EngineHost.SetPlatform (platform);
		// Starting a mission or an endless run from the pause menu loads "customizer", as the
		// tests assert, so it is registered up front with only a tagged main camera.
		EngineHost.RegisterScene ("customizer", () => Go ("Main Camera", null).AddComponent<Camera> ().gameObject.tag = "MainCamera");
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		// These are reset after the menu's two frames, so each test starts outside flight,
		// customizing and mid-flight, on slot "save1", which the save-file checks look for.
		Singleton.flight = Singleton.customize = Singleton.midFlight = false;
		Singleton.beta = false;
		Singleton.thisSaveFile = "save1";
		// This is a static on PauseMenuGui, so it keeps its value from one test to the next unless
		// it is cleared here.
		PauseMenuGui.needsPauseButtonTween = false;
		// Setup runs after the resets and before the level is registered and loaded, so the waves,
		// tokens and assets it sets are in place when the level's objects start.
		if (setup != null)
			setup ();
		// The builder is registered under the level's name, and the single step after LoadLevel
		// runs it and gives the new objects their first frame.
		EngineHost.RegisterScene (level, build);
		Application.LoadLevel (level);
		EngineHost.Step ();
	}

	static GameObject Go (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		// Only a given parent is set, so a null parent leaves the object at the scene root.
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	static UISprite Sprite (string name, Transform parent, bool collider = false)
	{
		GameObject go = Go (name, parent);
		// BuildPauseMenu asks for the collider only on its three fade sprites.
		if (collider)
			go.AddComponent<BoxCollider> ();
		return go.AddComponent<UISprite> ();
	}

	static UILabel Label (string name, Transform parent)
	{
		return Go (name, parent).AddComponent<UILabel> ();
	}

	static T Tween<T> (string name, Transform parent) where T : UITweener
	{
		T tween = Go (name, parent).AddComponent<T> ();
		// The tween is disabled so it does not play on creation. The code under test starts it,
		// and the short 0.2 s duration lets the tests' step counts finish it.
		tween.enabled = false;
		tween.duration = 0.2f;
		return tween;
	}

	/// <summary>A panel that slides from off screen (y 800) to y 0 when its tween plays forward.</summary>
	static TweenPosition Slide (string name, Transform parent)
	{
		TweenPosition tween = Tween<TweenPosition> (name, parent);
		// Both the start point and the current position are set to y 800, so the panel stays off
		// screen until its tween plays forward.
		tween.from = tween.transform.localPosition = new Vector3 (0f, 800f, 0f);
		tween.to = Vector3.zero;
		return tween;
	}

	static bool Shown (TweenPosition panel)
	{
		// True only once the panel rests at its tween's end point, y 0. A panel still at y 800 or
		// partway through its slide counts as hidden.
		return panel.transform.localPosition == Vector3.zero;
	}

	static GameObject Button (string name, Transform parent, bpuGUI target, string message = "Click")
	{
		GameObject go = Go (name, parent);
		go.AddComponent<BoxCollider> ();
		UIButton button = go.AddComponent<UIButton> ();
		// A click is forwarded to target as this message. The pause menu rewrites it on grid
		// cells, for example to LevelLoadClick, NoClick or SketchClick, as the first test checks.
		button.buttonTarget = target;
		button.buttonMessage = message;
		// The Background sprite child is the one that GetComponentInChildren<UISprite> finds for
		// MenuButton, because Button puts no sprite on the button object itself.
		Sprite ("Background", go.transform);
		Label ("Label", go.transform);
		// Registered under the name that the theory data and Click use, such as "MainMenuButton"
		// or "TryInfiniteButton".
		buttons [name] = go;
		return go;
	}

	static UISlider Slider (string name, Transform parent, bpuGUI target)
	{
		UISlider slider = Go (name, parent).AddComponent<UISlider> ();
		slider.sliderTarget = target;
		return slider;
	}

	static void Click (string button)
	{
		// This sends OnClick the way the UI would and steps one frame so the handler's effects can
		// be seen. A name that was never built throws from the dictionary lookup.
		buttons [button].SendMessage ("OnClick");
		EngineHost.Step ();
	}

	/// <summary>The pause menu on "guiObject", as a level holds it, with two campaign cells and two sketch cells.</summary>
	static PauseMenuGui BuildPauseMenu ()
	{
		// Named "guiObject", the name a level holds its pause menu under, as the summary says;
		// every panel, fade and button below is parented to it.
		GameObject gui = Go ("guiObject", null);
		Transform r = gui.transform;
		PauseMenuGui p = gui.AddComponent<PauseMenuGui> ();
		// The tutorial component is present but disabled, so it takes no part in the frames these
		// tests step.
		gui.AddComponent<TutorialGui> ().enabled = false;
		p.theStore = gui.AddComponent<StoreGui> ();
		p.theStore.storeTween = Slide ("storePanel", r);

		GameObject menuButton = Button ("MenuButton", r, p);
		// MenuButton gets its own TweenPosition, held disabled, and a UIPanel. It is the button
		// every pause-menu test clicks first to open the menu.
		menuButton.transform.localPosition = new Vector3 (0f, 25f, 0f);
		p.pauseButtonTween = menuButton.AddComponent<TweenPosition> ();
		p.pauseButtonTween.enabled = false;
		p.pauseButton = menuButton.GetComponent<UIButton> ();
		p.menuButtonSprite = menuButton.GetComponentInChildren<UISprite> ();
		p.menuButtonPanel = menuButton.AddComponent<UIPanel> ();
		GameObject shop = Button ("ShopButton", r, p);
		p.shopButtonTween = shop.AddComponent<TweenPosition> ();
		p.shopButtonTween.enabled = false;
		p.shopButton = shop.GetComponent<UIButton> ();
		p.gamepadButtons = new UIButton[] { Button ("GamepadBack", r, p).GetComponent<UIButton> () };
		p.extraGraphic = new UISprite[] { Sprite ("extra", r) };

		// These three fades carry colliders, unlike the other sprites.
		p.fullScreenFade = Sprite ("fullScreenFade", r, true);
		p.quitFade = Sprite ("quitFade", r, true);
		p.sketchFade = Sprite ("sketchFade", r, true);
		p.sketchDetailSprite = Sprite ("sketchDetail", r);
		p.quitConfirmTween = Slide ("quitPanel", r);
		p.sketchDetailTween = Slide ("sketchDetailPanel", r);
		p.moreTokensTween = Slide ("moreTokensPanel", r);
		p.notEnoughTokensTween = Slide ("notEnoughTokensPanel", r);
		p.tokenConfirmTween = Slide ("tokenConfirmPanel", r);
		// Position, scale and alpha each sit on a separate object named "token". The endless test
		// identifies the shown panel by that name, so a shown tokenTweenPos reads as "token".
		p.tokenTweenPos = Slide ("token", r);
		p.tokenTweenScale = Tween<TweenScale> ("token", r);
		p.tokenTweenAlpha = Tween<TweenAlpha> ("token", r);
		p.pauseMenuTween = new TweenPosition[] { Slide ("pausePanel", r) };
		// The drag panels, sliders and most buttons are parented to this sliding panel, so they
		// move with it. The gamepad cursor test relies on MainMenuButton ending near world x 50
		// once the panel reaches y 0.
		Transform panel = p.pauseMenuTween [0].transform;

		p.flightDragPanel = Go ("flightDrag", panel).AddComponent<UIPanel> ();
		p.sketchDragPanel = Go ("sketchDrag", panel).AddComponent<UIPanel> ();
		// Scenes, names and sprite names are parallel arrays indexed like flightGridCells. The
		// cells start as cell0 and cell1, and the first test expects them renamed to the scenes,
		// mission1 and mission2.
		p.flightLevelScenes = new List<string> { "mission1", "mission2" };
		p.flightLevelNames = new string[] { "First Flight", "Second Flight" };
		p.flightSpriteNames = new string[] { "m1", "m2" };
		p.flightGridCells = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			GameObject cell = Button ("cell" + i, p.flightDragPanel.transform, p);
			for (int m = 1; m <= 3; m++)
				Sprite ("Medal_" + m, cell.transform);
			Label ("NameLabel", cell.transform);
			Label ("DescriptionLabel", cell.transform);
			p.flightGridCells [i] = cell;
		}
		// An empty array, so there are no endless cells to fill.
		p.infGridCells = new GameObject[0];
		p.sketchNames = new string[] { "sketchA", "sketchB" };
		// The sketch cells follow sketchNames in order. With trophyList holding only
		// "sketchB(Clone)", the first test expects NoClick on sketch0 and SketchClick on sketch1.
		p.sketchGridCells = new GameObject[] { Button ("sketch0", p.sketchDragPanel.transform, p), Button ("sketch1", p.sketchDragPanel.transform, p) };

		p.soundSlider = Slider ("soundSlider", panel, p);
		p.iosControlSlider = Slider ("iosSlider", panel, p);
		p.pcControlSlider = Slider ("pcSlider", panel, p);
		p.sensitivitySlider = Slider ("sensitivitySlider", panel, p);
		// The slider objects are the same GameObjects as the sliders above.
		p.iosSliderObject = p.iosControlSlider.gameObject;
		p.pcSliderObject = p.pcControlSlider.gameObject;
		p.sensitivitySliderObject = p.sensitivitySlider.gameObject;

		// ExitGameButton sits on the quit panel and ContinueInfiniteButton on the token confirm
		// panel. The other buttons sit on the pause panel.
		p.abortMissionButton = Button ("AbortMissionButton", panel, p);
		p.quitGameButton = Button ("ExitButton", panel, p);
		Button ("ExitGameButton", p.quitConfirmTween.transform, p);
		Button ("MainMenuButton", panel, p);
		p.homeGardenButton = Button ("HomeGardenButton", panel, p);
		p.continueInfiniteButton = Button ("TryInfiniteButton", panel, p);
		Button ("ContinueInfiniteButton", p.tokenConfirmTween.transform, p);
		p.storeButton = Button ("GetSparksButton", panel, p);
		p.highestWaveLabel = Label ("highestWave", panel);
		p.tokenLabel = Label ("tokens", panel);
		p.confirmWaveLabel = Label ("confirmWave", p.tokenConfirmTween.transform);
		p.errorLabel = Label ("error", r);
		p.errorSprite = Sprite ("errorSprite", r);
		// A 60-second clip named "missionSong".
		p.missionSong = new AudioClip ("missionSong", 60f);
		return p;
	}

	/// <summary>A walking level ("garden2") with its camera, NPC manager and pause menu; the player is placed as the game places him.</summary>
	static PauseMenuGui BootWalkingLevel (RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool customize = false, System.Action setup = null)
	{
		// The closure assigns p only when Boot's LoadLevel runs the builder, so the returned menu
		// is the one built inside "garden2".
		PauseMenuGui p = null;
		Boot ("garden2", () => {
			// This is set inside the builder, after Boot has reset customize to false, so the
			// level starts in the customizer state when asked.
			Singleton.customize = customize;
			Go ("Main Camera", null).AddComponent<Camera> ().tag = "MainCamera";
			// The NPC manager has an empty NPC array, so there are no NPCs to set up.
			Go ("NPCManager", null).AddComponent<NPCManager> ().allNPCs = new GameObject[0];
			p = BuildPauseMenu ();
		}, platform, setup);
		// spawnedDoodle is cleared before PrepareLevel, so the player is placed again for this
		// level; the two steps let that placement settle.
		Singleton.spawnedDoodle = false;
		Singleton.Instance.PrepareLevel ();
		EngineHost.Step (2);
		return p;
	}

	[Fact]
	public void PauseMenuPausesShowsMissionsAndSketchesSetsVolumeAndResumes ()
	{
		// The values are set in setup, before the level loads, so the menu's labels read "9" and
		// "3" when it opens.
		PauseMenuGui p = BootWalkingLevel (RuntimePlatform.LinuxPlayer, false, () => {
			Singleton.farthestInfWave = 9;
			Singleton.tokens = 3;
		});
		// Mission 1 has a high score of 5 and mission 2 has none, with both unlock flags off. The
		// first cell therefore shows all three medals and stays clickable, while the second shows
		// medal_empty with its button disabled.
		Singleton.allMissions [0].mScene = "mission1";
		Singleton.allMissions [0].highScore = 5;
		Singleton.allMissions [1].mScene = "mission2";
		Singleton.allMissions [1].highScore = 0;
		Singleton.unlockAllMissions = Singleton.campaignUnlocked = false;
		Singleton.trophyList = new List<string> { "sketchB(Clone)" };

		EngineHost.TapKey (KeyCode.Escape);
		// Twenty frames are enough for the 0.2 s slide to bring the pause panel to y 0.
		EngineHost.Step (20);
		Assert.True (PauseMenuGui.isPaused);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (Shown (p.pauseMenuTween [0]));
		GameObject played = p.flightGridCells [0], locked = p.flightGridCells [1];
		Assert.Equal (new[] { "mission1", "mission2" }, new[] { played.name, locked.name });
		Assert.Equal (new[] { "medal_bronze", "medal_silver", "medal_gold" }, new[] { 1, 2, 3 }.Select (m => played.transform.FindChild ("Medal_" + m).GetComponent<UISprite> ().spriteName));
		Assert.Equal ("LevelLoadClick", played.GetComponent<UIButton> ().buttonMessage);
		Assert.Equal ("medal_empty", locked.transform.FindChild ("Medal_1").GetComponent<UISprite> ().spriteName);
		Assert.False (locked.GetComponent<UIButton> ().enabled);
		Assert.Equal (new[] { "NoClick", "SketchClick" }, p.sketchGridCells.Select (c => c.GetComponent<UIButton> ().buttonMessage));
		Assert.Equal (new[] { "9", "3" }, new[] { p.highestWaveLabel.text, p.tokenLabel.text });

		// Each slider change gets its own step so its handler runs before the next one. The
		// expected results are a volume of 0.25, a sensitivity of 8 from 0.83, and "keyboard" from
		// the PC slider at 1.
		p.soundSlider.sliderValue = 0.25f;
		EngineHost.Step ();
		p.sensitivitySlider.sliderValue = 0.83f;
		EngineHost.Step ();
		p.pcControlSlider.sliderValue = 1f;
		EngineHost.Step ();
		Assert.Equal (new[] { 0.25f, 0.25f }, new[] { Singleton.soundVolume, AudioListener.volume });
		Assert.Equal (8, Singleton.sensitivity);
		Assert.Equal ("keyboard", Singleton.controls);
		// The volume is overwritten and then the account is loaded again; reading back 0.25 shows
		// the slider change was saved to the account.
		Singleton.soundVolume = 1f;
		SaveLoad.LoadAccount ();
		Assert.Equal (0.25f, Singleton.soundVolume);

		// Only sketch1 is collected, so its click opens the detail panel with the "_icon" sprite
		// of sketchB.
		p.sketchGridCells [1].SendMessage ("OnClick");
		EngineHost.Step (20);
		Assert.Equal ("sketchB_icon", p.sketchDetailSprite.spriteName);
		Assert.True (Shown (p.sketchDetailTween));

		// Escape resumes play even with the sketch detail still open, bringing the time scale back
		// to 1.
		EngineHost.TapKey (KeyCode.Escape);
		EngineHost.Step ();
		Assert.False (PauseMenuGui.isPaused);
		Assert.Equal (1f, Time.timeScale);

		// Clicking the played cell goes to the customizer with mission1 queued, and it records
		// garden2, the level being left, as lastExpLevel.
		played.SendMessage ("OnClick");
		EngineHost.Step ();
		Assert.Equal ("customizer", Application.loadedLevelName);
		Assert.Equal ("mission1", Singleton.missionScene);
		Assert.Equal ("garden2", Singleton.lastExpLevel);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ThePauseKeyWhileAnotherScreenHasStoppedTimeLeavesTheClosedMenuAndTheTimeAlone (bool gamepad)
	{
		BootWalkingLevel ();
		Singleton.controls = gamepad ? "gamepad" : "keyboard";
		// The menu is closed here, so with time already at 0 the pause key must neither open the
		// menu nor restore the time scale.
		Time.timeScale = 0f;	// another screen has stopped play
		if (gamepad) {
			// Joystick names are set so a pad counts as connected and JoyPause is read as input.
			EngineHost.SetJoystickNames ("pad");
			EngineHost.TapButton ("JoyPause");
		}
		else
			EngineHost.TapKey (KeyCode.Escape);
		EngineHost.Step (2);
		Assert.False (PauseMenuGui.isPaused);
		Assert.Equal (0f, Time.timeScale);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData ("MainMenuButton", "menu", false)]
	[InlineData ("HomeGardenButton", "homeGarden", false)]
	[InlineData ("AbortMissionButton", "homeGarden", true)]
	[InlineData ("ExitGameButton", null, false)]
	public void PauseMenuLeavesAsItsButtonSaysAndSaves (string button, string level, bool inCustomizer)
	{
		BootWalkingLevel (RuntimePlatform.LinuxPlayer, inCustomizer);
		// Home garden and abort both lead to lastExpLevel, so it is set to the level the data
		// expect. A null level marks ExitGameButton, which requests a quit instead.
		Singleton.lastExpLevel = "homeGarden";
		Click ("MenuButton");
		// The menu is opened first with Click, because these buttons sit on panels that the menu
		// shows. The ten steps allow for saving and the level load.
		buttons [button].SendMessage ("OnClick");
		EngineHost.Step (10);
		// Every way out saves to the save1 file under root before leaving.
		Assert.True (File.Exists (Path.Combine (root, "Data", "CloudSaves", "save1")));
		if (level == null)
			Assert.True (Application.quitRequested);
		else {
			Assert.Equal (level, Application.loadedLevelName);
			Assert.Equal (1f, Time.timeScale);
			Assert.False (PauseMenuGui.isPaused || Singleton.customize);
		}
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void TheGuiPauseMenuStartsUpWithSoundAndItsQuitPageHasOneBackButton ()
	{
		Fresh.Engine ();
		PauseMenu menu = null;
		// The builder assigns the seven-entry mainMenuSizes array that the IMGUI PauseMenu is
		// given before its first frame.
		EngineHost.Build (() => (menu = Go ("pauseMenu", null).AddComponent<PauseMenu> ()).mainMenuSizes = new Vector2[7]);
		EngineHost.Step ();
		// Starting up on save1 must leave the audio listener unpaused.
		menu.MakeStartup ("save1");
		Assert.False (AudioListener.pause);
		menu.EndStartup ();
		// Pause is sent as a message, and then the "quit" GUI button is clicked. The quit page
		// must draw its question and exactly one "back" button.
		menu.SendMessage ("Pause");
		EngineHost.Click ("quit");
		EngineHost.Step (2);
		Assert.Contains (EngineHost.GuiDraws, d => d.text == "Really quit?");
		Assert.Single (EngineHost.GuiDraws, d => d.text == "back");
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void TheGamepadCursorPressesOnlyTheButtonUnderIt ()
	{
		BootWalkingLevel ();
		Click ("MenuButton");
		// Twenty frames let the pause panel finish its slide to y 0 before the cursor is aimed.
		EngineHost.Step (20);
		EngineHost.SetJoystickNames ("pad");
		Singleton.controls = "gamepad";
		// The UI raycast uses the main camera for the cursor's ray.
		UICamera.currentCamera = Camera.main;
		GamepadCursorController cursor = Go ("cursor", null).AddComponent<GamepadCursorController> ();
		cursor.cursorSprite = Sprite ("cursorSprite", cursor.transform);
		cursor.raycastLocation = Go ("cursorPoint", null).transform;
		buttons ["MainMenuButton"].transform.localPosition = new Vector3 (50f, 0f, 0f); // on the pause panel, which slides to 0
		cursor.raycastLocation.position = new Vector3 (50f, 0f, -5f); // over the button
		EngineHost.Step ();
		// The cursor is moved off the button before the press. A fire press over nothing must not
		// trigger the button that was hovered earlier, so the level stays garden2.
		cursor.raycastLocation.position = new Vector3 (500f, 0f, -5f); // off it, onto nothing
		EngineHost.Step ();
		EngineHost.TapButton ("Fire1Joy");
		EngineHost.Step (10);
		Assert.Equal ("garden2", Application.loadedLevelName);
		// With the cursor back over MainMenuButton, the same press loads the menu.
		cursor.raycastLocation.position = new Vector3 (50f, 0f, -5f);
		EngineHost.Step ();
		EngineHost.TapButton ("Fire1Joy");
		EngineHost.Step (10);
		Assert.Equal ("menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData (1, RuntimePlatform.LinuxPlayer, false, "token")]
	[InlineData (0, RuntimePlatform.LinuxPlayer, false, "notEnoughTokensPanel")]
	[InlineData (0, RuntimePlatform.Android, false, "moreTokensPanel")]
	[InlineData (0, RuntimePlatform.Android, true, "notEnoughTokensPanel")]
	public void EndlessEntrySpendsATokenOnlyWhenThereIsOne (int tokens, RuntimePlatform platform, bool beta, string shown)
	{
		// farthestInfWave 7 is the wave the confirm label offers and the endless run starts at.
		// beta is set in setup so it holds before the level's objects start.
		PauseMenuGui p = BootWalkingLevel (platform, false, () => {
			Singleton.farthestInfWave = 7;
			Singleton.beta = beta;
		});
		Singleton.tokens = tokens;
		Click ("MenuButton");
		Click ("TryInfiniteButton");
		Assert.Equal ("Continue at Wave 7 ?", p.confirmWaveLabel.text);
		// The store button's collider is enabled only on Android outside beta, the one case that
		// shows moreTokensPanel.
		Assert.Equal (platform == RuntimePlatform.Android && !beta, p.storeButton.GetComponent<BoxCollider> ().enabled);
		p.tokenTweenAlpha.duration = 1f;
		Click ("ContinueInfiniteButton");
		EngineHost.Step (15);
		// Exactly one panel is shown 15 frames after the click. With a token it is the token
		// animation; with none it is notEnoughTokensPanel, or moreTokensPanel on Android outside
		// beta.
		Assert.Equal (new[] { shown }, new[] { p.tokenTweenPos, p.notEnoughTokensTween, p.moreTokensTween }.Where (Shown).Select (t => t.name));
		// Both cases end at 0 tokens: the single token is spent, or there were none to spend.
		Assert.Equal (0, Singleton.tokens);
		EngineHost.Step (40);
		// With a token, the extra 40 frames reach the customizer with infLevel queued at wave 7.
		// Without one, the player stays in garden2.
		if (tokens > 0) {
			Assert.Equal ("customizer", Application.loadedLevelName);
			Assert.Equal ("infLevel", Singleton.missionScene);
			Assert.Equal (7, Singleton.currentInfWave);
		} else
			Assert.Equal ("garden2", Application.loadedLevelName);
		Assert.Empty (EngineHost.Exceptions);
	}

	static int Count (string name)
	{
		// Objects are counted through their Transforms because every GameObject has one. Spawned
		// copies carry the "(Clone)" suffix that the tests count by.
		return Object.FindObjectsOfType (typeof(Transform)).Count (t => t.name == name);
	}

	static EndlessEnemy Entry (string name, int diff, int first, int last)
	{
		EndlessEnemy e = ScriptableObject.CreateInstance<EndlessEnemy> ();
		e.prefab = EngineHost.Prefab (name);
		// diff is the cost of one spawn in wave points, and firstAppears and lastAppears bound the
		// waves in which the entry can be bought. avaPosInt and maxNumber are the same for every
		// entry.
		e.diff = diff;
		e.firstAppears = first;
		e.lastAppears = last;
		e.avaPosInt = 7;
		e.maxNumber = 20;
		return e;
	}

	/// <summary>The "infLevel" scene: camera, the director on "WaveControl" with two themes (seed and logic) of a grunt, an elite from wave 3 and a boss, and the pause menu.</summary>
	static void BuildInfLevel ()
	{
		Go ("Main Camera", null).AddComponent<Camera> ().gameObject.tag = "MainCamera";
		EndlessWaveDirector d = Go ("WaveControl", null).AddComponent<EndlessWaveDirector> ();
		// Grunts and elites each cost 5, with elites only from wave 3. The boss costs 1000 and is
		// limited to wave 999, so the first waves buy only grunts.
		List<EndlessEnemy> theme = new List<EndlessEnemy> { Entry ("grunt", 5, 1, 100), Entry ("elite", 5, 3, 100), Entry ("boss", 1000, 999, 999) };
		// The two smoke prefabs are registered as named resources.
		foreach (string r in new[] { "start_smoke", "damage_smoke" })
			EngineHost.RegisterResource (r, EngineHost.Prefab (r));
		// the boss's hull dies through HealthScript: its death calls are the theme changer and the remains (with the shop door)
		HealthScript hull = EngineHost.Prefab ("hull", theme [2].prefab.transform).AddComponent<HealthScript> ();
		// The hull is a child of the boss prefab, named "hull" so the test can find it and tagged
		// "enemy". The boss flags mark it as the endless boss.
		hull.tag = "enemy";
		hull.infiniteBoss = hull.boss = true;
		hull.deathCalls = new[] { EngineHost.Prefab ("themeChanger"), EngineHost.Prefab ("bossRemains") };
		hull.deathCalls [0].AddComponent<ThemeChanger> ();
		hull.deathCalls [1].AddComponent<DeadInfBoss> ().shopDoor = EngineHost.Prefab ("shopDoor");
		Camera.main.gameObject.AddComponent<SpaceCamera> ().enabled = false;
		Singleton.currentShip [2] = EngineHost.Prefab ("nose");
		Go ("nose(Clone)", null).AddComponent<SpecialScript> ().enabled = false;
		// Seed and logic hold the same entries, with logic as a copy, so a theme change between
		// them keeps the same spawns. The other four themes share one empty list and start at wave
		// 1000, so they are never chosen in these runs.
		d.seedEnemies = theme;
		d.logicEnemies = new List<EndlessEnemy> (theme);
		d.copEnemies = d.strangeEnemies = d.knightEnemies = d.divineEnemies = new List<EndlessEnemy> ();
		d.firstAllowedWave = new int[] { 1, 1, 1000, 1000, 1000, 1000 };
		// The six backgrounds follow the theme order of firstAllowedWave. The first test expects
		// one clone of the chosen theme's background.
		d.bgBotArray = new[] { "bgSeed", "bgLogic", "bgCop", "bgStrange", "bgKnight", "bgDivine" }.Select (n => {
			InfLevelBackground bg = EngineHost.Prefab (n).AddComponent<InfLevelBackground> ();
			bg.bgOrder = new GameObject[0];
			bg.onScreenPos = new Vector3 (0f, 0f, 500f);
			return bg.gameObject;
		}).ToArray ();
		// One formation is valid up to wave 100, with one position each at the top, the right and
		// the bottom.
		FormationData f = ScriptableObject.CreateInstance<FormationData> ();
		f.lastAppears = 100;
		f.topPositions = new List<Vector3> { new Vector3 (700f, 300f, 0f) };
		f.rightPositions = new List<Vector3> { new Vector3 (900f, 0f, 0f) };
		f.botPositions = new List<Vector3> { new Vector3 (700f, -300f, 0f) };
		d.formations = new List<FormationData> { f };
		d.waveAnnouncer = EngineHost.Prefab ("waveAnnouncer");
		// The wave announcer's text is on a child TextMesh, where the test reads the wave number
		// "1".
		d.waveAnnouncer.AddComponent<WaveIndicator> ().myTextMesh = EngineHost.Prefab ("text", d.waveAnnouncer.transform);
		d.waveAnnouncer.GetComponent<WaveIndicator> ().myTextMesh.AddComponent<TextMesh> ();
		d.bossAnnouncer = EngineHost.Prefab ("bossAnnouncer");
		// With themeChange 4 and bosses on, the tests expect a boss on wave 4 and wave 8, and a
		// new theme once the boss dies. Waves are 1 s apart.
		d.themeChange = 4;
		d.bosses = true;
		d.pauseBetweenWaves = 1f;
		BuildPauseMenu ();
	}

	static void StartEndless (int wave, System.Action setup = null)
	{
		Boot ("infLevel", BuildInfLevel, RuntimePlatform.LinuxPlayer, () => {
			// The wave a run starts at. farthestInfWave starts at 0 and themeName is null, so
			// progress and theme checks see only this run.
			Singleton.currentInfWave = wave;
			Singleton.farthestInfWave = 0;
			Singleton.themeName = null;
			if (setup != null)
				setup ();
		});
	}

	[Fact]
	public void EndlessWavesSpendTheirDifficultyABossEndsEachFourAndTheScoreboardShowsTheRun ()
	{
		StartEndless (1, () => {
			Singleton.lastInfWave = 2;
			Singleton.lastInfSparks = 7;
			Singleton.bestInfSparks = 10;
			Singleton.currentInfSparks = 40;
		});
		// After 4.5 s, wave 1 has spent its points on grunts only, since elites start at wave 3.
		EngineHost.Run (4.5f);
		// wave 1 is worth 10 + 1 * 10: mini-waves of 10, 12, 14 and 16 points buy 2, 2, 2 and 3 grunts of 5
		Assert.Equal (new[] { 9, 0 }, new[] { Count ("grunt(Clone)"), Count ("elite(Clone)") });
		Assert.Equal ("1", GameObject.Find ("waveAnnouncer(Clone)").GetComponentInChildren<TextMesh> ().text);
		// The chosen theme is one of the two that can start at wave 1. It is mirrored into
		// Singleton.themeName and its background is spawned once.
		string firstTheme = EndlessWaveDirector.currentThemeName;
		Assert.Contains (firstTheme, new[] { "bgSeed", "bgLogic" });
		Assert.Equal (firstTheme, Singleton.themeName);
		Assert.Equal (1, Count (firstTheme + "(Clone)"));

		// The step limit of 3000 frames caps the loop. The boss announcer appears on wave 4, and
		// elites have spawned by then because waves 3 and 4 allow them.
		Fresh.StepUntil (() => Count ("bossAnnouncer(Clone)") == 1, 3000);
		Assert.Equal (4, Singleton.currentInfWave);
		Assert.True (Count ("elite(Clone)") > 0);
		// After 8 s the boss is spawned, and the wave stays at 4 until it dies.
		EngineHost.Run (8f);
		Assert.Equal (1, Count ("boss(Clone)"));
		Assert.Equal (4, Singleton.currentInfWave);

		// A player ship and the flight flag are set before the hull takes lethal damage. Its death
		// calls remove the boss, place the shop door at (1000, 160, 0), move to wave 5, change the
		// theme and raise the best sparks from 10 to the run's 40.
		Singleton.Instance.playerShip = EngineHost.Prefab ("PlayerShip");
		Singleton.flight = true;
		GameObject.Find ("hull").GetComponent<HealthScript> ().HealthLoss (1000f);
		EngineHost.Step (2);
		Assert.Null (GameObject.Find ("boss(Clone)"));
		Assert.Equal (new Vector3 (1000f, 160f, 0f), GameObject.Find ("shopDoor(Clone)").transform.position);
		Assert.Equal (5, Singleton.currentInfWave);
		Assert.NotEqual (firstTheme, EndlessWaveDirector.currentThemeName);
		Assert.Equal (EndlessWaveDirector.currentThemeName, Singleton.themeName);
		Assert.Equal (new[] { 5, 40 }, new[] { Singleton.farthestInfWave, Singleton.bestInfSparks });

		EngineHost.RegisterResource ("acheivements/InfiniteWave5", EngineHost.Prefab ("InfiniteWave5"));
		// The home garden is built with its pause menu carrying the scoreboard, so returning
		// through HomeGardenButton shows this run's results.
		EngineHost.RegisterScene ("homeGarden", () => {
			Scenes.BuildHomeGarden ();
			BuildScoreboard (BuildPauseMenu ().gameObject);
		});
		// The log is cleared so the stat check below sees only this trip home.
		EngineHost.Log.Clear ();
		Singleton.flight = true;
		Singleton.spawnedDoodle = false;
		buttons ["HomeGardenButton"].SendMessage ("OnClick");
		Fresh.StepUntil (() => Application.loadedLevelName == "homeGarden", 3000);
		EngineHost.Step (3);
		InfiniteScoreboardGui board = Object.FindObjectOfType (typeof(InfiniteScoreboardGui)) as InfiniteScoreboardGui;
		Assert.True (board.scoreboardPanel.gameObject.active);
		// The labels read current, last and best. The waves read 5, 2 and 5, and the sparks read
		// 40, 7 and 40: last still holds the previous run's values from setup, while best now
		// equals this run.
		Assert.Equal (new[] { "5", "2", "5", "40", "7", "40" }, new[] { board.currentWaveLabel, board.lastWaveLabel, board.bestWaveLabel, board.currentSparksLabel, board.lastSparksLabel, board.bestSparksLabel }.Select (l => l.text));
		Assert.Contains ("Steam stat stored: infiniteProgress = 5", EngineHost.Log);
		// Reaching wave 5 spawns the wave-5 achievement once. The unlocked array is then replaced
		// and the account reloaded, so a true flag shows the unlock was saved.
		Assert.Equal (1, Count ("InfiniteWave5(Clone)"));
		AcheivementList.acheivementUnlocked = new bool[1];
		SaveLoad.LoadAccount ();
		Assert.True (AcheivementList.acheivementUnlocked [0]);

		UISprite fade = board.scoreboardTweener.GetComponent<UISprite> ();
		// The fade reaches alpha 0 within 7.5 s, and the panel is deactivated a second later.
		EngineHost.Run (7.5f);
		Assert.Equal (0f, fade.alpha);
		EngineHost.Run (1f);
		Assert.False (board.scoreboardPanel.gameObject.active);
		// Activating the scoreboard resets the fade to full alpha, and it fades out over the same
		// span again.
		board.ActivateScoreboard (); // shown again: in full, and it fades again at its end
		EngineHost.Step ();
		Assert.Equal (1f, fade.alpha);
		EngineHost.Run (7.5f);
		Assert.Equal (0f, fade.alpha);
		Assert.Empty (EngineHost.Exceptions);
	}

	static void BuildScoreboard (GameObject gui)
	{
		InfiniteScoreboardGui board = gui.AddComponent<InfiniteScoreboardGui> ();
		board.scoreboardPanel = Go ("scoreboard", gui.transform).AddComponent<UIPanel> ();
		Transform panel = board.scoreboardPanel.transform;
		// The panel gets a UIFollowTarget as the board's followScript.
		board.followScript = board.scoreboardPanel.gameObject.AddComponent<UIFollowTarget> ();
		board.scoreboardTweener = Tween<TweenAlpha> ("fade", panel);
		// The fade runs toward alpha 0 on an object with its own sprite, whose alpha the test
		// reads.
		board.scoreboardTweener.to = 0f;
		board.scoreboardTweener.gameObject.AddComponent<UISprite> ();
		board.closeButton = Button ("CloseScoreButton", panel, board).GetComponent<UIButton> ();
		board.currentWaveLabel = Label ("currentWave", panel);
		board.currentSparksLabel = Label ("currentSparks", panel);
		board.lastWaveLabel = Label ("lastWave", panel);
		board.lastSparksLabel = Label ("lastSparks", panel);
		board.bestWaveLabel = Label ("bestWave", panel);
		board.bestSparksLabel = Label ("bestSparks", panel);
		// The achievement at index 0 is paired with wave 5 at the same index in waveForAch. Its
		// hit box comes from a separate AcheivementList built for it.
		board.infAcheivements = new[] { Achievements ("InfiniteWave5").steamNames [0].gameObject };
		board.waveForAch = new[] { 5 };
	}

	[Theory]
	[InlineData (1, 4)]
	[InlineData (7, 8)]
	public void ABossComesEveryFourthWaveAndAContinueStartsBeforeIt (int start, int bossWave)
	{
		StartEndless (start);
		Fresh.StepUntil (() => Count ("bossAnnouncer(Clone)") == 1, 3000);
		// A start of 1 meets the boss at wave 4 and a start of 7 meets it at wave 8. Every wave
		// from the start to the boss wave is announced, so 4 and 2 announcers. farthestInfWave
		// stops one short of the boss wave.
		Assert.Equal (bossWave, Singleton.currentInfWave);
		Assert.Equal (bossWave - start + 1, Count ("waveAnnouncer(Clone)"));
		Assert.Equal (bossWave - 1, Singleton.farthestInfWave);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void AContinueMidFlightDoesNotRepeatTheTheme ()
	{
		StartEndless (5);
		EngineHost.Step ();
		string theme = Singleton.themeName;
		Assert.Equal (EndlessWaveDirector.currentThemeName, theme);
		// With midFlight set, reloading the level must choose a theme other than the one already
		// in use.
		Singleton.midFlight = true;
		Application.LoadLevel ("infLevel");
		EngineHost.Step (2);
		Assert.NotEqual (theme, EndlessWaveDirector.currentThemeName);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void KnightsTakeTheFormationSlotsInOrderAndMoveUpWhenOneLeaves ()
	{
		StartEndless (1);
		EngineHost.Step ();
		EndlessWaveDirector d = GameObject.Find ("WaveControl").GetComponent<EndlessWaveDirector> ();
		// A single knight slot is given, at (700, 300). It is set after the level's first step, so
		// only the knights spawned below use it.
		d.swordKnightFormations = new List<Vector3> { new Vector3 (700f, 300f, 0f) };
		GameObject knight = EngineHost.Prefab ("knight");
		knight.AddComponent<enemyBehaviour> ().weapons = new GameObject[0];
		knight.AddComponent<EnemyAutoFormation> ();
		// Knights come from the "SinglePool" spawn pool, the pool the level has by then.
		SpawnPool pool = PoolManager.Pools ["SinglePool"];
		enemyBehaviour[] k = new[] { 0, 1 }.Select (i => pool.Spawn (knight.transform, Vector3.zero, Quaternion.identity).GetComponent<enemyBehaviour> ()).ToArray ();
		Assert.Equal (new Vector2 (700f, 300f), k [0].strafeStartOffset);
		Assert.InRange (k [1].strafeStartOffset.x, 600f, 1000f); // past the slots: random
		// After the first knight is despawned and 25 frames pass, the second is the only tracked
		// knight and has moved into the freed slot.
		pool.Despawn (k [0].transform);
		EngineHost.Step (25);
		Assert.Equal (new[] { k [1].gameObject }, d.swordKnights);
		Assert.Equal (new Vector2 (700f, 300f), k [1].strafeStartOffset);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (RuntimePlatform.LinuxPlayer, 2, 1)]
	[InlineData (RuntimePlatform.LinuxPlayer, 4, 0)]
	[InlineData (RuntimePlatform.Android, 2, 0)]
	public void DropsFallByTheirChanceAndATokenIsThereOnlyOnAWinningRollOffMobile (RuntimePlatform platform, int diceSides, int gained)
	{
		Boot ("drops", () => { }, platform);
		Singleton.tokens = 0;
		GameObject token = EngineHost.Prefab ("token"), ink = EngineHost.Prefab ("gem");
		// The token's collider is a trigger, so the collector's box can pick it up when they
		// overlap.
		token.AddComponent<BoxCollider> ().isTrigger = true;
		Go ("mesh", token.transform).AddComponent<MeshRenderer> ();
		Token t = token.AddComponent<Token> ();
		t.diceSides = diceSides;
		t.tokenParticle = EngineHost.Prefab ("tokenParticle");
		Random.seed = 5; // after the drop's rolls, the token's Range (1, 4) gives 3
		GameObject collector = null;
		EngineHost.Build (() => {
			InfiniteDrop drop = Go ("dropper", null).AddComponent<InfiniteDrop> ();
			drop.transform.position = new Vector3 (100f, 50f, 0f);
			drop.asset = new[] { token, ink };
			// Chances of 100 and 0 make the drop always produce the token and never the gem, as
			// the first counts check.
			drop.assetSpawnChance = new[] { 100, 0 };
			collector = Go ("collector", null);
			collector.tag = "InkCollector";
			// The collector starts far from the drop point at (100, 50, 0), so nothing is
			// collected until it is moved there.
			collector.transform.position = new Vector3 (5000f, 0f, 0f);
			collector.AddComponent<BoxCollider> ().size = Vector3.one * 100f;
			collector.AddComponent<Rigidbody> ();
		});
		EngineHost.Step (2);
		Assert.Equal (0, Count ("gem(Clone)"));
		// On Android no token remains after the drop; elsewhere exactly one is in the scene.
		Assert.Equal (platform == RuntimePlatform.Android ? 0 : 1, Count ("token(Clone)"));
		collector.transform.position = new Vector3 (100f, 50f, 0f);
		EngineHost.Step (2);
		// A token is gained only with 2 sides under this seed, and gaining one also writes the
		// save file and spawns one token particle.
		Assert.Equal (gained, Singleton.tokens);
		Assert.Equal (gained == 1, File.Exists (Path.Combine (root, "Data", "CloudSaves", "save1")));
		Assert.Equal (gained, Count ("tokenParticle(Clone)"));
		// After 10 s no token is left, whether or not it was collected.
		EngineHost.Run (10f);
		Assert.Equal (0, Count ("token(Clone)"));
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>
	/// Set by BuildAchievementRoom when the scene builds, so the test can call the giver directly.
	/// </summary>
	static AchievementGiver giver;

	static void AchievementAssets ()
	{
		// Assets are registered under "acheivements/" in the same order as the hit boxes that
		// BuildAchievementRoom creates.
		foreach (string name in new[] { "achA", "achB", "InfiniteWave5" })
			EngineHost.RegisterResource ("acheivements/" + name, EngineHost.Prefab (name));
	}

	/// <summary>The AcheivementList with a hit box for each achievement asset, in step with the assets.</summary>
	static AcheivementList Achievements (params string[] names)
	{
		AcheivementList list = Go ("acheivementList", null).AddComponent<AcheivementList> ();
		list.spawnArea = Go ("spawnArea", list.transform);
		// The spawn area gets an Animation component; the achievement test checks it holds one
		// popup clone at a time.
		list.spawnArea.AddComponent<Animation> ();
		list.steamNames = new List<AcheivementHitBox> ();
		foreach (string name in names) {
			AcheivementHitBox box = Go (name, list.transform).AddComponent<AcheivementHitBox> ();
			// Each hit box is named after its achievement, and list order follows the names, so
			// index i matches the i-th asset.
			box.achievementName = name;
			list.steamNames.Add (box);
		}
		return list;
	}

	/// <summary>A room with the AcheivementList (its hit boxes in step with the assets) and an NPC that gives the first two.</summary>
	static void BuildAchievementRoom ()
	{
		AcheivementList list = Achievements ("achA", "achB", "InfiniteWave5");
		list.displayArea = Go ("displayArea", list.transform);
		// The second achievement is tied to campaign flight on mission2, and its report appears in
		// the log as "mission2 = 5".
		list.steamNames [1].campFlightAchievement = true;
		list.steamNames [1].missionName = "mission2";
		giver = Go ("npc", null).AddComponent<AchievementGiver> ();
		// The giver receives all three hit boxes, and the test expects all three unlocked after
		// one GiveAchievements call.
		giver.achievements = list.steamNames.ToArray ();
	}

	[Fact]
	public void AnUnlockShowsOnePopupAtATimeIsKeptInTheAccountAndReportedToSteam ()
	{
		// The room is built on Android and the achievement assets are registered in setup, before
		// the level loads.
		Boot ("achRoom", BuildAchievementRoom, RuntimePlatform.Android, AchievementAssets);
		EngineHost.Run (1.5f);
		EngineHost.Log.Clear ();
		giver.GiveAchievements ();
		Assert.Equal (new[] { true, true, true }, AcheivementList.acheivementUnlocked);

		// Popups come one at a time in reverse order, five seconds apart: InfiniteWave5, then
		// achB, then achA.
		EngineHost.Step (2);
		Assert.Contains ("achievement unlocked: InfiniteWave5", EngineHost.GuiText ());
		EngineHost.Run (5f);
		Assert.Contains ("achievement unlocked: achB", EngineHost.GuiText ());
		Assert.Equal (new[] { "achB(Clone)" }, GameObject.Find ("spawnArea").transform.Cast<Transform> ().Select (t => t.name));
		EngineHost.Run (5f);
		Assert.Contains ("achievement unlocked: achA", EngineHost.GuiText ());
		// Substring(19) strips the "Steam stat stored: " prefix, leaving each reported name and
		// value.
		Assert.Equal (new[] { "mission2 = 5", "achA = 1" }, EngineHost.Log.Where (l => l.StartsWith ("Steam")).Select (l => l.Substring (19)));

		EngineHost.Log.Clear ();
		Application.LoadLevel ("achRoom");
		EngineHost.Step ();
		// After the reload, steamChecked is cleared so the list checks again. The unlocks persist,
		// and both values are reported again, now in list order.
		AcheivementList.steamChecked = false;
		EngineHost.Run (2f);
		Assert.Equal (new[] { true, true, true }, AcheivementList.acheivementUnlocked);
		Assert.Equal (new[] { "achA = 1", "mission2 = 5" }, EngineHost.Log.Where (l => l.StartsWith ("Steam")).Select (l => l.Substring (19)));
		Assert.Empty (EngineHost.Exceptions);
	}

	static GameObject[] Trophies (params string[] names)
	{
		return names.Select (n => EngineHost.Prefab (n)).ToArray ();
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]	// none yet when the viewer starts, both collected later
	public void TrophyViewerShowsTheCollectedSketchesInARow (bool atStart)
	{
		Fresh.Engine ();
		// The sketches are registered under "trophies/" by name, the names trophyList holds.
		foreach (GameObject t in Trophies ("sketchA", "sketchB"))
			EngineHost.RegisterResource ("trophies/" + t.name, t);
		Singleton.trophyList = atStart ? new List<string> { "sketchA", "sketchB" } : new List<string> ();
		TrophyViewer viewer = null;
		EngineHost.Build (() => {
			viewer = Go ("trophyViewer", null).AddComponent<TrophyViewer> ();
			viewer.trophyCam = Go ("trophyCam", null).AddComponent<Camera> ();
			viewer.sizeOffset = 1f;
			viewer.maxTrophySize = 2f;
		});
		EngineHost.Step (2);
		if (!atStart) {
			Singleton.trophyList.AddRange (new[] { "sketchA", "sketchB" });
			EngineHost.Step (2);
		}
		// The collected sketches become children of the viewer in list order. This holds whether
		// they were collected before the viewer started or afterwards, and they are spaced along x
		// at -5 and 0.
		Assert.Equal (new[] { "sketchA(Clone)", "sketchB(Clone)" }, viewer.transform.Cast<Transform> ().Select (t => t.name));
		Assert.Equal (new[] { -5f, 0f }, viewer.transform.Cast<Transform> ().Select (t => t.localPosition.x));
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void RandomTrophyPlacesOneNotYetChosenAndCanChooseTheLast ()
	{
		Fresh.Engine ();
		Singleton.trophyObjects = Trophies ("t0", "t1", "t2").ToList ();
		EngineHost.Build (() => {
			for (int i = 0; i < 3; i++)
				Go ("trophySpot", null).AddComponent<RandomTrophy> ().transform.position = new Vector3 (10f * i, 0f, 0f);
		});
		EngineHost.Step ();
		// Three spots and three trophies give each trophy exactly once, and every pick is removed
		// from trophyObjects.
		Assert.Equal (new[] { 1, 1, 1 }, new[] { "t0(Clone)", "t1(Clone)", "t2(Clone)" }.Select (Count));
		Assert.Empty (Singleton.trophyObjects);

		HashSet<string> firstPicks = new HashSet<string> ();
		// Each of the 20 rounds builds one spot with two trophies and records which one it
		// removed. "last" must be picked at least once, so the final list entry can be chosen.
		for (int round = 0; round < 20; round++) {
			GameObject[] pair = Trophies ("a", "last");
			Singleton.trophyObjects = pair.ToList ();
			EngineHost.Build (() => Go ("trophySpot", null).AddComponent<RandomTrophy> ());
			EngineHost.Step ();
			firstPicks.Add (pair.Except (Singleton.trophyObjects).Single ().name);
		}
		Assert.Contains ("last", firstPicks);
	}
}
