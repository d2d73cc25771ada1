// Jobs 16-19: tutorials, music and sound, the debug level loaders and the cutscenes, run on the stand-ins.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialMusicLoaderCutsceneTests
{
	// ---- scene builders ----

	/// <summary>The menu scene (it makes the Singleton) and a player past the first-run lesson.</summary>
	static void StartGame (string controls = "mouse")
	{
		// The Singleton's statics are set only after the menu's two frames, because the menu scene
		// is what creates the Singleton.
		Fresh.Engine ();
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		Singleton.controls = controls;
		Singleton.thisSaveFile = "save1";
		Singleton.firstRun = false;
	}

	/// <summary>Loads a scene that the test registers, as the game would.</summary>
	static void Load (string scene, System.Action build)
	{
		// Registering before LoadLevel makes the build action run as the level loads. The two
		// steps give the new scene's objects their first frames.
		EngineHost.RegisterScene (scene, build);
		Application.LoadLevel (scene);
		EngineHost.Step (2);
	}

	static void NoExceptions ()
	{
		// Joins every recorded exception into the failure message, so a failing test shows all of
		// them rather than a count.
		if (EngineHost.Exceptions.Count > 0)
			Assert.Fail (string.Join ("\n", EngineHost.Exceptions));
	}

	static GameObject Child (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>A part prefab (gun_/nose_/wing_) with its Item and UpgradeStats, a gun also its WeaponScript.</summary>
	static GameObject Part (string name, WeaponScript.weaponEnum type = WeaponScript.weaponEnum.Blaster)
	{
		GameObject part = EngineHost.Prefab (name);
		part.AddComponent<Item> ();
		part.AddComponent<UpgradeStats> ();
		if (name.StartsWith ("gun_"))
			part.AddComponent<WeaponScript> ().weaponType = type;
		return part;
	}

	/// <summary>"guiObject" with TutorialGui: every lesson holds one widget named as its field, and the tutorial button.</summary>
	static TutorialGui TutorialScene ()
	{
		GameObject gui = new GameObject ("guiObject");
		TutorialGui t = gui.AddComponent<TutorialGui> ();
		// Reflection finds every public UIWidget[] field on TutorialGui and fills it with one
		// UILabel child named after the field. Shown can then report a lesson by that field's
		// name.
		foreach (var f in typeof(TutorialGui).GetFields ().Where (f => f.FieldType == typeof(UIWidget[])))
			f.SetValue (t, new UIWidget[] { Child (f.Name, gui.transform).AddComponent<UILabel> () });
		t.tutorialPanel = Child ("tutorialPanel", gui.transform).AddComponent<UIPanel> ();
		GameObject fade = Child ("tutorialFade", gui.transform);
		fade.AddComponent<BoxCollider> ();
		t.tutorialFade = fade.AddComponent<UISprite> ();
		t.tutorialTween = Child ("tutorialTween", gui.transform).AddComponent<TweenPosition> ();
		t.tutorialButtonTween = Child ("tutorialButtonTween", gui.transform).AddComponent<TweenPosition> ();
		GameObject button = Child ("TutorialButton", gui.transform);
		t.tutorialButtonCollider = button.AddComponent<BoxCollider> ();
		UIButton b = button.AddComponent<UIButton> ();
		// buttonTarget and buttonMessage send the button's click on to TutorialGui's Click. This
		// is the path the tests take when they send OnClick to TutorialButton.
		b.buttonTarget = t;
		b.buttonMessage = "Click";
		GameObject buy = Child ("tutorialBuyButton", gui.transform);
		buy.AddComponent<BoxCollider> ();
		t.tutorialBuyButton = buy.AddComponent<UIButton> ();
		Child ("Background", buy.transform).AddComponent<UISprite> ();
		t.oldTutorials = Child ("oldTutorials", gui.transform);
		return t;
	}

	/// <summary>A customizer hint that goes once buy lesson 4 (10) has been seen.</summary>
	static GameObject BuyHint ()
	{
		GameObject hint = new GameObject ("buyHint");
		hint.AddComponent<DeactivateBeforeTutorial> ().customizeTutorialNumber = 4;
		return hint;
	}

	/// <summary>The lessons on screen: the names of the enabled lesson widgets.</summary>
	static string[] Shown ()
	{
		// Only enabled labels count, so a lesson hidden by disabling its widget drops out. The
		// tests only compare single-item or empty results, so the order of FindObjectsOfType never
		// matters here.
		return Object.FindObjectsOfType (typeof(UILabel)).Cast<UILabel> ().Where (l => l.enabled).Select (l => l.name).ToArray ();
	}

	/// <summary>A flight scene: the tutorial GUI; the Singleton flies a ship whose guns are given.</summary>
	static TutorialGui FlightWithTutorials (params GameObject[] ship)
	{
		// The ship array is used as given, so a null entry is an empty gun slot. Setting flight
		// true and customize false selects the flight lessons rather than the customize ones.
		Singleton.Instance.playerShip = EngineHost.Prefab ("PlayerShip");
		Singleton.currentShip = ship;
		Singleton.flight = true;
		Singleton.customize = false;
		TutorialGui gui = null;
		// gui is assigned inside the build action, which runs during Load, so it is set by the
		// time Load returns.
		Load ("AsteroidField", () => gui = TutorialScene ());
		return gui;
	}

	// ---- job 16: tutorials ----

	[Fact]
	public void FlightLessonForTheControlSchemeShowsOncePausesTimeAndIsSavedWhenClosed ()
	{
		StartGame ("mouse");
		FlightWithTutorials (Part ("gun_basic"), null, Part ("nose_basic"), Part ("wing_basic"));
		// After 5.1 s of run time the mouse flight lesson must be on screen, with no other lesson
		// beside it.
		EngineHost.Run (5.1f);
		Assert.Equal (new[] { "tutorial1Mouse" }, Shown ());
		// After 80 more frames the game must have paused time entirely.
		EngineHost.Step (80);
		Assert.Equal (0f, Time.timeScale);

		// Closing through the tutorial button and stepping 80 frames must hide the lesson and
		// bring the time scale back to 1.
		GameObject.Find ("TutorialButton").SendMessage ("OnClick");
		EngineHost.Step (80);
		Assert.Empty (Shown ());
		Assert.Equal (1f, Time.timeScale);
		Assert.True (Singleton.mouseTutorials [0]);
		// The in-memory flags are cleared before save1 is loaded. This proves the seen flag was
		// written into the save when the lesson closed.
		Singleton.mouseTutorials = new bool[6];
		SaveLoad.Load ("save1");
		Assert.True (Singleton.mouseTutorials [0]);

		// Six more seconds pass with no lesson, longer than the first 5.1 s wait, so a seen lesson
		// is not shown again.
		EngineHost.Run (6f);
		Assert.Empty (Shown ());
		NoExceptions ();
	}

	[Theory]
	[InlineData ("keyboard", "tutorial1Keyboard", "tutorial3Default")]
	[InlineData ("touch", "tutorial1Touch", "tutorial3Touch")]
	[InlineData ("joystick", "tutorial1Joystick", "tutorial3Joystick")]
	[InlineData ("gamepad", "tutorial1Gamepad", "tutorial3Default")]
	public void EachControlSchemeHasItsOwnLessonsAndAReflectShieldEnemyOpensLessonThree (string controls, string lesson1, string lesson3)
	{
		StartGame (controls);
		// Mouse lessons 0 and 2 are marked seen, yet the scheme's own first lesson still shows.
		// Each control scheme keeps its own seen flags.
		Singleton.mouseTutorials [0] = true;
		Singleton.mouseTutorials [2] = true;
		// Registered before the flight scene loads, so a resource load of start_smoke during this
		// flight finds a prefab.
		EngineHost.RegisterResource ("start_smoke", EngineHost.Prefab ("start_smoke"));
		FlightWithTutorials (Part ("gun_basic"), Part ("gun_spread"), Part ("nose_basic"), Part ("wing_basic"));
		EngineHost.Run (5.1f);
		Assert.Equal (new[] { lesson1 }, Shown ());
		GameObject.Find ("TutorialButton").SendMessage ("OnClick");
		EngineHost.Step (80);

		// A ReflectShield enemy appearing at runtime, after lesson 1 has been closed, is what
		// brings up lesson 3.
		EngineHost.Build (() => {
			GameObject enemy = new GameObject ("reflector");
			enemy.layer = 10;
			enemy.AddComponent<BoxCollider> ();
			enemy.AddComponent<HealthScript> ().hitType = HealthScript.hitEnum.ReflectShield;
		});
		EngineHost.Step ();
		Assert.Equal (new[] { lesson3 }, Shown ());
		// Reads the scheme's static array by reflection, for example keyboardTutorials. Only
		// lesson 1, which was closed, is recorded; lesson 3 is on screen but not yet closed.
		Assert.Equal (new[] { true, false, false, false, false, false }, (bool[])typeof(Singleton).GetField (controls + "Tutorials").GetValue (null));
		NoExceptions ();
	}

	[Fact]
	public void CustomizeLessonsStepForwardAndOnceFinishedTheirObjectsStayHidden ()
	{
		StartGame ();
		Singleton.customize = true;
		Singleton.flight = false;
		TutorialGui gui = null;
		GameObject hint = null;
		Load ("customizer", () => {
			gui = TutorialScene ();
			hint = BuyHint ();
		});
		// On a first visit the hint must still be active, because buy lesson 4 has not been seen.
		EngineHost.Step ();
		Assert.True (hint.activeSelf);
		foreach (string lesson in new[] { "customizeTutorial1", "customizeTutorial2", "customizeTutorial3" }) {
			Assert.Equal (new[] { lesson }, Shown ());
			GameObject.Find ("TutorialButton").SendMessage ("OnClick");
			// The 21 frames after each close give the next lesson time to appear before the loop
			// checks it.
			EngineHost.Step (21);
		}
		Assert.Equal (new[] { "customizeTutorial4" }, Shown ());
		// On lesson 4 the buy button is enabled and the tutorial button's collider is disabled, so
		// only a buy can move the lesson on.
		Assert.True (gui.tutorialBuyButton.enabled);
		Assert.False (gui.tutorialButtonCollider.enabled);
		// CustomizeGui's buy-all and buy buttons:
		TutorialGui.DisplayTutorial (10, false);
		// Numbers 10, 11 and 12 are customize lessons four to six. With lessons one to three
		// already closed through the button, these calls leave all six customize flags set, and
		// showing 11 brings up lesson 5.
		TutorialGui.DisplayTutorial (11, true);
		EngineHost.Step ();
		Assert.Equal (new[] { "customizeTutorial5" }, Shown ());
		TutorialGui.DisplayTutorial (11, false);
		TutorialGui.DisplayTutorial (12, false);
		Assert.Equal (new[] { true, true, true, true, true, true }, Singleton.customizeTutorials);

		// Loading the customizer again with every customize lesson recorded shows no lesson and
		// hides the buy hint.
		Load ("customizer", () => {
			TutorialScene ();
			hint = BuyHint ();
		});
		EngineHost.Step ();
		Assert.Empty (Shown ());
		Assert.False (hint.activeSelf);
		NoExceptions ();
	}

	// ---- job 17: music and sound ----

	static readonly AudioClip[] songs = { new AudioClip ("song_a", 10f), new AudioClip ("song_b", 12f), new AudioClip ("song_c", 8f) };

	/// <summary>
	/// Takes the first count of the three shared clips (10, 12 and 8 s long). xFadeTime 2 is the
	/// cross-fade length, and songRepeatX 2 makes each song play twice, as the timing in the first
	/// music test shows.
	/// </summary>
	static JukeBox JukeBoxScene (string scene, int count = 3)
	{
		JukeBox box = null;
		Load (scene, () => {
			box = new GameObject ("JukeBox").AddComponent<JukeBox> ();
			box.songs = new List<AudioClip> (songs.Take (count));
			box.xFadeTime = 2f;
			box.songRepeatX = 2f;
		});
		return box;
	}

	/// <summary>
	/// The AudioSource that AudioManager currently holds as the music. A cross-fade swaps in a new
	/// source, so each read may return a different one.
	/// </summary>
	static AudioSource Music { get { return AudioManager.currentMusic.audio; } }

	[Fact]
	public void JukeBoxPlaysASongForItsRepeatsThenCrossFadesToAnother ()
	{
		StartGame ();
		JukeBox box = JukeBoxScene ("musicRoom");
		AudioSource first = Music;
		Assert.True (first.isPlaying && first.loop);
		// The playing clip has been taken out of box.songs, so the next pick cannot repeat it.
		Assert.DoesNotContain (first.clip, box.songs);

		// Two plays, less the 2 s fade, plus 1 s. For the 10 s song the fade starts at 18 s and
		// this check lands at 19 s, in the middle of the fade.
		EngineHost.Run (first.clip.length * 2f - 2f + 1f);
		AudioSource second = Music;
		Assert.NotSame (first, second);
		// In the middle of the fade the old source is below 0.6 volume and the new one is above
		// 0.4.
		Assert.True (first.volume < 0.6f && second.volume > 0.4f);
		EngineHost.Run (1.5f);
		// 1.5 s more ends the fade. The old source is then destroyed, which Unity's object-to-bool
		// conversion reports as false. Its clip goes back into the list and the new clip is taken
		// out.
		Assert.False (first);
		Assert.True (second.volume > 0.9f);
		Assert.Contains (first.clip, box.songs);
		Assert.DoesNotContain (second.clip, box.songs);
		NoExceptions ();
	}

	[Fact]
	public void AJukeBoxOfOneSongCrossFadesToItAgain ()
	{
		StartGame ();
		JukeBoxScene ("musicRoom", 1);
		AudioSource first = Music;
		// With one song the list is empty while that song plays. After two plays plus a second, a
		// new source must be playing the same clip again.
		EngineHost.Run (first.clip.length * 2f + 1f);
		Assert.NotSame (first, Music);
		Assert.Same (songs [0], Music.clip);
		Assert.True (Music.isPlaying);
		NoExceptions ();
	}

	[Fact]
	public void MidFlightTheSongFromBeforePlaysOutThenTheJukeBoxGoesOn ()
	{
		StartGame ();
		JukeBoxScene ("AsteroidField");
		AudioSource before = Music;
		EngineHost.Run (3f);
		// midFlight is set before the customizer loads. The customizer's JukeBox then keeps the
		// song already playing and removes that clip from its own list, which leaves two.
		Singleton.midFlight = true;
		JukeBox box = JukeBoxScene ("customizer");
		Assert.Same (before, Music);
		Assert.Equal (2, box.songs.Count);

		// 3 s of the earlier song have already played, so this runs out the rest plus 2.5 s. The
		// earlier song is expected to end after a single play, and the jukebox has moved on by
		// then.
		EngineHost.Run (before.clip.length - 3f + 2.5f);
		Assert.NotEqual (before.clip, Music.clip);
		// The list plus the playing clip must always make up all three songs: one is held out
		// while it plays and the rest stay available.
		Assert.Equal (songs.OrderBy (c => c.name), box.songs.Append (Music.clip).OrderBy (c => c.name));
		EngineHost.Run (Music.clip.length + 2.5f);
		Assert.Equal (songs.OrderBy (c => c.name), box.songs.Append (Music.clip).OrderBy (c => c.name));
		NoExceptions ();
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void PlaySongLoopedReplacesTheMusicAndKeepsItAcrossScenes (bool loop)
	{
		StartGame ();
		// A looping song is already playing before the village loads, so PlaySongLooped has to
		// replace it.
		AudioManager.PlayLooped (songs [0], Vector3.zero, 1f);
		Load ("village", () => {
			PlaySongLooped song = new GameObject ("music").AddComponent<PlaySongLooped> ();
			song.loop = loop;
			song.whichSong = songs [1];
		});
		// The empty second scene checks that the song carries on across one more level load.
		Load ("village2", () => { });
		Assert.Equal (songs [1], Music.clip);
		Assert.Equal (loop, Music.loop);
		Assert.True (Music.isPlaying);
	}

	[Fact]
	public void OneShotsTakeTheSixPooledSourcesInTurnAndRandomPitchStaysInItsRange ()
	{
		StartGame ();
		List<AudioSource> used = new List<AudioSource> ();
		// Seven one-shots over a pool of six sources. For i = 6, 6 % 3 picks clip 0, and the pool
		// wraps round to the first source, which then plays that clip again.
		for (int i = 0; i < 7; i++)
			used.Add (AudioManager.Play (songs [i % 3], Vector3.zero, 0.5f));
		Assert.Equal (6, used.Distinct ().Count ());
		Assert.All (used, s => Assert.Contains (s, AudioManager.audioSources));
		Assert.Same (used [0], used [6]);
		Assert.Equal (songs [0], used [6].clip);
		Assert.Equal (1, used [6].priority);
		Assert.True (used [6].isPlaying);
		float pitch = AudioManager.PlayRndPitch (songs [1], Vector3.zero, 1f, 0.8f, 1.2f).pitch;
		Assert.InRange (pitch, 0.8f, 1.2f);

		EngineHost.Build (() => {
			GameObject go = new GameObject ("croak");
			go.AddComponent<AudioSource> ();
			go.AddComponent<RandomPitch> ();
		});
		EngineHost.Step ();
		// RandomPitch must have set the source's pitch within 0.5 to 0.9 after a single step.
		Assert.InRange (GameObject.Find ("croak").audio.pitch, 0.5f, 0.9f);
	}

	// ---- job 18: debug level loaders ----

	[Fact]
	public void LoaderMenuShowsWithGAndItsFlightButtonGoesToTheCustomizerWithEveryPart ()
	{
		StartGame ();
		LoaderMenu loader = Singleton.Instance.gameObject.AddComponent<LoaderMenu> ();
		loader.explorationLevels = new[] { "Spring" };
		loader.explorationScenes = new[] { "entrino_spring1" };
		loader.flightLevels = new[] { "Asteroids", "Redwood" };
		loader.flightScenes = new[] { "AsteroidField", "redWood" };
		EngineHost.RegisterScene ("customizer", () => { });
		EngineHost.Step ();
		// Before G is tapped no level name is drawn, so the loader menu starts hidden.
		Assert.DoesNotContain ("Asteroids", EngineHost.GuiText ());

		EngineHost.TapKey (KeyCode.G);
		EngineHost.Step (2);
		// Exploration buttons sit at x 10 and flight buttons at x 160. Rows start at y 60 and each
		// is 30 below the last.
		Assert.Equal (new[] { "Spring (10,60)", "Asteroids (160,60)", "Redwood (160,90)" },
			EngineHost.GuiDraws.Where (d => d.kind == "Button").Select (d => d.text + " (" + d.rect.x + "," + d.rect.y + ")"));
		EngineHost.Click ("Redwood");
		EngineHost.Step ();
		Assert.Equal ("customizer", Application.loadedLevelName);
		Assert.Equal ("redWood", Singleton.missionScene);
		Assert.True (Singleton.customize);
		// A flight level picked through the loader fills the inventories with every known part:
		// the owned counts must equal all weapons, noses and wings.
		Assert.Equal (Singleton.allWeapons.Count + Singleton.allNoses.Count + Singleton.allWings.Count,
			Singleton.weaponInventory.Count + Singleton.noseInventory.Count + Singleton.wingInventory.Count);
		NoExceptions ();
	}

	[Theory]
	[InlineData ("spring1", "entrino_spring1", false)]
	[InlineData ("redwood 1", "redWood", true)]
	public void LoadoutGuiButtonsLoadTheirLevelAndFlightLevelsGetItsShipParts (string button, string scene, bool flight)
	{
		StartGame ();
		Singleton.Instance.playerShip = EngineHost.Prefab ("PlayerShip");
		GameObject[] parts = { Part ("gun_spread"), Part ("gun_basic"), Part ("nose_basic"), Part ("wing_basic") };
		// Both target scenes are built as the home garden, so the only differences checked are
		// whether flight is set, whether the parts are equipped and which player spawns.
		EngineHost.RegisterScene (scene, Scenes.BuildHomeGarden);
		// The loading screen has its camera (a walking player spawned from an OnGUI button starts there).
		EngineHost.RegisterScene ("loading", () => {
			new GameObject ("loader").AddComponent<LoadSceneAdd> ();
			new GameObject ("Main Camera").AddComponent<Camera> ().tag = "MainCamera";
		});
		Load ("loadoutScene", () => {
			LoadoutGUI gui = new GameObject ("loader").AddComponent<LoadoutGUI> ();
			gui.Singleton = Singleton.Instance;
			gui.shipEquips = parts;
		});
		EngineHost.Click (button);
		// Gives the loading scene up to ten frames to hand on to the target level.
		for (int i = 0; i < 10 && Application.loadedLevelName != scene; i++)
			EngineHost.Step ();
		Assert.Equal (scene, Application.loadedLevelName);
		Assert.Equal (flight, Singleton.flight);
		// For a flight level the LoadoutGUI's shipEquips become the current ship in the same
		// order; a walking level leaves them unequipped.
		Assert.Equal (flight, parts.SequenceEqual (Singleton.currentShip));
		// A walking level spawns the doodleInteractive player instead of a ship.
		Assert.Equal (!flight, Singleton.thePlayer.name == "doodleInteractive");
		NoExceptions ();
	}

	// ---- job 19: cutscenes ----

	[Fact]
	public void UnlockingTheCampaignPlaysTheCutsceneOnceWhoseEventsMoveTheCameraAndBurstTheKey ()
	{
		StartGame ();
		// All three flags are cleared so the scene loads as a walking level and the later unlock
		// has something to change.
		Singleton.flight = Singleton.customize = Singleton.campaignUnlocked = false;
		CampaignCutscene cutscene = null;
		GameObject key = null;
		EngineHost.RegisterScene ("homeGarden", () => {
			Scenes.BuildHomeGarden ();
			key = new GameObject ("campaignKey");
			key.AddComponent<MeshRenderer> ();
			key.AddComponent<Burst> ().burstEffects = new[] { EngineHost.Prefab ("keyShards") };
			cutscene = new GameObject ("cutscene").AddComponent<CampaignCutscene> ();
			cutscene.camTarget = key;
			cutscene.confettiObject = EngineHost.Prefab ("confetti");
			cutscene.gameObject.AddComponent<Animation> ();
		});
		Singleton.LoadLevel ("homeGarden");
		// PrepareLevel is called by hand right after the load.
		Singleton.Instance.PrepareLevel ();
		EngineHost.Step (3);
		Assert.Equal ("homeGarden", Application.loadedLevelName);
		// The scene's clip does not play by itself: it is given once the scene has started.
		cutscene.animation.clip = new AnimationClip ("campaignUnlock", 4f);
		EngineHost.Step ();
		Assert.False (cutscene.animation.isPlaying);

		// Unlocking starts the cutscene's animation within one step. The event methods are then
		// sent by hand, one after another.
		Singleton.UnlockCampaign ();
		EngineHost.Step ();
		Assert.True (cutscene.animation.isPlaying);
		PlatCam cam = Camera.main.GetComponent<PlatCam> ();
		cutscene.SendMessage ("SetNewCamTarget");
		Assert.Same (key.transform, cam.target);
		// While the camera follows the key, the player's mover has quest set; ReturnTarget clears
		// it again and gives the camera back to the player.
		Assert.True (Singleton.thePlayer.GetComponent<CharacterMover_Physics> ().quest);
		cutscene.SendMessage ("Confetti");
		cutscene.SendMessage ("BurstKey");
		EngineHost.Step ();
		Assert.NotNull (GameObject.Find ("confetti(Clone)"));
		// Burst spawns its effect at the key's position and hides the key's renderer.
		Assert.Equal (key.transform.position, GameObject.Find ("keyShards(Clone)").transform.position);
		Assert.False (key.renderer.enabled);
		cutscene.SendMessage ("ReturnTarget");
		Assert.Same (Singleton.thePlayer.transform, cam.target);
		Assert.False (Singleton.thePlayer.GetComponent<CharacterMover_Physics> ().quest);

		// After the 4 s clip has ended, a second UnlockCampaign does not replay the cutscene; it
		// still leaves campaignUnlocked set.
		EngineHost.Run (4f);
		Assert.False (cutscene.animation.isPlaying);
		Singleton.UnlockCampaign ();
		EngineHost.Step ();
		Assert.False (cutscene.animation.isPlaying);
		Assert.True (Singleton.campaignUnlocked);
		NoExceptions ();
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]	// one gun owned, the customize lessons done: the second slot stays empty
	public void CutsceneShipShowsAStillCopyOfTheEquippedLoadout (bool twoGuns)
	{
		StartGame ();
		// When twoGuns is false the second slot is null.
		Singleton.currentShip = new[] { Part ("gun_basic"), twoGuns ? Part ("gun_spread") : null, Part ("nose_basic"), Part ("wing_basic") };
		// With one gun, the fifth customize flag is set, which is the case where the second joint
		// must stay empty.
		Singleton.customizeTutorials [4] = !twoGuns;
		Transform[] joints = new Transform[3];
		GameObject[] wings = new GameObject[8];
		Load ("ending", () => {
			cutsceneShip ship = new GameObject ("cutsceneShip").AddComponent<cutsceneShip> ();
			for (int i = 0; i < 3; i++)
				joints [i] = Child ("joint" + i, ship.transform).transform;
			for (int i = 0; i < 8; i++)
				wings [i] = Child ("wing" + i, ship.transform);
			ship.attachmentJoints = joints;
			ship.wings = wings;
		});
		EngineHost.Step ();
		// Joints 0, 1 and 2 take the first gun, the second gun and the nose. A joint with no child
		// reports null.
		Assert.Equal (new[] { "gun_basic(Clone)", twoGuns ? "gun_spread(Clone)" : null, "nose_basic(Clone)" }, joints.Select (j => j.childCount > 0 ? j.GetChild (0).name : null));
		Assert.Equal (new Vector3 (0.2f, 0.2f, 0.2f), joints [0].GetChild (0).localScale);
		// The second gun's copy is mirrored through a negative x scale.
		if (twoGuns)
			Assert.Equal (new Vector3 (-0.2f, 0.2f, 0.2f), joints [1].GetChild (0).localScale);
		Assert.All (wings, w => Assert.Equal ("wing_basic(Clone)", w.transform.GetChild (0).name));
		Assert.Null (joints [0].GetChild (0).GetComponent<AdjustColor> ());
		NoExceptions ();
	}

	[Theory]
	[InlineData (RuntimePlatform.LinuxPlayer, "credits")]
	[InlineData (RuntimePlatform.Android, "credits_touch")]
	public void EndSceneEventsFadeOutAndMoveOnToTheNextSceneForThePlatform (RuntimePlatform platform, string next)
	{
		StartGame ();
		// The platform picks the next scene: a desktop build goes to nextScene and Android goes to
		// nextScene_mobile.
		EngineHost.SetPlatform (platform);
		EndScene end = null;
		animatonTest other = null;
		EngineHost.RegisterScene (next, () => { });
		Load ("ending", () => {
			GameObject cam = new GameObject ("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera> ();
			cam.AddComponent<FadeToBlack> ();
			end = new GameObject ("ending").AddComponent<EndScene> ();
			end.nextScene = "credits";
			end.nextScene_mobile = "credits_touch";
			other = end.gameObject.AddComponent<animatonTest> ();
			other.otherObject = Child ("bird", null);
			other.otherObject.AddComponent<Animation> ().AddClip (new AnimationClip ("flying", 1f), "flying");
		});
		// Each animation-event method is sent directly. OtherAnimation plays the bird's clip,
		// FadeOut starts the camera's fade, and ChangeScene loads the scene for the platform.
		end.SendMessage ("OtherAnimation");
		Assert.True (other.otherObject.animation.IsPlaying ("flying"));
		end.SendMessage ("FadeOut");
		Assert.True (Camera.main.GetComponent<FadeToBlack> ().fadeOut);
		end.SendMessage ("ChangeScene");
		EngineHost.Step (3);
		Assert.Equal (next, Application.loadedLevelName);
		NoExceptions ();
	}
}
