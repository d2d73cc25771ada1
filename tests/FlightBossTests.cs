// Tests of the flight missions (job 12) and the bosses and final battle (job 13), on scenes built
// here as the host would build them; animation events are called by the test as the engine would.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives whole flight missions through the host engine. Each test calls Fresh.Engine, builds
/// prefabs and scene pieces with the static helpers, and then goes through FlyTo. FlyTo loads the
/// menu, fills the Singleton save state and launches the mission from the customizer. Time moves
/// only through EngineHost.Step, Run and RunUntil, and input only through SetAxis and the button
/// calls, so each assertion follows a fixed count of frames or seconds. Every flying test ends by
/// checking that the host recorded no exception.
/// </summary>
public class FlightBossTests
{
	/// <summary>
	/// Makes a prefab through EngineHost.Prefab under the given parent. Its x and y are relative to
	/// that parent, and z is always 0.
	/// </summary>
	static GameObject P (string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject go = EngineHost.Prefab (name, parent);
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	/// <summary>
	/// Makes a plain scene object rather than a prefab. The parent is set before the local
	/// position, so the object ends at the given x and y in the parent's space, whatever the
	/// parent's world offset.
	/// </summary>
	static GameObject Go (string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	/// <summary>
	/// Adds a cube BoxCollider with the given edge length on all three axes. With trigger true it
	/// overlaps other colliders instead of blocking them.
	/// </summary>
	static void Box (GameObject go, float size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = Vector3.one * size;
		box.isTrigger = trigger;
	}

	/// <summary>
	/// Every damageable target in these tests gets the same 20-wide box. The rounds' 4-wide boxes
	/// and the y offsets in Ship and Wave are measured against it.
	/// </summary>
	static HealthScript Health (GameObject go, string tag, float hp)
	{
		go.tag = tag;
		Box (go, 20f);
		HealthScript health = go.AddComponent<HealthScript> ();
		health.HP = hp;
		return health;
	}

	/// <summary>A pooled round flying along its local up.</summary>
	static GameObject Round (string tag, int layer, float damage, float speed)
	{
		// The round is a prefab used only as a template, handed to a weapon or a pool that spawns
		// copies of it. Gravity is off so the round stays on the flight plane.
		GameObject round = EngineHost.Prefab ("round_" + tag);
		round.tag = tag;
		round.layer = layer;
		round.AddComponent<Rigidbody> ().useGravity = false;
		Box (round, 4f);
		Ammunition ammo = round.AddComponent<Ammunition> ();
		ammo.damage = damage;
		ammo.speed = speed;
		return round;
	}

	/// <summary>The start's part "gun_spread" made a weapon whose exit turns local up to +x.</summary>
	static WeaponScript Gun (WeaponScript.weaponEnum type, GameObject ammunition)
	{
		// The WeaponScript and the exit are added to the loaded part itself, not to a copy of it.
		GameObject gun = (GameObject)Resources.Load ("LoadablePrefabs/gun_spread");
		WeaponScript weapon = gun.AddComponent<WeaponScript> ();
		weapon.weaponType = type;
		weapon.shotsPerSecond = 10f;
		weapon.ammunition = ammunition;
		weapon.exit = P ("exit", gun.transform).transform;
		// Euler (0, 0, -90) is a quarter turn clockwise about z. It takes local up (0, 1, 0) to
		// (1, 0, 0), toward the waves.
		weapon.exit.localRotation = Quaternion.Euler (0f, 0f, -90f);
		return weapon;
	}

	/// <summary>The player ship: core, ink collector, three joints (guns at y 30 and -30, nose) and eight wings.</summary>
	static GameObject Ship ()
	{
		GameObject ship = EngineHost.Prefab ("playerShip");
		ship.tag = "Player";
		ship.AddComponent<Rigidbody> ().isKinematic = true;
		weaponHandler handler = ship.AddComponent<weaponHandler> ();
		ship.AddComponent<ShipControls> ();
		// The core carries the player's HealthScript of 100 HP. The shield and pickups tests read
		// that HP back from core_position by name.
		Health (P ("core_position", ship.transform), "Player", 100f).player = true;
		ship.transform.Find ("core_position").gameObject.layer = 13;
		P ("collector", ship.transform).tag = "InkCollector";
		Box (ship.transform.Find ("collector").gameObject, 60f, true);
		handler.attachmentJoints = new Transform[3];
		// Joint i sits at y 30 - 30i: joint0 at 30, joint1 at 0 and joint2 at -30. The first
		// flight test expects the gun on joint0, nothing on joint1 and the nose on joint2. The gun
		// on joint0 is the one level with the wave's y of 31.
		for (int i = 0; i < 3; i++)
			handler.attachmentJoints [i] = P ("joint" + i, ship.transform, 0f, 30f - 30f * i).transform;
		Transform wings = P ("wings", ship.transform).transform;
		// The first flight test counts eight Item components under "wings" after launch, one per
		// placeholder.
		handler.wings = Enumerable.Range (0, 8).Select (i => P ("wing" + i, wings)).ToArray ();
		return ship;
	}

	static GameObject SparkPrefab ()
	{
		// Template handed to SparksGUI in BuildFlight. Its tag "spark" and its 10-wide trigger box
		// sit beside the ship's 60-wide trigger "collector", tagged InkCollector.
		GameObject spark = EngineHost.Prefab ("spark");
		spark.tag = "spark";
		Box (spark, 10f, true);
		Spark s = spark.AddComponent<Spark> ();
		s.sparkSpritePrefab = EngineHost.Prefab ("sparkSprite");
		s.sparkSpritePrefab.AddComponent<TweenScale> ().duration = 5f;
		s.sparkSpritePrefab.AddComponent<UIFollowTarget> ();
		s.myParticleEffect = EngineHost.Prefab ("inkBurst");
		s.dooberParticle = P ("doober", spark.transform).AddComponent<ParticleSystem> ();
		return spark;
	}

	/// <summary>A wave of enemies in a row on the guns' line (y 31), from x 200.</summary>
	static GameObject Wave (params float[] hps)
	{
		GameObject wave = EngineHost.Prefab ("wave");
		// Tests that expect missionEnd after the kills keep lastWave true. The pickups test sets
		// it back to false.
		wave.AddComponent<waveGizmo> ().lastWave = true;
		// Enemy i stands at local (200 + 60i, 31): with two enemies, x 200 and x 260. Each is
		// worth 7 ink, which gives the first test its total of 14 for two kills.
		for (int i = 0; i < hps.Length; i++)
			Health (P ("enemy" + i, wave.transform, 200f + 60f * i, 31f), "enemy", hps [i]).thisSparkValue = 7;
		return wave;
	}

	static GameObject MainCamera ()
	{
		GameObject cam = Go ("Main Camera");
		// Every registered scene builds one of these. The final battle test reads the SpaceCamera
		// back through Camera.main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.transform.position = new Vector3 (0f, 0f, -500f);
		return cam;
	}

	/// <summary>The flight scene: following camera, ink counter and flight GUI on "guiObject", the wave handler.</summary>
	static void BuildFlight (GameObject[] waves)
	{
		GameObject cam = MainCamera ();
		SpaceCamera space = cam.AddComponent<SpaceCamera> ();
		space.distance = 500f;
		space.minX = space.minY = -5000;
		space.maxX = space.maxY = 5000;
		cam.AddComponent<FadeToBlack> ().enabled = false;	// its fade-in reaches for the pause menu, not built here

		// The tests later look up "star0", "lives" and "life" by name with GameObject.Find, so
		// these names must stay as they are.
		GameObject gui = Go ("guiObject");
		SparksGUI sparks = gui.AddComponent<SparksGUI> ();
		sparks.sparkPrefab = SparkPrefab ();
		sparks.sparksLabel = Go ("ink", gui.transform).AddComponent<UILabel> ();
		sparks.joystickTween = Go ("inkTween", gui.transform).AddComponent<TweenPosition> ();
		FlightGui flightGui = gui.AddComponent<FlightGui> ();
		flightGui.healthSprite = Go ("life", gui.transform).AddComponent<UISprite> ();
		flightGui.healthLabel = Go ("lives", gui.transform).AddComponent<UILabel> ();
		flightGui.comboBackground = Go ("stars", gui.transform).AddComponent<UISprite> ();
		flightGui.comboSprites = Enumerable.Range (0, 3).Select (i => Go ("star" + i, gui.transform).AddComponent<UISprite> ()).ToArray ();
		TutorialGui tutorials = gui.AddComponent<TutorialGui> ();	// its lessons all seen (see FlyTo): it only checks the loadout
		tutorials.oldTutorials = Go ("oldTutorials", gui.transform);
		tutorials.tutorialFade = Go ("tutorialFade", gui.transform).AddComponent<UISprite> ();
		tutorials.tutorialFade.gameObject.AddComponent<BoxCollider> ();
		tutorials.tutorialBuyButton = Go ("tutorialBuy", gui.transform).AddComponent<UIButton> ();
		tutorials.tutorialBuyButton.gameObject.AddComponent<BoxCollider> ();
		Go ("buySprite", tutorials.tutorialBuyButton.transform).AddComponent<UISprite> ();

		// The handler's animation events are raised by hand through CallAnimationEvent
		// ("SpawnTimedWave"). Its waves array holds the prefabs each test passes in.
		GameObject handler = Go ("waveHandler");
		handler.tag = "waveHandler";
		handler.AddComponent<Animation> ();
		handler.AddComponent<waveHandler> ().waves = waves;
	}

	static void Fly (WeaponScript weapon, params GameObject[] waves)
	{
		// Every plain flight uses the scene name flight1, which the first test asserts after
		// launch.
		FlyTo (weapon, "flight1", () => BuildFlight (waves));
	}

	/// <summary>
	/// Starts the game, owns the given weapon (and the start's nose and wing), then launches the
	/// mission from the customizer as its launch button does and waits for the ship.
	/// </summary>
	static void FlyTo (WeaponScript weapon, string mission, System.Action buildMission, System.Action fitOut = null)
	{
		EngineHost.RegisterResource ("start_smoke", EngineHost.Prefab ("start_smoke"));
		EngineHost.RegisterResource ("damage_smoke", EngineHost.Prefab ("damage_smoke"));
		EngineHost.RegisterResource ("particle_playerDamage", EngineHost.Prefab ("particle_playerDamage"));
		// The start's nose gets four kills per combo and at most three stored combos. The first
		// test reads its kill count of 2, and the pickups test its single stored combo.
		SpecialScript nose = ((GameObject)Resources.Load ("LoadablePrefabs/nose_basic")).AddComponent<SpecialScript> ();
		nose.comboSize = 4;
		nose.maxCombos = 3;
		EngineHost.RegisterScene ("customizer", () => {
			MainCamera ().AddComponent<FadeToBlack> ();
			Go ("customizeShip").AddComponent<Animation> ().AddClip (new AnimationClip ("customShipLaunch", 3f), "customShipLaunch");
		});
		EngineHost.RegisterScene (mission, buildMission);
		EngineHost.RegisterScene ("loading", () => {	// the walking player made on the way back wakes up here
			MainCamera ();
			Go ("loader").AddComponent<LoadSceneAdd> ();
		});
		// The menu is loaded and given two frames before the Singleton fields below are written.
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);

		Singleton.thisSaveFile = "save0"; // the slot the menu chose
		Singleton.controls = "keyboard";
		Singleton.firstRun = false;
		for (int i = 0; i < 6; i++)
			Singleton.keyboardTutorials [i] = Singleton.allyTutorials [i] = true;
		// The ship and the items are set before fitOut runs. fitOut can then add modules under
		// Singleton.Instance.playerShip, as Mod does, and read the loaded parts.
		Singleton.Instance.playerShip = Ship ();
		Singleton.Instance.AddItem (weapon.gameObject);
		Singleton.Instance.AddItem (nose.gameObject);
		Singleton.Instance.AddItem ((GameObject)Resources.Load ("LoadablePrefabs/wing_basic"));
		if (fitOut != null)
			fitOut ();

		// customize is set before the customizer loads. missionScene, lastExpLevel and loadMission
		// are set only after two frames in it. homeGarden is the scene the tests expect to return
		// to after the mission.
		Singleton.customize = true;
		Application.LoadLevel ("customizer");
		EngineHost.Step (2);
		Singleton.missionScene = mission;
		Singleton.lastExpLevel = "homeGarden";
		Singleton.loadMission = true;
		// Waits at most 400 frames for the mission scene, then 5 more. If the scene never loads
		// the helper still returns, and the caller's first assertion on the level name fails
		// instead of hanging.
		for (int i = 0; i < 400 && Application.loadedLevelName != mission; i++)
			EngineHost.Step ();
		EngineHost.Step (5);
	}

	static void CallAnimationEvent (string objectName, string method)
	{
		// Sends the message to the named object directly, in place of an animation event.
		GameObject.Find (objectName).SendMessage (method);
	}

	static void RunUntil (System.Func<bool> done, int frames = 1000)
	{
		// done is checked before each frame, so no step is taken if it already holds. The loop
		// ends after the frame cap (1000 by default) without failing, and callers assert
		// afterwards.
		for (int i = 0; i < frames && !done (); i++)
			EngineHost.Step ();
	}

	/// <summary>
	/// Reads Singleton.thePlayer on every use, so it always gives the current player object. That
	/// object is the launched ship named PlayerShip, not the prefab made by Ship.
	/// </summary>
	static Transform Player { get { return Singleton.thePlayer.transform; } }

	[Fact]
	public void FlightMissionBuildsTheShipMovesShootsAWaveDeadCollectsTheInkAndReturnsToThePlanet ()
	{
		Fresh.Engine ();
		WeaponScript gun = Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f));
		// Two enemies of 20 HP against rounds of 10 damage, so each enemy needs two hits.
		Fly (gun, Wave (20f, 20f));

		Assert.Equal ("flight1", Application.loadedLevelName);
		Assert.Equal ("PlayerShip", Singleton.thePlayer.name);
		Assert.Equal ("gun_spread(Clone)", Player.Find ("joint0").GetChild (0).name);
		Assert.Equal (0, Player.Find ("joint1").childCount);
		Assert.Equal ("nose_basic(Clone)", Player.Find ("joint2").GetChild (0).name);
		Assert.Equal (8, Player.Find ("wings").GetComponentsInChildren<Item> ().Length);

		Vector3 start = Player.position;
		EngineHost.SetAxis ("Horizontal", 1f);
		EngineHost.Step (40);
		EngineHost.SetAxis ("Horizontal", 0f);
		Assert.True (Player.position.x > start.x + 5f);
		Assert.Equal (start.y, Player.position.y, 3);

		// The wave spawns on the hand-raised event. One step lets it appear before its
		// HealthScripts are read.
		CallAnimationEvent ("waveHandler", "SpawnTimedWave");
		EngineHost.Step ();
		HealthScript[] enemies = GameObject.Find ("wave").GetComponentsInChildren<HealthScript> ();
		EngineHost.PressButton ("Fire1");
		RunUntil (() => !enemies [0].gameObject.active);
		EngineHost.Step (2);
		Assert.Equal ("starsGui_02", GameObject.Find ("star0").GetComponent<UISprite> ().spriteName);	// one kill of four: ceil(6 / 4)
		RunUntil (() => !enemies [1].gameObject.active);
		EngineHost.ReleaseButton ("Fire1");
		RunUntil (() => Singleton.sparks == 14, 150);
		Assert.Equal (14, Singleton.sparks);
		// The kill count sits on the nose's SpecialScript, which is why FlyTo fits the nose with
		// one.
		Assert.Equal (2, Player.GetComponentInChildren<SpecialScript> ().kills);
		Assert.True (Singleton.missionEnd);

		// homeGarden is the lastExpLevel set in FlyTo. Up to 600 frames are allowed for the way
		// back.
		RunUntil (() => Application.loadedLevelName == "homeGarden", 600);
		Assert.Equal ("homeGarden", Application.loadedLevelName);
		Assert.False (Singleton.flight);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (20f, true)]
	[InlineData (25f, false)]
	public void ARoundKillsAnEnemyWhenItsDamageReachesTheEnemysHP (float hp, bool dies)
	{
		Fresh.Engine ();
		// Rounds deal 20 here. Against 20 HP the enemy dies and, as the only enemy of the last
		// wave, ends the mission. Against 25 HP it keeps 25 - 20 = 5 and the mission goes on.
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 20f, 600f)), Wave (hp));
		CallAnimationEvent ("waveHandler", "SpawnTimedWave");
		EngineHost.Step ();
		HealthScript enemy = GameObject.Find ("wave").GetComponentInChildren<HealthScript> ();
		// A single tap, so the 5 HP check holds only if exactly one 20-damage round hits within
		// the 30 frames.
		EngineHost.TapButton ("Fire1");
		EngineHost.Step (30);

		Assert.Equal (dies, !enemy.gameObject.active);
		if (!dies)
			Assert.Equal (5f, enemy.HP);
		Assert.Equal (dies, Singleton.missionEnd);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void AWaveAwayFromTheOriginKeepsItsDeadInPlaceALooseEnemyDiesAnAbsorbShieldTakesATriggerHitAndARespawnedEnemyAnimates ()
	{
		Fresh.Engine ();
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 20f, 600f)), Wave (20f, 1000f));
		// Moving the wave handler to x 100 checks that places are kept in local space. The dead
		// enemy must still sit at its local (200, 31) from Wave.
		GameObject.Find ("waveHandler").transform.position = new Vector3 (100f, 0f, 0f);
		HealthScript stray = null, shield = null;
		EngineHost.Build (() => {
			// The stray at y 500 is off the gun line and is killed directly by a HealthLoss of
			// exactly its 10 HP. The shield stands on the guns' y of 31 and is hit through its
			// trigger collider.
			stray = Health (Go ("stray", null, 0f, 500f), "enemy", 10f);
			shield = Health (Go ("shield", null, 250f, 31f), "enemy", 50f);
			shield.hitType = HealthScript.hitEnum.AbsorbShield;
			shield.collider.isTrigger = true;
		});
		GameObject dancer = EngineHost.Prefab ("dancer");
		dancer.AddComponent<Animation> ().clip = new AnimationClip ("dance", 1f);
		dancer.AddComponent<enemyBehaviour> ().movementType = enemyBehaviour.moveEnum.Animated;
		// The dancer is despawned five frames into its 1 s clip and then spawned again from the
		// pool.
		Transform dancing = PoolManager.Pools ["SinglePool"].Spawn (dancer.transform, new Vector3 (100f, 200f, 0f), Quaternion.identity);
		EngineHost.Step (5);
		PoolManager.Pools ["SinglePool"].Despawn (dancing);	// in the middle of its clip
		PoolManager.Pools ["SinglePool"].Spawn (dancer.transform, new Vector3 (100f, 200f, 0f), Quaternion.identity);
		// The log is cleared after the respawn, so the later count of "playing anim" lines covers
		// only the frames from here on.
		EngineHost.Log.Clear ();

		CallAnimationEvent ("waveHandler", "SpawnTimedWave");
		EngineHost.Step ();
		HealthScript enemy = GameObject.Find ("wave").GetComponentInChildren<HealthScript> ();
		EngineHost.TapButton ("Fire1");
		stray.HealthLoss (10f);
		EngineHost.Step (60);

		Assert.False (enemy.gameObject.active);
		Assert.Equal (new Vector3 (200f, 31f, 0f), enemy.transform.localPosition);
		Assert.True (shield.HP < 50f);	// 20 off, some of it back by now
		Assert.True (EngineHost.Log.Count (l => l.StartsWith ("playing anim")) >= 2);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void ASplittingRoundSendsItsPelletAlongItsOwnTurnedHeadingOnce ()
	{
		Fresh.Engine ();
		SplitOnHit split = null;
		EngineHost.Build (() => {
			// The pool must carry the name SinglePool. The pellet's Rigidbody is looked for among
			// the pool object's children afterwards.
			Go ("pool").AddComponent<SpawnPool> ().poolName = "SinglePool";
			split = Go ("round").AddComponent<SplitOnHit> ();
			split.transform.rotation = Quaternion.Euler (0f, 0f, 90f);
			split.amount = 1;
			split.newAmmo = P ("pellet", null);
			split.newAmmo.AddComponent<Rigidbody> ().useGravity = false;
		});
		// With the round turned +90 about z, -right (-1, 0, 0) becomes (0, -1, 0). Scaled by the
		// second argument 10, that gives the expected (0, -10, 0), checked to within 0.01.
		split.Split (Color.white, 10f);
		Vector3 velocity = GameObject.Find ("pool").GetComponentInChildren<Rigidbody> ().velocity;
		Assert.True (Vector3.Distance (new Vector3 (0f, -10f, 0f), velocity) < 0.01f, velocity.ToString ()); // -right turned 90 degrees
	}

	[Fact]
	public void AShieldAsTheOnlyWeaponAbsorbsEnemyRoundsThenDropsAndRechargesToFull ()
	{
		Fresh.Engine ();
		// A shield has no ammunition. The start gun itself becomes a tagged target of 30 HP that
		// absorbs hits.
		WeaponScript shield = Gun (WeaponScript.weaponEnum.Shield, null);
		HealthScript shieldHealth = Health (shield.gameObject, "Player", 30f);
		shieldHealth.hitType = HealthScript.hitEnum.AbsorbShield;
		Fly (shield);
		weaponHandler handler = Player.GetComponent<weaponHandler> ();
		HealthScript live = Player.Find ("joint0").GetComponentInChildren<HealthScript> ();
		Collider liveCollider = live.collider;
		// Enemy rounds have speed 0, so each copy stays where it is spawned, on the shield.
		GameObject enemyRound = Round ("enemy", 12, 10f, 0f);
		EngineHost.Step ();
		Assert.True (liveCollider.enabled);

		PoolManager.Pools ["SinglePool"].Spawn (enemyRound.transform, live.transform.position, Quaternion.identity);
		EngineHost.Step (2);
		// One round takes 30 to 30 - 10 = 20 HP. Two more take it to 0, so the shield drops:
		// charging is set and its collider is off, while the core keeps all 100 HP.
		Assert.Equal (20f, live.HP);
		for (int i = 0; i < 2; i++)
			PoolManager.Pools ["SinglePool"].Spawn (enemyRound.transform, live.transform.position, Quaternion.identity);
		EngineHost.Step (3);
		Assert.True (handler.shieldCharging);
		Assert.False (liveCollider.enabled);
		Assert.Equal (100f, Player.Find ("core_position").GetComponent<HealthScript> ().HP);

		// 5.1 s is enough for the recharge, after which the shield is back to 30 HP with its
		// collider on.
		EngineHost.Run (5.1f);
		Assert.False (handler.shieldCharging);
		Assert.True (liveCollider.enabled);
		Assert.Equal (30f, live.HP);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (2)]
	[InlineData (1)]
	public void AHazardThroughThePlayerCostsALifeAndTheShipComesBackUntilTheLastLifeEndsTheMission (int lives)
	{
		Fresh.Engine ();
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f)));
		Singleton.lives = lives;
		EngineHost.Run (3.5f);	// past the respawn blink
		GameObject ship = Singleton.thePlayer;
		EngineHost.Build (() => {
			// The rock starts at the ship's x, 80 above it, moving 800 per second downward. The
			// test expects it to take the ship out within 50 frames.
			GameObject rock = Go ("rock", null, Player.position.x, 80f);
			rock.AddComponent<Rigidbody> ().useGravity = false;
			Box (rock, 20f);
			rock.AddComponent<Hazard> ().initVelocity = new Vector3 (0f, -800f, 0f);
		});
		RunUntil (() => !ship.active, 50);
		Assert.Equal (lives - 1, Singleton.lives);
		Assert.True (Singleton.playerDead);

		EngineHost.Run (1.2f);
		// With 2 lives, 1 is left and shown as "x 1", and the same ship object comes back within
		// 1.2 s. With 1 life the count falls to 0 and the mission ends as failed.
		if (lives > 1) {
			Assert.Same (ship, Singleton.thePlayer);
			Assert.True (ship.active);
			Assert.False (Singleton.playerDead);
			Assert.Equal ("x 1", GameObject.Find ("lives").GetComponent<UILabel> ().text);
		} else {
			Assert.True (Singleton.missionEnd && Singleton.missionFailed);
			RunUntil (() => Application.loadedLevelName == "homeGarden", 600);
			Assert.Equal ("homeGarden", Application.loadedLevelName);
		}
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void PickupsAddALifeAndFillTheNosesCombosTheBoundaryKillsAStrayAndTheGuiShowsHealthLivesAndStars ()
	{
		Fresh.Engine ();
		GameObject wave = Wave (50f);
		// With lastWave off, losing the wave's enemy to the boundary does not end the mission.
		wave.GetComponent<waveGizmo> ().lastWave = false;
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f)), wave);
		Singleton.lives = 2;
		EngineHost.Run (3.5f);
		CallAnimationEvent ("waveHandler", "SpawnTimedWave");
		EngineHost.Build (() => {
			// The OneUp sits on the ship. The OverloadStar starts 300 to the right, moving at 400.
			// The boundary's 50-wide box stands on the first enemy's local (200, 31).
			GameObject up = Go ("oneUp", null, Player.position.x, Player.position.y);
			Box (up, 10f, true);
			up.AddComponent<MeshRenderer> ();
			up.AddComponent<OneUp> ().myParticle = EngineHost.Prefab ("upBurst");
			GameObject star = Go ("overload", null, Player.position.x + 300f, Player.position.y);
			Box (star, 10f, true);
			OverloadStar overload = star.AddComponent<OverloadStar> ();
			overload.speed = 400f;
			overload.endParticle = EngineHost.Prefab ("starBurst");
			GameObject edge = Go ("boundary", null, 200f, 31f);
			Box (edge, 50f, true);
			edge.AddComponent<Rigidbody> ().isKinematic = true;
			edge.AddComponent<SpaceBoundary> ();
		});
		GameObject stray = GameObject.Find ("enemy0");
		EngineHost.Step (60);
		// 2 lives plus the OneUp make 3. The one stored combo comes from the OverloadStar.
		Assert.Equal (3, Singleton.lives);
		Assert.Equal ("x 3", GameObject.Find ("lives").GetComponent<UILabel> ().text);
		Assert.Equal (1, Player.GetComponentInChildren<SpecialScript> ().storedCombos);
		Assert.Equal ("starsGui_06", GameObject.Find ("star0").GetComponent<UISprite> ().spriteName);
		Assert.False (stray.active);

		// Half of the core's 100 HP is taken, then 30 frames pass for the health sprite to update.
		Player.Find ("core_position").GetComponent<HealthScript> ().HealthLoss (50f, false);
		EngineHost.Step (30);
		Assert.Equal ("life05", GameObject.Find ("life").GetComponent<UISprite> ().spriteName);
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>
	/// Adds a module under Singleton.Instance.playerShip, so it can only be called from fitOut,
	/// after FlyTo has set that ship. upStatReference ties the module to a part's UpgradeStats.
	/// </summary>
	static T Mod<T> (string name, UpgradeStats part) where T : Module
	{
		T mod = P (name, Singleton.Instance.playerShip.transform).AddComponent<T> ();
		mod.upStatReference = part;
		return mod;
	}

	[Fact]
	public void ModulesTakeTheUpgradedLevelOfTheirPartAndTheWingAllyOfThatLevelFollowsTheShip ()
	{
		Fresh.Engine ();
		// The missile template has 0 damage and 0 speed. The damage 2 later found on it and the
		// pooled round at speed 200 are the launcher's second entries.
		GameObject missile = Round ("Player", 8, 0f, 0f);
		// ally1 and ally2 match levels 1 and 2, so at wing ally level 2 only ally2 is expected in
		// the pool.
		GameObject[] allies = { EngineHost.Prefab ("ally1"), EngineHost.Prefab ("ally2") };
		foreach (GameObject ally in allies)
			Health (ally, "Player", 10f).gameObject.AddComponent<AllyBehavoir> ();
		FlyTo (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f)), "flight1", () => BuildFlight (new[] { Wave (1000f) }), () => {
			GameObject wing = (GameObject)Resources.Load ("LoadablePrefabs/wing_basic");
			((GameObject)Object.Instantiate (wing)).GetComponent<UpgradeStats> ().Upgrade ();	// the customizer upgrades its copy
			UpgradeStats part = wing.GetComponent<UpgradeStats> ();
			Mod_AfterBurn burn = Mod<Mod_AfterBurn> ("afterBurn", part);
			Box (burn.gameObject, 10f, true);
			burn.damage = new[] { 1, 2, 3 };
			burn.flameSizeMultiplier = new[] { 80f, 160f, 240f };
			Mod_Magnet magnet = Mod<Mod_Magnet> ("magnet", part);
			magnet.gameObject.AddComponent<SphereCollider> ().isTrigger = true;
			magnet.radiusOfInfluence = new[] { 10f, 20f, 30f };
			Mod_Missile launcher = Mod<Mod_Missile> ("launcher", part);
			launcher.missile = missile;
			launcher.secondsBetweenMissile = new[] { 1f, 0.5f, 0.2f };
			launcher.missileDamage = new[] { 1, 2, 3 };
			launcher.missileSpeed = new[] { 100f, 200f, 300f };
			launcher.missileTurnRate = new[] { 1f, 2f, 3f };
			AllyManager allyManager = Singleton.Instance.playerShip.transform.Find ("core_position").gameObject.AddComponent<AllyManager> ();
			allyManager.weaponAllies = allyManager.noseAllies = new GameObject[0];
			allyManager.wingAllies = allies;
		});
		// Level 2 picks the second entry of each array: afterburn damage 2, magnet radius 20,
		// missile damage 2 and missile speed 200.
		Assert.Equal (2, Singleton.wingAllyLevel);
		Assert.Equal (2, Player.GetComponentInChildren<Mod_AfterBurn> ().currentDamage);
		Assert.Equal (new Vector3 (2f, 0.8f, 10f / 80f), Player.Find ("afterBurn").localScale);
		Assert.Equal (20f, Player.GetComponentInChildren<SphereCollider> ().radius);
		Assert.Equal (2f, missile.GetComponent<Ammunition> ().damage);
		Transform pool = Singleton.Instance.transform.Find ("PoolObj");
		Transform ally2 = pool.Find ("ally2(Clone)");
		Assert.Null (pool.Find ("ally1(Clone)"));

		CallAnimationEvent ("waveHandler", "SpawnTimedWave");
		EngineHost.Run (2f);
		// an offset of up to maxDist (80) on x and on y
		Assert.True (Vector3.Distance (ally2.position, Player.position) < 115f);
		Assert.Contains (pool.Cast<Transform> (), t => t.name == "round_Player(Clone)" && t.GetComponent<Ammunition> ().speed == 200f);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void AnAllyTakenFromThePoolAgainDrawsItsSpeedAndOffsetsFromItsOwnValues ()
	{
		Fresh.Engine ();
		GameObject prefab = EngineHost.Prefab ("ally");
		// With randomizeSpeed false the speed must stay 10 through four spawn and despawn cycles.
		// Each offset must stay within ±80, so a re-spawned ally does not build on its previous
		// values.
		prefab.AddComponent<AllyBehavoir> ().randomizeSpeed = false;
		SpawnPool pool = new GameObject ("pool").AddComponent<SpawnPool> ();
		AllyBehavoir ally = null;
		for (int i = 0; i < 4; i++) {
			ally = pool.Spawn (prefab.transform, Vector3.zero, Quaternion.identity).GetComponent<AllyBehavoir> ();
			EngineHost.Step ();
			pool.Despawn (ally.transform);
		}
		Assert.Equal (10f, ally.speed);
		Assert.InRange (ally.offsetX, -80f, 80f);
		Assert.InRange (ally.offsetY, -80f, 80f);
	}

	/// <summary>
	/// The final battle: the sheet (still until hit) far right, its waves on the wave handler, the
	/// Monolith achievement, the camera-angle zone and two floating sketches on the sketch gun.
	/// </summary>
	static void BuildFinalBattle ()
	{
		// The two sheet waves are prefabs handed to the wave handler, and each is given a
		// waveGizmo.
		BuildFlight (new[] { EngineHost.Prefab ("sheetWave0"), EngineHost.Prefab ("sheetWave1") });
		foreach (GameObject wave in GameObject.Find ("waveHandler").GetComponent<waveHandler> ().waves)
			wave.AddComponent<waveGizmo> ();
		GameObject gui = GameObject.Find ("guiObject");
		AcheivementList achievements = gui.AddComponent<AcheivementList> ();
		achievements.spawnArea = Go ("achievementArea", gui.transform);
		achievements.spawnArea.AddComponent<Animation> ();

		GameObject sheet = Go ("theSheet", null, 7000f);
		TheSheet sheetScript = sheet.AddComponent<TheSheet> ();
		sheetScript.moveSpeeds = new float[] { 0f, 1000f, 1000f };
		sheetScript.cutSceneDist = 6690f;
		sheetScript.sketchMeshes = new[] { EngineHost.Prefab ("sketchMesh") };
		sheet.AddComponent<assetMover> ();

		FinalBattleControl battle = Go ("finalBattle").AddComponent<FinalBattleControl> ();
		battle.theSheetObj = sheet;
		battle.initWave = Go ("initWave");
		battle.waveStartCountdown = 0.5f;
		battle.newAngle = 30f;
		battle.monolithAch = EngineHost.Prefab ("monolithAchievement");
		battle.monolithAch.AddComponent<AcheivementHitBox> ().achievementName = "The Monolith";
		achievements.steamNames.Add (battle.monolithAch.GetComponent<AcheivementHitBox> ());	// in step with "acheivements"

		GameObject view = Go ("sheetView");
		Box (view, 100f, true);
		view.AddComponent<SpaceCamAngle> ();
		for (int i = 0; i < 2; i++) {
			// Both sketches sit at (1, 31), inside the 20-wide trigger box the test puts on the
			// gun, which sits on joint0 at y 30. The test expects the gun full right after launch.
			GameObject sketch = Go ("sketch" + i, null, 1f, 31f);
			sketch.tag = "sketch";
			Box (sketch, 10f, true);
			FloatingSketch floating = sketch.AddComponent<FloatingSketch> ();
			floating.fillAmt = 60f;
			floating.shrinkSpeed = 5f;
		}
	}

	[Fact]
	public void FinalBattleSketchGunChargedBySketchesHitsTheSheetTheBattleEndsAndTheEndingRestartsTheCampaign ()
	{
		Fresh.Engine ();
		// FlyTo registers only the customizer, mission and loading scenes. The achievement
		// resource and the ending scenes are therefore registered here.
		EngineHost.RegisterResource ("acheivements/The Monolith", EngineHost.Prefab ("The Monolith"));
		WeaponScript gun = Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f));
		Box (gun.gameObject, 20f, true);
		SketchGun sketchGun = gun.gameObject.AddComponent<SketchGun> ();
		sketchGun.glow = P ("glow", gun.transform);
		sketchGun.glow.AddComponent<MeshRenderer> ();
		sketchGun.maxGlowSize = 10f;
		sketchGun.bigAmmo = EngineHost.Prefab ("bigAmmo");
		sketchGun.bigAmmo.AddComponent<Ammunition> ().speed = 3000f;
		sketchGun.bigAmmo.AddComponent<SketchAmmo> ().newScale = 2f;
		EngineHost.RegisterScene ("ending1", () => {
			MainCamera ();
			Go ("bossDeath").AddComponent<FinalBossDeathCall> ().cutscene = "credits";
		});
		EngineHost.RegisterScene ("credits", () => MainCamera ());

		FlyTo (gun, "finalBattle", BuildFinalBattle, () => {
			// These are set before launch. The ending resets them, as the last asserts check: the
			// campaign goes back to entrino_spring1 and quest 3 is cleared.
			Singleton.groundQuests [3] = true;
			Singleton.campaignScene = "homeGarden";
		});
		Assert.True (SketchGun.full);
		EngineHost.Step (30);
		// 30 is the newAngle given to FinalBattleControl in BuildFinalBattle.
		Assert.Equal (30f, Camera.main.GetComponent<SpaceCamera> ().gotoYAngle);
		Assert.Equal (0, GameObject.Find ("theSheet").GetComponent<TheSheet> ().wavesHit);

		// One tap fires the charged shot and empties the gun within a frame. Up to 400 frames are
		// then allowed for the big round to hit the sheet and end the battle.
		EngineHost.TapButton ("Fire1");
		EngineHost.Step ();
		Assert.False (SketchGun.full);
		RunUntil (() => FinalBattleControl.battleOver, 400);
		Assert.Equal (1, GameObject.Find ("theSheet").GetComponent<TheSheet> ().wavesHit);
		Assert.Equal (3, GameObject.Find ("theSheet").transform.childCount);
		Assert.Equal (new[] { true, true, false }, GameObject.Find ("finalBattle").GetComponent<FinalBattleControl> ().spawnedWaves.Take (3));
		Assert.True (Singleton.finalMission);
		EngineHost.Step (5);
		Assert.Single (Object.FindObjectsOfType (typeof(AcheivementHitBox)));	// the Monolith is given once
		Assert.Equal (1, FinalBattleControl.lookTimes);	// the core entered the zone after its respawn blink
		Assert.True (AcheivementList.acheivementUnlocked [0]);

		RunUntil (() => Application.loadedLevelName == "ending1", 600);
		Assert.Equal ("ending1", Application.loadedLevelName);
		Assert.False (Singleton.finalMission);	// a later mission returns to the planet
		// Raises the ending's animation event by hand. The test then expects the scene named on
		// FinalBossDeathCall, "credits".
		CallAnimationEvent ("bossDeath", "EndLevel");
		RunUntil (() => Application.loadedLevelName == "credits", 300);
		Assert.Equal ("credits", Application.loadedLevelName);
		Assert.Equal ("entrino_spring1", Singleton.campaignScene);
		Assert.False (Singleton.groundQuests [3]);
		Assert.Equal (1, SteamStats.GetStat ("The Monolith"));
		Assert.Empty (EngineHost.Exceptions);
	}

	[Fact]
	public void ASummonerKillsOnlyTheSummonsItStillHasOutAndStrafersKeepTheirSmoothingRange ()
	{
		Fresh.Engine ();
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f)));
		GameObject minion = EngineHost.Prefab ("minion");
		Health (minion, "enemy", 50f);
		GameObject strafer = EngineHost.Prefab ("strafer");
		enemyBehaviour strafe = strafer.AddComponent<enemyBehaviour> ();
		strafe.movementType = enemyBehaviour.moveEnum.Strafe;
		// The strafer starts disabled with smoothing 200 and rerolls every second. After 12 s its
		// smoothing must lie between 150 and 200.
		strafe.strafeSmoothing = 200f;
		strafe.enabled = false;
		RandomizeStrafe reroll = strafer.AddComponent<RandomizeStrafe> ();
		reroll.rerollStrafeSeconds = 1f;
		reroll.randomSpeed = 50f;
		WaveSummoner summoner = null;
		EngineHost.Build (() => {
			// The summoner stands at x 3000, and its top summon offset of (3000, 3000) is where
			// the reused minion is spawned again.
			summoner = Go ("summoner", null, 3000f).AddComponent<WaveSummoner> ();
			summoner.summons = new[] { minion };
			summoner.topSummonOffset = new Vector3 (3000f, 3000f, 0f);
			Object.Instantiate (strafer);
		});
		EngineHost.Step ();
		summoner.SendMessage ("Summon");
		SpawnPool pool = PoolManager.Pools ["SinglePool"];
		Transform summoned = pool.transform.Find ("minion(Clone)");
		// The summon is despawned, then taken back by a new Spawn. KillSummons must leave it
		// active because the summoner no longer has it out.
		pool.Despawn (summoned);	// shot down
		EngineHost.Step ();
		Assert.Same (summoned, pool.Spawn (minion.transform, new Vector3 (3000f, 3000f, 0f), Quaternion.identity));	// reused by another wave
		summoner.KillSummons ();
		EngineHost.Step (3);
		Assert.True (summoned.gameObject.active);

		EngineHost.Run (12f);
		float smoothing = GameObject.Find ("strafer(Clone)").GetComponent<enemyBehaviour> ().strafeSmoothing;
		Assert.InRange (smoothing, 150f, 200f);
		Assert.Empty (EngineHost.Exceptions);
	}

	/// <summary>The Logician Lord: eight chunks whose parts can be shot off, a back face, six summons.</summary>
	static GameObject LogicianLordPrefab ()
	{
		GameObject boss = EngineHost.Prefab ("logicianLord");
		Animation anim = boss.AddComponent<Animation> ();
		// Two 0.5 s clips. The lord test expects one of them to be playing once every chunk part
		// is shot off.
		anim.AddClip (new AnimationClip ("flinch", 0.5f), "flinch");
		anim.AddClip (new AnimationClip ("recover", 0.5f), "recover");
		boss.AddComponent<AnimationControl> ();
		LogicianLord lord = boss.AddComponent<LogicianLord> ();
		lord.moveSummons = Enumerable.Range (0, 6).Select (i => EngineHost.Prefab ("summon" + i).transform).ToArray ();
		lord.exitPos = P ("mouth", boss.transform, -50f).transform;
		for (int i = 0; i < 8; i++) {
			// Chunk i sits at x 20i - 70, from -70 to 70, at y 40. Each chunk holds a boss part of
			// 50 HP, and the back face has 200 HP.
			GameObject chunk = P ("chunk" + i, boss.transform, 20f * i - 70f, 40f);
			chunk.AddComponent<LogLordChunk> ().logLord = boss;
			Health (P ("chunkPart", chunk.transform), "enemy", 50f).bossPart = true;
			chunk.transform.Find ("chunkPart").gameObject.AddComponent<OscillatePlatform> ();
		}
		GameObject backFace = P ("backFace", boss.transform, 30f);
		Health (backFace, "enemy", 200f).bossPart = true;
		lord.backFaceColliders = new[] { backFace };
		return boss;
	}

	[Fact]
	public void FinalMissionBringsTheLogicianLordOnceTheIdeaGunHasItsIdeasAndTheLordCyclesItsPhasesAndDies ()
	{
		Fresh.Engine ();
		Fly (Gun (WeaponScript.weaponEnum.Blaster, Round ("Player", 8, 10f, 600f)));
		EngineHost.Build (() => {
			// The idea gun at x 500 has a 40-wide trigger box and needs 5 ideas. Both sketches are
			// made at that same place.
			GameObject ideaGun = Go ("ideaGun", null, 500f);
			ideaGun.AddComponent<Rigidbody> ().isKinematic = true;
			Box (ideaGun, 40f, true);
			IdeaGun ideas = ideaGun.AddComponent<IdeaGun> ();
			ideas.ideasToComplete = 5;
			ideas.ideaParticle = ideaGun.AddComponent<ParticleEmitter> ();
			ideas.captureParticle = EngineHost.Prefab ("capture");
			FinalMission mission = GameObject.Find ("waveHandler").AddComponent<FinalMission> ();
			mission.ideaGunObj = ideaGun;
			mission.bossObj = LogicianLordPrefab ();
			// The 60 s timeline plays on the wave handler. The test expects its speed set to 0
			// once the lord appears.
			mission.animation.AddClip (new AnimationClip ("waveTimeline", 60f), "waveTimeline");
			mission.animation.Play ("waveTimeline");
		});
		for (int i = 0; i < 2; i++)
			EngineHost.Build (() => {
				GameObject sketch = Go ("sketch", null, 500f);
				sketch.tag = "sketch";
				Box (sketch, 10f, true);
				sketch.AddComponent<FloatingSketch> ().fillAmt = 8f;
			});
		EngineHost.Step (3);
		Assert.Equal (5, GameObject.Find ("ideaGun").GetComponent<IdeaGun> ().ideas);
		GameObject lord = GameObject.Find ("logicianLord(Clone)");
		Assert.NotNull (lord);
		Assert.Equal (0f, GameObject.Find ("waveHandler").animation ["waveTimeline"].speed);
		Transform pool = Singleton.Instance.transform.Find ("PoolObj");

		EngineHost.Run (3.1f);	// between, then the rocket fist from the right
		Assert.True (lord.transform.Find ("chunk0/chunkPart").collider.enabled);
		Assert.Single (pool.Cast<Transform> (), t => t.name == "summon0(Clone)");
		EngineHost.Run (18f);	// its second fist half way, between, then the armada cannon
		Assert.Equal (2, pool.Cast<Transform> ().Count (t => t.name == "summon0(Clone)"));
		Assert.Single (pool.Cast<Transform> (), t => t.name == "summon2(Clone)");

		// The parts are gathered into an array before the loop. Each part then takes exactly its
		// 50 HP, with 3 frames between hits.
		foreach (HealthScript part in lord.GetComponentsInChildren<LogLordChunk> ().Select (c => c.GetComponentInChildren<HealthScript> ()).ToArray ()) {
			part.HealthLoss (50f);
			EngineHost.Step (3);
		}
		Assert.True (lord.animation.IsPlaying ("flinch") || lord.animation.IsPlaying ("recover"));
		Assert.True (lord.transform.Find ("backFace").collider.enabled);
		// The back face takes its full 200 HP. lord == null then holds because a destroyed Object
		// compares equal to null.
		lord.transform.Find ("backFace").GetComponent<HealthScript> ().HealthLoss (200f);
		EngineHost.Step (3);
		Assert.True (lord == null);
		Assert.Empty (EngineHost.Exceptions);
	}
}
