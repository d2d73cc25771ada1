// The start: does the engine host's part and no more. It creates what the first scene ("menu")
// holds and registers what the scenes the menu goes to hold ("loading", "homeGarden"), then steps
// frames and prints the log and the text the menu shows. Scenes and art are not written: each
// object here carries only the scripts and widgets that the game's code reaches for.
//
//   dotnet run --project example                 show the menu
//   dotnet run --project example -- --new-game 2 click New Game on slot 2 and go on to homeGarden
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>The parts registered under Resources "LoadablePrefabs", with their Item.customIndex.</summary>
	public static readonly string[] partNames = { "wing_basic", "gun_basic", "nose_basic", "gun_spread" };
	public static readonly int[] partIndexes = { 0, 1, 0, 0 };

	public static void Register ()
	{
		EngineHost.RegisterResource ("AudioObject", MakeAudioObject ());
		for (int i = 0; i < partNames.Length; i++)
			EngineHost.RegisterResource ("LoadablePrefabs/" + partNames [i], MakePart (partNames [i], partIndexes [i]));
		GameObject singleton = MakeSingletonPrefab ();
		EngineHost.RegisterScene ("menu", () => BuildMenu (singleton));
		EngineHost.RegisterScene ("loading", BuildLoading);
		EngineHost.RegisterScene ("homeGarden", BuildHomeGarden);
	}

	static GameObject MakeAudioObject ()
	{
		GameObject audio = EngineHost.Prefab ("AudioObject");
		audio.AddComponent<AudioSource> ();
		return audio;
	}

	static GameObject MakePart (string name, int customIndex)
	{
		GameObject part = EngineHost.Prefab (name);
		part.AddComponent<Item> ().customIndex = customIndex;
		part.AddComponent<UpgradeStats> ();
		return part;
	}

	/// <summary>The Singleton prefab: the game's lasting object, with the pool its scripts spawn from.</summary>
	static GameObject MakeSingletonPrefab ()
	{
		GameObject prefab = EngineHost.Prefab ("Singleton");
		prefab.tag = "singleton";
		Singleton singleton = prefab.AddComponent<Singleton> ();
		prefab.AddComponent<SteamStatsCaller> ();
		EngineHost.Prefab ("PoolObj", prefab.transform).AddComponent<SpawnPool> ().poolName = "SinglePool";
		singleton.doodle = MakeDoodlePrefab ();
		return prefab;
	}

	/// <summary>The walking player: the inspector's mass, and quest off (PlatCam sets it while the intro runs).</summary>
	static GameObject MakeDoodlePrefab ()
	{
		GameObject doodle = EngineHost.Prefab ("doodle");
		doodle.tag = "Player";
		doodle.AddComponent<Rigidbody> ().mass = 10;
		doodle.AddComponent<BoxCollider> ();
		GameObject sprite = EngineHost.Prefab ("sprite", doodle.transform);
		sprite.AddComponent<tk2dAnimatedSprite> ();
		sprite.AddComponent<MeshRenderer> ();
		CharacterMover_Physics mover = doodle.AddComponent<CharacterMover_Physics> ();
		mover.spriteObject = sprite;
		mover.quest = false;
		return doodle;
	}

	static GameObject Child (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go;
	}

	static UILabel Label (string name, Transform parent, string text)
	{
		UILabel label = Child (name, parent).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	static GameObject Button (string name, Transform parent, bpuGUI target, string text)
	{
		GameObject go = Child (name, parent);
		go.AddComponent<BoxCollider> ();
		UIButton button = go.AddComponent<UIButton> ();
		button.buttonTarget = target;
		button.buttonMessage = "Click";
		Label ("Label", go.transform, text);
		return go;
	}

	static UIPanel Panel (string name, Transform parent)
	{
		return Child (name, parent).AddComponent<UIPanel> ();
	}

	static TweenPosition Tween (string name, Transform parent)
	{
		TweenPosition tween = Child (name, parent).AddComponent<TweenPosition> ();
		tween.enabled = false;
		return tween;
	}

	static UISprite Fade (string name, Transform parent)
	{
		GameObject go = Child (name, parent);
		go.AddComponent<BoxCollider> ();
		return go.AddComponent<UISprite> ();
	}

	/// <summary>The "menu" scene: the new game's reset (its Awake first), the Initiator, the player remover, a camera and the NGUI main menu on "guiObject".</summary>
	public static void BuildMenu (GameObject singletonPrefab)
	{
		new GameObject ("singletonResetter").AddComponent<SingletonResetter> ();
		new GameObject ("Initiator").AddComponent<Initiator> ().singleton = singletonPrefab;
		new GameObject ("menuCleaner").AddComponent<DieDoodleDie> ();
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();

		GameObject gui = new GameObject ("guiObject");
		MainMenuGui menu = gui.AddComponent<MainMenuGui> ();
		Transform root = gui.transform;
		menu.fullScreenFade = Fade ("fullScreenFade", root);
		menu.confirmFade = Fade ("confirmFade", root);
		menu.clearSaveTween = Tween ("clearSavePopup", root);
		menu.inkwellTween = Tween ("inkwell", root);
		menu.menuPanel = Panel ("saveMenu", root);
		menu.menuTween = menu.menuPanel.gameObject.AddComponent<TweenPosition> ();
		menu.menuTween.enabled = false;
		menu.confirmPanel = Panel ("confirmPopup", root);
		menu.confirmTween = menu.confirmPanel.gameObject.AddComponent<TweenPosition> ();
		menu.confirmTween.enabled = false;
		Button ("ConfirmButton", menu.confirmPanel.transform, menu, "Overwrite");
		Button ("CancelButton", menu.confirmPanel.transform, menu, "Cancel");
		menu.backButtonPanel = Panel ("backPanel", root);
		Button ("MainMenuBackButton", menu.backButtonPanel.transform, menu, "Back");
		menu.quitButtonPanel = Panel ("quitPanel", root);
		Button ("ExitGameButton", menu.quitButtonPanel.transform, menu, "Quit");
		menu.clearButtonPanel = Panel ("clearPanel", root);
		Button ("ClearSaveButton", menu.clearButtonPanel.transform, menu, "Clear Save");
		menu.sparksLabel = Label ("sparksLabel", root, "0");

		menu.menuObject = Child ("menu", root);
		Button ("newGamePg", menu.menuObject.transform, menu, "New Game");
		Button ("continuePg", menu.menuObject.transform, menu, "Continue");
		Button ("creditsPg", menu.menuObject.transform, menu, "Credits");

		for (int slot = 1; slot <= 3; slot++) {
			Transform s = Child ("Game" + slot, menu.menuPanel.transform).transform;
			string p = "Game" + slot;
			typeof(MainMenuGui).GetField (p + "CampaignLabel").SetValue (menu, Label (p + "CampaignLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "WaveLabel").SetValue (menu, Label (p + "WaveLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "SketchesLabel").SetValue (menu, Label (p + "SketchesLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "WingsLabel").SetValue (menu, Label (p + "WingsLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "NosesLabel").SetValue (menu, Label (p + "NosesLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "WeaponsLabel").SetValue (menu, Label (p + "WeaponsLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "EmptyLabel").SetValue (menu, Label (p + "EmptyLabel", s, ""));
			typeof(MainMenuGui).GetField (p + "LoadButton").SetValue (menu, Button (p + "LoadButton", s, menu, "Continue"));
			typeof(MainMenuGui).GetField (p + "StartButton").SetValue (menu, Button (p + "StartButton", s, menu, "New Game"));
		}

		menu.creditsScroller = Child ("credits", root);
		menu.creditsScroller.AddComponent<CreditScroller> ();
		menu.creditsAnimation = Child ("creditsRoll", root);
		Animation roll = menu.creditsAnimation.AddComponent<Animation> ();
		roll.AddClip (new AnimationClip ("menuCredits", 2f), "menuCredits");
		menu.sceneNames = new string[] { "homeGarden", "entrino_spring1" };
		menu.niceLevelNames = new string[] { "Home Garden", "Entrino Spring" };
	}

	/// <summary>The "loading" scene: its camera and the script that loads Singleton.levelToLoad.</summary>
	public static void BuildLoading ()
	{
		new GameObject ("Main Camera").AddComponent<Camera> ().tag = "MainCamera";
		new GameObject ("loader").AddComponent<LoadSceneAdd> ();
	}

	/// <summary>The "homeGarden" scene: its camera and the ground the player lands on.</summary>
	public static void BuildHomeGarden ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<Animation> ();
		cam.AddComponent<FadeToBlack> ();
		cam.AddComponent<PlatCam> ();
		GameObject ground = new GameObject ("ground");
		ground.transform.position = new Vector3 (-100f, 5f, 0f);
		ground.transform.localScale = new Vector3 (400f, 10f, 100f);
		ground.AddComponent<BoxCollider> ();
	}

	/// <summary>What the menu shows: the labels of the active widgets and the OnGUI draws.</summary>
	public static string MenuText ()
	{
		List<string> lines = new List<string> ();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType (typeof(UILabel))) {
			UILabel label = (UILabel)o;
			if (label.enabled && !string.IsNullOrEmpty (label.text) && Shown (label.transform))
				lines.Add (label.transform.parent.name + "/" + label.name + ": " + label.text);
		}
		string gui = EngineHost.GuiText ();
		if (gui.Length > 0)
			lines.Add (gui);
		return string.Join ("\n", lines);
	}

	/// <summary>A widget shows unless a panel above it is switched off.</summary>
	static bool Shown (Transform t)
	{
		for (; t != null; t = t.parent) {
			UIPanel panel = t.GetComponent<UIPanel> ();
			if (panel != null && !panel.enabled)
				return false;
		}
		return true;
	}

	/// <summary>Clicks an NGUI button by its object name, as UICamera sends the click.</summary>
	public static void Click (string buttonName)
	{
		GameObject.Find (buttonName).SendMessage ("OnClick");
		EngineHost.Step ();
	}
}

public static class Program
{
	public static int Main (string[] args)
	{
		int slot = 0;
		for (int i = 0; i < args.Length; i++)
			if (args [i] == "--new-game" && i + 1 < args.Length && (!int.TryParse (args [i + 1], out slot) || slot < 1 || slot > 3)) {
				Console.Error.WriteLine ("--new-game takes a slot from 1 to 3");
				return 2;
			}
		string data = Path.Combine (Directory.GetCurrentDirectory (), "UnityData");
		EngineHost.SetDataPaths (Path.Combine (data, "Data"), Path.Combine (data, "Persistent"));
		Scenes.Register ();
		EngineHost.LoadScene ("menu");
		EngineHost.Step (5);
		Console.WriteLine ("--- the menu shows ---");
		Console.WriteLine (Scenes.MenuText ());
		if (slot == 0)
			return 0;
		Scenes.Click ("newGamePg");
		Console.WriteLine ("--- New Game ---");
		Console.WriteLine (Scenes.MenuText ());
		Scenes.Click ("Game" + slot + "StartButton");
		if (GameObject.Find ("ConfirmButton") != null && Application.loadedLevelName == "menu")
			Scenes.Click ("ConfirmButton");
		for (int frame = 0; frame < 300 && Application.loadedLevelName != "homeGarden"; frame++)
			EngineHost.Step ();
		EngineHost.Step (10);
		Console.WriteLine ("--- now in scene " + Application.loadedLevelName + ", save file " + Singleton.thisSaveFile + " ---");
		return Application.loadedLevelName == "homeGarden" ? 0 : 1;
	}
}
