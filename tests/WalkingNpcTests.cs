// Jobs 10 (walking levels) and 11 (NPC dialogue, quests and rewards), run on the stand-ins.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkingNpcTests
{
	// ---- scene builders ----

	static GameObject Box (string name, Vector3 pos, Vector3 size, bool trigger)
	{
		// The collider keeps its default size, so the transform's scale sets how big the box is.
		// trigger decides whether the box blocks or only reports entry.
		GameObject go = new GameObject (name);
		go.transform.position = pos;
		go.transform.localScale = size;
		go.AddComponent<BoxCollider> ().isTrigger = trigger;
		return go;
	}

	static LevelEnd Exit (string name, Vector3 pos, float offset, string next, int nextExit)
	{
		// offset moves the arriving player off the exit along x. Arriving at fromA, at x 100 with
		// offset -3, puts him at 97.
		LevelEnd end = Box (name, pos, Vector3.one, true).AddComponent<LevelEnd> ();
		end.offset = offset;
		end.nextLevel = next;
		end.nextLevelExit = nextExit;
		return end;
	}

	/// <summary>A walking level: its camera, the ground (top at y 0, z -20..20) and its exits.</summary>
	static void Level (params LevelEnd[] exits)
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<Animation> ();
		if (GameObject.Find ("guiObject") == null) // FadeToBlack wants the pause menu on guiObject
			cam.AddComponent<FadeToBlack> ();
		cam.AddComponent<PlatCam> ().distance = 30;
		Box ("ground", new Vector3 (0, -5, 0), new Vector3 (400, 10, 40), false);
		// The exits are given in order, so an exit's index here is the number that another level's
		// nextLevelExit names.
		new GameObject ("sceneControl").AddComponent<SceneControl> ().levelExits = exits.Select (e => e.transform).ToArray ();
	}

	/// <summary>Starts the game on the menu's first slot, runs setup (what the slot's save holds) and walks into the level from the menu; the game drops the player onto his spot at.</summary>
	static GameObject Enter (string level, Vector3 at, System.Action setup = null)
	{
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		// setup runs after the menu has stepped and before the level is entered, so whatever it
		// writes is in place when the level starts.
		Singleton.thisSaveFile = "save0";
		Singleton.controls = "keyboard";
		Singleton.canSaveNow = true;
		if (setup != null)
			setup ();
		// The spot where the player is placed when he arrives from the menu.
		Singleton.doodleCampaignPlacing = at;
		Singleton.LoadNextLevelFromMenu (level);
		Arrive (level);
		Camera.main.SendMessage ("EndAnimation"); // the intro animation's end event
		// Allows up to 500 frames for the player to land.
		Fresh.StepUntil (() => Singleton.thePlayer.GetComponent<CharacterMover_Physics> ().grounded, 500);
		return Singleton.thePlayer;
	}

	/// <summary>Drops the player from just above x, 0.5, z onto the ground (gravity as the loading scene set it) and lets him land.</summary>
	static void Stand (Vector3 at)
	{
		// Velocity is cleared first so an earlier walk or fall cannot carry him past the spot. He
		// is set one unit above it, and the 12 frames let him land and fire any trigger there.
		Singleton.thePlayer.rigidbody.velocity = Vector3.zero;
		Singleton.thePlayer.transform.position = at + Vector3.up;
		EngineHost.Step (12);
	}

	/// <summary>Steps until the level has loaded and the loading scene's script has set gravity and gone.</summary>
	static void Arrive (string level)
	{
		Fresh.StepUntil (() => Application.loadedLevelName == level && GameObject.Find ("loader") == null, 500);
	}

	// ---- job 10: walking levels ----

	[Fact]
	public void PlayerWalksJumpsCrossesABridgeSavesAtACheckpointRespawnsAndLeavesByTheExit ()
	{
		// root is the data folder that Fresh.Engine sets up; saves are looked for under
		// Data/CloudSaves inside it.
		string root = Fresh.Engine ();
		Bridges bridge = null;
		EngineHost.RegisterScene ("walkA", () => {
			LevelEnd exitA = Exit ("exitA", new Vector3 (60, 0.5f, 0), 0, "nowhere", 1);
			// exitA's own nextLevel is nowhere. GatewaySwap replaces it with walkB on a standard
			// platform, which is where the player arrives later.
			GatewaySwap swap = exitA.gameObject.AddComponent<GatewaySwap> ();
			swap.standardScene = "walkB";
			swap.mobileScene = "walkM";
			Level (Exit ("startA", new Vector3 (0, 0.5f, 0), 3, "walkB", 0), exitA);
			Checkpoint point = Box ("checkpoint", new Vector3 (40, 0.5f, 0), Vector3.one, true).AddComponent<Checkpoint> ();
			point.mainQuest = true;
			point.whichQuest = 2;
			Box ("deathBox", new Vector3 (-40, 0.5f, 0), Vector3.one, true).AddComponent<DeathBox> ();
			bridge = Box ("bridge", new Vector3 (20, 0.5f, 0), Vector3.one, true).AddComponent<Bridges> ();
		});
		EngineHost.RegisterScene ("walkB", () => Level (Exit ("startB", new Vector3 (0, 0.5f, 0), 3, "walkA", 0), Exit ("fromA", new Vector3 (100, 0.5f, 5), -3, "walkA", 1)));
		GameObject player = Enter ("walkA", new Vector3 (3, 0.5f, 0));
		CharacterMover_Physics mover = player.GetComponent<CharacterMover_Physics> ();
		EngineHost.Run (1);
		Assert.Equal (-150, Physics.gravity.y);
		Assert.True (mover.grounded);
		Assert.Equal (0.5f, player.transform.position.y, 2);

		EngineHost.SetAxis ("Horizontal", 1);
		EngineHost.Run (0.5f);
		EngineHost.SetAxis ("Horizontal", 0);
		Assert.True (player.transform.position.x > 6, "walked right: " + player.transform.position);
		// A sprite x scale of 1 after walking right means the sprite faces right.
		Assert.Equal (1, mover.spriteObject.GetComponent<tk2dAnimatedSprite> ().scale.x);
		Assert.InRange (Camera.main.transform.position.x, player.transform.position.x - 1, player.transform.position.x + 1);
		EngineHost.Run (0.5f);
		float stopped = player.transform.position.x;
		EngineHost.Run (0.5f);
		// Half a second after the axis is released the player must have stopped, with x unchanged
		// to two decimals over the next half second.
		Assert.Equal (stopped, player.transform.position.x, 2);
		EngineHost.TapButton ("Jump");
		EngineHost.Step (3);
		// Three frames after Jump he must be above his standing height of 0.5 and off the ground.
		Assert.True (player.transform.position.y > 0.6f && !mover.grounded);
		EngineHost.Run (1);
		Assert.True (mover.grounded);
		Assert.Equal (0.5f, player.transform.position.y, 2);

		Stand (new Vector3 (20, 0.5f, 0));
		// Standing on the bridge trigger sets nearBridge. Interact then carries him to z 20, the
		// far edge of the ground, and the bridge can no longer move.
		Assert.True (Singleton.nearBridge);
		EngineHost.TapButton ("Interact");
		EngineHost.Run (1.2f);
		Assert.Equal (20, player.transform.position.z);
		Assert.False (bridge.canMove);

		Stand (new Vector3 (40, 0.5f, 0));
		// The checkpoint, a main quest with whichQuest 2, sets groundQuests[2], records walkA and
		// the spot as the return point, and writes save0.
		Assert.True (Singleton.groundQuests [2]);
		Assert.Equal ("walkA", Singleton.campaignScene);
		Assert.Equal (new Vector3 (40, 0.5f, 0), Singleton.doodleReturn);
		Assert.True (File.Exists (Path.Combine (root, "Data", "CloudSaves", "save0")));
		player.rigidbody.useGravity = false; // wedged in the air, still, for over a second: back to the return point
		// Set at y 20 with gravity off, he hangs still. After 2.5 s he must have been moved back
		// to the checkpoint's return point.
		Stand (new Vector3 (30, 20, 0));
		EngineHost.Run (2.5f);
		Assert.True (Vector3.Distance (new Vector3 (40, 0.5f, 0), player.transform.position) < 0.01f, "returned: " + player.transform.position);
		player.rigidbody.useGravity = true;

		Stand (new Vector3 (-20, 0.5f, 0));
		// Touching the death box turns saving off and starts the camera's fade-out.
		Stand (new Vector3 (-40, 0.5f, 0));
		Assert.False (Singleton.canSaveNow);
		Assert.True (Camera.main.GetComponent<FadeToBlack> ().fadeOut);
		EngineHost.Run (3.1f); // dropped above the checkpoint, he lands there
		Assert.True (Vector3.Distance (new Vector3 (40, 0.5f, 0), player.transform.position) < 0.01f, "back at the checkpoint: " + player.transform.position);

		// Touching exitA at x 60 loads walkB. He arrives at exit 1 (fromA, x 100, z 5) moved by
		// its offset -3 to x 97, the same player object carries over, and the mover's depth
		// follows the new z of 5.
		Stand (new Vector3 (60, 0.5f, 0));
		Arrive ("walkB");
		Assert.Same (player, Singleton.thePlayer);
		Assert.Equal (97, player.transform.position.x, 3);
		Assert.Equal (5, player.transform.position.z, 3);
		Assert.Equal (5, mover.depth);

		// Replacing thePlayer with a new doodle at x 130 checks that the camera follows whatever
		// thePlayer holds, not the object it started with.
		GameObject next = (GameObject)Object.Instantiate (Singleton.Instance.doodle, new Vector3 (130, 0.5f, 5), Quaternion.identity);
		Object.Destroy (player);
		Singleton.thePlayer = next; // a new player: the camera follows him
		EngineHost.Run (0.5f);
		Assert.Equal (130, Camera.main.transform.position.x, 0);
		Assert.Empty (EngineHost.Exceptions);
	}

	// ---- job 11: NPC dialogue, quests and rewards ----

	static GameObject Thing (string name)
	{
		GameObject go = EngineHost.Prefab (name);
		go.AddComponent<BoxCollider> ();
		return go;
	}

	/// <summary>A mission-giving NPC as its prefab holds it: dialogue, prompt, reward drops, take-off.</summary>
	static AllInteractions Npc (GameObject go)
	{
		go.AddComponent<MeshRenderer> ();
		AllInteractions npc = go.AddComponent<AllInteractions> ();
		npc.questGiver = true;
		npc.missionScene = "mission1";
		npc.missionName = "Greg's Mission";
		// The last line, /quest, is a keyword rather than shown text: paging onto it draws the yes
		// button that accepts the mission.
		npc.baseDialogue = new[] { "Hello.", "Will you help?", "/quest" };
		// The rewards are in tier order gold, silver, bronze. The score tests show which of them
		// drop for a given number of lives left.
		npc.rewards = new[] { Thing ("gold"), Thing ("silver"), Thing ("bronze") };
		npc.deathParticle = EngineHost.Prefab ("poof");
		go.AddComponent<NotifyGUI> ().notifyPos = go;
		go.AddComponent<GiveItem> ().tossOffset = new Vector3 (0, 2, 0);
		GameObject takeOff = EngineHost.Prefab ("takeOff");
		takeOff.AddComponent<Animation> ().clip = new AnimationClip ("takeOff", 1f);
		go.AddComponent<QuestAnimaton> ().takeOffAnimation = takeOff;
		return npc;
	}

	/// <summary>The "village" level: guiObject's prompt panel and store, and the NPC greg at x 10 (setup as the inspector sets him); the player arrives at x 3.</summary>
	static void Village (System.Action<AllInteractions> setup = null)
	{
		// Registered as a resource so forceTalkCollider can be loaded by name while the game runs.
		GameObject force = EngineHost.Prefab ("forceTalkCollider");
		force.AddComponent<BoxCollider> ().isTrigger = true;
		force.AddComponent<ForceToTalkToMe> ();
		EngineHost.RegisterResource ("forceTalkCollider", force);
		// A bare customizer with only a camera, reached after a mission is accepted.
		EngineHost.RegisterScene ("customizer", () => new GameObject ("Main Camera").AddComponent<Camera> ().tag = "MainCamera");
		EngineHost.RegisterScene ("village", () => {
			GameObject gui = new GameObject ("guiObject");
			NotificationGui notes = gui.AddComponent<NotificationGui> ();
			notes.notifyPanel = gui.AddComponent<UIPanel> ();
			notes.notifyPosition = new GameObject ("notifyPosition").transform;
			notes.notifyTween = gui.AddComponent<TweenAlpha> ();
			GameObject button = new GameObject ("NotifyButton");
			notes.notifyCollider = button.AddComponent<BoxCollider> ();
			UIButton b = button.AddComponent<UIButton> ();
			b.buttonTarget = notes;
			b.buttonMessage = "Click";
			gui.AddComponent<StoreGui> ().storeTween = gui.AddComponent<TweenPosition> ();
			// The village's only exit leads back to the village itself, at index 0.
			Level (Exit ("start", new Vector3 (0, 0.5f, 0), 3, "village", 0));
			GameObject greg = new GameObject ("npc_greg");
			greg.transform.position = new Vector3 (10, 0.5f, 0);
			AllInteractions npc = Npc (greg);
			if (setup != null)
				setup (npc);
		});
	}

	[Fact]
	public void WalkingUpToTheNpcShowsThePromptTalkingAcceptsTheMissionAndTheReturnGivesTheTierRewards ()
	{
		string root = Fresh.Engine ();
		Village ();
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		// Only customizer and mission1 are listed as flight levels; accepting the mission must
		// pass through the customizer.
		Singleton.Instance.FlightLevels = new System.Collections.Generic.List<string> { "customizer", "mission1" };
		GameObject manager = new GameObject ("NPCManager"); // kept on the Singleton object
		manager.transform.parent = Singleton.Instance.transform;
		NPCManager npcs = manager.AddComponent<NPCManager> ();
		npcs.actualNPC = false;
		// The manager holds its own copy of the NPC prefab. After the mission, it is this copy's
		// clone that is found in the village.
		npcs.allNPCs = new[] { Npc (EngineHost.Prefab ("npc_greg")).gameObject };
		Enter ("village", new Vector3 (3, 0.5f, 0));
		AllInteractions greg = GameObject.Find ("npc_greg").GetComponent<AllInteractions> ();
		UIPanel prompt = GameObject.Find ("guiObject").GetComponent<NotificationGui> ().notifyPanel;
		// Arriving at x 3 next to the NPC shows the prompt. At x 25 he is out of range and the
		// prompt hides, and it shows again back at x 3.
		Assert.True (prompt.enabled);
		Stand (new Vector3 (25, 0.5f, 0));
		Assert.False (prompt.enabled);
		Stand (new Vector3 (3, 0.5f, 0));
		Assert.True (prompt.enabled);

		// The prompt's button opens the dialogue, and each Interact tap pages to the next line
		// until /quest draws the yes button.
		GameObject.Find ("NotifyButton").SendMessage ("OnClick");
		EngineHost.Step (12);
		Assert.True (greg.dialogueBox);
		Assert.Contains (EngineHost.GuiDraws, d => d.text == "Hello.");
		EngineHost.TapButton ("Interact");
		EngineHost.Step (12);
		Assert.Contains (EngineHost.GuiDraws, d => d.text == "Will you help?");
		EngineHost.TapButton ("Interact");
		EngineHost.Step (3);
		Assert.Contains (EngineHost.GuiDraws, d => d.style == "yesBtn");
		EngineHost.Click ("yesBtn");
		EngineHost.Step ();
		// Accepting records the mission scene, the NPC, the level left and the spot to return to.
		// The take-off animation object appears before the customizer loads.
		Assert.Equal ("mission1", Singleton.missionScene);
		Assert.Equal ("npc_greg", Singleton.lastNPC);
		Assert.Equal ("village", Singleton.lastExpLevel);
		Assert.True (Vector3.Distance (new Vector3 (3, 0.5f, 0), Singleton.doodleReturn) < 0.01f);
		Assert.NotNull (GameObject.Find ("takeOff(Clone)"));
		Fresh.StepUntil (() => Application.loadedLevelName == "customizer", 500);
		Assert.True (Singleton.customize);

		Singleton.lives = 3; // the mission ends with 3 lives left
		Singleton.Instance.ReturnToPlanet ();
		Arrive ("village");
		Stand (new Vector3 (3, 0.5f, 0));
		// Back in the village the NPC is the manager's clone. It opens with its won line, and one
		// Interact brings up the score screen.
		AllInteractions back = GameObject.Find ("npc_greg(Clone)").GetComponent<AllInteractions> ();
		Assert.True (back.dialogueBox);
		Assert.Contains (EngineHost.GuiDraws, d => d.text == "you won!");
		EngineHost.TapButton ("Interact");
		EngineHost.Step (3);
		Assert.True (back.scoreGui);
		// With 3 lives and no earlier score, silver and bronze drop but not gold, and 3 becomes
		// the mission's high score, saved to save0.
		EngineHost.Run (10);
		Assert.Null (GameObject.Find ("gold(Clone)"));
		Assert.NotNull (GameObject.Find ("silver(Clone)"));
		Assert.NotNull (GameObject.Find ("bronze(Clone)"));
		Assert.Equal (3, Singleton.allMissions.Single (m => m.mName == "Greg's Mission").highScore);
		Assert.True (File.Exists (Path.Combine (root, "Data", "CloudSaves", "save0")));
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (0, 3, "silver bronze")]
	[InlineData (3, 5, "gold")]
	[InlineData (5, 2, "")]
	public void TheScoreScreenGivesEachTierTheLivesLeftReachOnceAndSavesTheBestScore (int highScore, int lives, string given)
	{
		Fresh.Engine ();
		Village ();
		Enter ("village", new Vector3 (3, 0.5f, 0), () => {
			Singleton.allMissions [0].mName = "Greg's Mission";
			Singleton.allMissions [0].highScore = highScore;
		});
		AllInteractions greg = GameObject.Find ("npc_greg").GetComponent<AllInteractions> ();
		// returnedFromMission is set by hand so the first Interact opens the score dialogue rather
		// than the mission offer.
		greg.returnedFromMission = true;
		Singleton.lives = lives;
		EngineHost.TapButton ("Interact");
		EngineHost.Step (12);
		EngineHost.TapButton ("Interact");
		EngineHost.Run (10);
		Assert.Equal (given, string.Join (" ", new[] { "gold", "silver", "bronze" }.Where (r => GameObject.Find (r + "(Clone)") != null)));
		// The best score is the larger of the old score and lives left, for example 3 and 5 give
		// 5. It must also come back after save0 is loaded, so the score screen saved it. Tiers
		// already reached earlier drop nothing: 5 then 2 gives no reward.
		int best = System.Math.Max (highScore, lives);
		Assert.Equal (best, Singleton.allMissions [0].highScore);
		SaveLoad.Load ("save0");
		Assert.Equal (best, Singleton.allMissions [0].highScore);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void AQuestGiverTakesOneMissionSlotPerMissionName ()
	{
		Fresh.Engine ();
		Village ();
		// Fifty blank missions. The repeated name must reuse its slot, so only two are taken and
		// the third keeps the blank name notUsed.
		Singleton.allMissions = Enumerable.Range (0, 50).Select (i => new MissionClass ()).ToArray ();
		EngineHost.Build (() => {
			new GameObject ("Main Camera").AddComponent<Camera> ().tag = "MainCamera";
			foreach (string mission in new[] { "Greg's Mission", "Other", "Greg's Mission" })
				Npc (new GameObject ("npc")).missionName = mission;
		});
		EngineHost.Step ();
		Assert.Equal (new[] { "Greg's Mission", "Other", "notUsed" }, Singleton.allMissions.Take (3).Select (m => m.mName));
		// The first slot also takes the NPC's missionScene.
		Assert.Equal ("mission1", Singleton.allMissions [0].mScene);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void TheCampaignDoorOpensAndItsNpcLeavesOnlyOnceTheCampaignIsUnlocked (bool unlocked)
	{
		Fresh.Engine ();
		Singleton.campaignUnlocked = unlocked;
		GameObject player = null;
		Animation door = null;
		EngineHost.Build (() => {
			door = Box ("campaignDoor", Vector3.zero, Vector3.one, true).AddComponent<Animation> ();
			door.AddClip (new AnimationClip ("campaignDoor", 1f), "campaignDoor");
			door.gameObject.AddComponent<CampaignDoor> ();
			new GameObject ("campaignNPC").AddComponent<CampaignNPC> ();
			// The player starts at x 5, outside the door's unit trigger, and is moved into it
			// after one step so the trigger fires on entry.
			player = Box ("player", new Vector3 (5, 0, 0), Vector3.one, false);
			player.tag = "Player";
			player.AddComponent<Rigidbody> ().useGravity = false;
		});
		EngineHost.Step ();
		// Moving him onto the door fires both triggers at once: the door opens and the NPC is
		// removed only when the campaign is unlocked.
		player.transform.position = Vector3.zero;
		EngineHost.Step ();
		Assert.Equal (unlocked, door.IsPlaying ("campaignDoor"));
		Assert.Equal (unlocked, GameObject.Find ("campaignNPC") == null);
	}

	[Fact]
	public void TriggersActWhileThePlayerIsInsideAndAGroundQuestMovesTheWorldOnTheNextLoad ()
	{
		Fresh.Engine ();
		GameObject player = null, platform = null, lamp = null, door = null;
		EngineHost.Build (() => {
			player = Box ("player", new Vector3 (50, 0, 0), Vector3.one, false);
			player.tag = "Player";
			player.AddComponent<Rigidbody> ().useGravity = false;
			Box ("quest", Vector3.zero, Vector3.one, true).AddComponent<SetGroundQuest> ();
			platform = new GameObject ("platform");
			platform.AddComponent<OscillatePlatform> ();
			platform.AddComponent<Rotate> ();
			Box ("components", new Vector3 (10, 0, 0), Vector3.one, true).AddComponent<TriggerComponents> ().whichObjects = new[] { platform };
			lamp = new GameObject ("lamp");
			ActivateGameObject activate = Box ("activate", new Vector3 (20, 0, 0), Vector3.one, true).AddComponent<ActivateGameObject> ();
			activate.myGO = new[] { lamp };
			activate.otherTrigger = player;
			door = new GameObject ("door");
			OnOffLerp lerp = door.AddComponent<OnOffLerp> ();
			lerp.onPosition = new Vector3 (0, 5, 0);
			lerp.lerpSpeed = 100;
			Box ("lerp", new Vector3 (30, 0, 0), Vector3.one, true).AddComponent<TriggerLerp> ().lerpingObject = door;
		});
		// at moves the player to x, steps twice, and reports the platform's two scripts, the
		// lamp's active flag and the door's height in one string.
		System.Func<float, string> at = x => {
			player.transform.position = new Vector3 (x, 0, 0);
			EngineHost.Step (2);
			return platform.GetComponent<OscillatePlatform> ().enabled + " " + platform.GetComponent<Rotate> ().enabled + " " + lamp.active + " " + door.transform.position.y;
		};
		Assert.Equal ("False False False 0", at (50));
		// x 10 is inside the components trigger, and the platform's two scripts are enabled only
		// while the player stays there.
		Assert.Equal ("True True False 0", at (10));
		Assert.Equal ("False False True 0", at (20));
		// With lerpSpeed 100 the door reaches its on height of 5 within the two frames, and it
		// goes back down once the player leaves.
		Assert.Equal ("False False False 5", at (30));
		Assert.False (Singleton.groundQuests [0]);
		// Entering the SetGroundQuest trigger at x 0 sets groundQuests[0].
		Assert.Equal ("False False False 0", at (0));
		Assert.True (Singleton.groundQuests [0]);

		GameObject moved = null, dug = null;
		SimpleMover cart = null, wheeled = null;
		// This build runs as a fresh load with groundQuests[0] already set. The destination moves
		// its excavator to the spot, and the trigger removes its own excavator.
		EngineHost.Build (() => {
			ExcavatorDestination destination = new GameObject ("destination").AddComponent<ExcavatorDestination> ();
			destination.excavator = moved = new GameObject ("excavator");
			destination.excPosition = new GameObject ("spot").transform;
			destination.excPosition.position = new Vector3 (7, 7, 7);
			new GameObject ("trigger").AddComponent<ExcavatorTrigger> ().excavator = dug = new GameObject ("excavator");
			cart = new GameObject ("cart").AddComponent<SimpleMover> ();
			cart.gameObject.AddComponent<Rigidbody> ().useGravity = false;
			cart.moveDirection = SimpleMover.dirEnum.horizontal;
			cart.linkedToQuest = true;
			cart.moveForce = cart.maxSpeed = 5;
			wheeled = new GameObject ("wheeledCart").AddComponent<SimpleMover> ();
			wheeled.wheels = wheeled.linkedToQuest = true;
			wheeled.whichQuest = 1;
			wheeled.allWheels = new[] { new GameObject ("wheel") };
			wheeled.allWheels [0].AddComponent<HingeJoint> ();
		});
		EngineHost.Step (3);
		Assert.Equal (new Vector3 (7, 7, 7), moved.transform.position);
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True (dug == null);
		Assert.InRange (cart.rigidbody.velocity.x, 0.1f, 5f); // along direction, up to maxSpeed
		Assert.False (wheeled.allWheels [0].GetComponent<HingeJoint> ().useMotor); // its quest (1) not done
		Singleton.groundQuests [1] = true;
		EngineHost.Step ();
		Assert.True (wheeled.allWheels [0].GetComponent<HingeJoint> ().useMotor);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (RuntimePlatform.Android, "mobile")]
	[InlineData (RuntimePlatform.OSXPlayer, "standard")]
	public void AGatewayExitLeadsToTheLevelForThePlatform (RuntimePlatform platform, string level)
	{
		Fresh.Engine ();
		EngineHost.SetPlatform (platform);
		LevelEnd end = null;
		EngineHost.Build (() => {
			end = Exit ("exit", Vector3.zero, 0, "nowhere", 0);
			GatewaySwap swap = end.gameObject.AddComponent<GatewaySwap> ();
			swap.standardScene = "standard";
			swap.mobileScene = "mobile";
		});
		// One step is enough for GatewaySwap to overwrite nextLevel for the platform.
		EngineHost.Step ();
		Assert.Equal (level, end.nextLevel);
	}

	[Fact]
	public void ACameraZoneTurnsTheCameraWhileThePlayerIsInsideAndBackWhenItLeaves ()
	{
		Fresh.Engine ();
		GameObject player = null;
		PlatCam cam = null;
		EngineHost.Build (() => {
			GameObject camera = new GameObject ("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera> ();
			cam = camera.AddComponent<PlatCam> ();
			cam.enabled = false; // not following anyone: only the zone moves the camera
			cam.distance = 30;
			CamAngle zone = Box ("zone", Vector3.zero, Vector3.one, true).AddComponent<CamAngle> ();
			zone.newAngle = new Vector3 (20, 0, 0);
			zone.newDist = 50;
			zone.resetAngleOnExit = true;
			player = Box ("player", new Vector3 (5, 0, 0), Vector3.one, false);
			player.tag = "Player";
			player.AddComponent<Rigidbody> ().useGravity = false;
		});
		EngineHost.Step ();
		// stay puts the player at x, runs the given seconds, and reports the camera's x angle and
		// distance, rounded.
		System.Func<float, float, string> stay = (x, seconds) => {
			player.transform.position = new Vector3 (x, 0, 0);
			EngineHost.Run (seconds);
			return Mathf.Round (cam.transform.eulerAngles.x) + " " + Mathf.Round (cam.distance);
		};
		// Inside the zone the camera turns to 20 degrees at distance 50. Outside, resetAngleOnExit
		// brings back 0 and 30.
		Assert.Equal ("20 50", stay (0, 1.2f));
		Assert.Equal ("0 30", stay (5, 1.2f));
		stay (0, 0.4f); // out again before the turn ends, and back in before the turn back ends
		stay (5, 0.3f);
		// Even after a turn and a turn-back are both cut short, a full stay inside still ends at
		// the zone's angle and distance.
		Assert.Equal ("20 50", stay (0, 1.2f));
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>Talks to greg (no quest of his own) standing next to him, paging once past the first line.</summary>
	static AllInteractions Talk (string[] dialogue, System.Action<AllInteractions> setup)
	{
		Fresh.Engine ();
		Village (g => {
			g.questGiver = false;
			g.baseDialogue = dialogue;
			setup (g);
		});
		Enter ("village", new Vector3 (3, 0.5f, 0));
		// Two Interact taps: the first opens the dialogue, and the second pages past the first
		// line.
		EngineHost.TapButton ("Interact");
		EngineHost.Step (12);
		EngineHost.TapButton ("Interact");
		EngineHost.Step (3);
		return GameObject.Find ("npc_greg").GetComponent<AllInteractions> ();
	}

	[Theory]
	[InlineData (0, "Fly?", 1)]
	[InlineData (10, "Again?", 9)]
	public void TheEndlessNpcOffersAStartOrAContinueByTheFarthestWave (int farthest, string line, int wave)
	{
		Singleton.currentInfWave = 0;
		Talk (new[] { "default" }, g => {
			Singleton.farthestInfWave = farthest; // after the save has loaded
			g.infiniteMission = true;
			g.missionScene = "infLevel";
			ChangeDialogue change = g.gameObject.AddComponent<ChangeDialogue> ();
			// The first two wave thresholds pick the line set. Farthest 0 gives the start line and
			// sets wave 1; farthest 10 gives the continue line and sets wave 9.
			change.wavesForDialogue = new[] { 0, 5, 99, 99, 99, 99 };
			change.dialogue1 = new[] { "Fly?", "/startInf" };
			change.dialogue2 = new[] { "Again?", "/continueInf" };
		});
		Assert.Contains (EngineHost.GuiDraws, d => d.text == line);
		Assert.Contains (EngineHost.GuiDraws, d => d.style == "yesBtn");
		Assert.Equal (wave, Singleton.currentInfWave);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData ("/giveAch", RuntimePlatform.Android, "True False False")]
	[InlineData ("/switch", RuntimePlatform.Android, "False True False")]
	[InlineData ("/openShop", RuntimePlatform.Android, "False False True")]
	[InlineData ("/openShop", RuntimePlatform.WindowsPlayer, "False False False")]
	public void TheDialogueKeywordsGiveTheAchievementThrowTheSwitchOrOpenTheStoreOnMobile (string keyword, RuntimePlatform platform, string done)
	{
		StoreGui.storeOpen = false;
		GameObject lamp = null;
		AllInteractions greg = Talk (new[] { "Look.", keyword }, g => {
			EngineHost.SetPlatform (platform);
			// The achievement list is reset to one locked achievement named friend, so /giveAch
			// shows up at index 0.
			AcheivementList.acheivementNames = new[] { "friend" };
			AcheivementList.acheivementUnlocked = new bool[1];
			AcheivementList.newAchievementsPending = new System.Collections.Generic.List<string> ();
			AcheivementList.achievmentIntsPending = new System.Collections.Generic.List<int> ();
			AcheivementHitBox friend = new GameObject ("friend").AddComponent<AcheivementHitBox> ();
			friend.achievementName = "friend";
			g.gameObject.AddComponent<AchievementGiver> ().achievements = new[] { friend };
			lamp = new GameObject ("lamp");
			// The lamp starts inactive, so /switch shows as it turning active.
			lamp.active = false;
			g.gameObject.AddComponent<ThrowSwitch> ().switchedObjects = new[] { lamp };
		});
		// One second after the keyword, its effect has happened and the dialogue box has closed.
		// The store opens only on Android.
		EngineHost.Run (1);
		Assert.Equal (done, AcheivementList.acheivementUnlocked [0] + " " + lamp.active + " " + StoreGui.storeOpen);
		Assert.False (greg.dialogueBox);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (false, true, true)]
	[InlineData (true, false, true)]
	[InlineData (true, true, false)]
	public void AForcedTalkStartsWhenThePlayerWalksInUnlessItIsForTheBeginningAndTheCustomizerWasSeen (bool beginningOnly, bool seen, bool talks)
	{
		Fresh.Engine ();
		Village (g => {
			g.questGiver = false;
			// The force trigger sits at x 6, between the arrival spot and the NPC.
			ForceToTalkToMe force = Box ("force", new Vector3 (6, 0.5f, 0), Vector3.one, true).AddComponent<ForceToTalkToMe> ();
			force.whichNPC = g.gameObject;
			force.beginningOnly = beginningOnly;
		});
		Enter ("village", new Vector3 (3, 0.5f, 0));
		Singleton.customizeTutorials [0] = seen;
		// The two home-garden places start different, so the check can see the first become equal
		// to the second. That happens only when the trigger is not beginningOnly.
		Singleton.doodleHomeGardenPlace = Vector3.zero;
		Singleton.doodleHomeGardenPlace2 = Vector3.one;
		Stand (new Vector3 (6, 0.5f, 0));
		AllInteractions greg = GameObject.Find ("npc_greg").GetComponent<AllInteractions> ();
		Assert.Equal (talks, greg.dialogueBox);
		Assert.Equal (!beginningOnly, Singleton.doodleHomeGardenPlace == Vector3.one);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void LerpRotateTurnsAPropTowardItsDesiredRotation ()
	{
		Fresh.Engine ();
		LerpRotate prop = null;
		EngineHost.Build (() => prop = new GameObject ("prop").AddComponent<LerpRotate> ());
		// desiredRot is set after the build and before any step, so the prop turns from its
		// starting rotation toward it.
		prop.desiredRot = 0.5f;
		EngineHost.Step (300);
		Assert.InRange (prop.transform.eulerAngles.z, 55f, 65f);	// rotation.z 0.5: sixty degrees, turned the short way
	}
}
