// Tests of jobs 6-9: ship customization and upgrades, Dirk's shop, the gambler's prize wheel, the in-app store panel.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test rebuilds the engine through Start, builds its scene in code through a registered scene
/// builder, then drives it with simulated presses, clicks and engine steps before checking
/// Singleton state and panel positions. The static fields laser, wingFancy and wheelReward carry
/// values from a test into its scene builders, so each must be set before the matching Enter call.
/// </summary>
public class ShopCustomizeTests
{
	// gun_laser: a part the player lacks at the start (index 2 of allWeapons); every part costs 300, then 200 and 400.
	static GameObject laser;
	/// <summary>
	/// wing_fancy: a wing the player lacks at the start, customIndex 1, sold in the shop for 500.
	/// </summary>
	static GameObject wingFancy;

	/// <summary>A fresh engine with the start's parts dressed as the customizer reads them, plus gun_laser
	/// and wing_fancy; the menu makes the Singleton and the player owns the four start parts.</summary>
	static void Start (RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool beta = false)
	{
		Fresh.Engine ();
		// The platform is set before the menu loads, so everything built afterwards runs under it.
		EngineHost.SetPlatform (platform);
		// Objects of earlier tests are gone; so are their EasyButton listeners.
		typeof(EasyButton).GetField ("On_ButtonDown", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		// Both parts must be registered before the loop below, which dresses every prefab under
		// LoadablePrefabs, these two included; the laser keeps the Item from Part and also gets a
		// WeaponScript like any other gun.
		laser = Part ("gun_laser", 2);
		wingFancy = Part ("wing_fancy", 1);
		foreach (Object o in Resources.LoadAll ("LoadablePrefabs")) {
			GameObject part = (GameObject)o;
			Texture2D icon = new Texture2D (1, 1);
			icon.name = "icon_" + part.name;
			// The script is chosen by name prefix: gun_ parts get a WeaponScript and nose_ parts a
			// SpecialScript. Every other prefab must already carry an Item, or GetComponent
			// returns null and the assignment throws; all of them need an UpgradeStats for the
			// lines below.
			if (part.name.StartsWith ("gun_")) {
				WeaponScript w = part.AddComponent<WeaponScript> ();
				w.icon = icon;
				w.itemName = part.name;
			} else if (part.name.StartsWith ("nose_")) {
				SpecialScript s = part.AddComponent<SpecialScript> ();
				s.icon = icon;
				s.itemName = part.name;
			} else {
				part.GetComponent<Item> ().icon = icon;
				part.GetComponent<Item> ().itemName = part.name;
			}
			// With three prices the tests reach the buy at 300, level 2 for 200 and level 3 for
			// 400, after which the customizer reports "Fully Upgraded". The two descriptions
			// appear in the upgrade panel, each followed by a newline: "Faster\nStronger\n".
			part.GetComponent<UpgradeStats> ().upgradePrices = new int[] { 300, 200, 400 };
			part.GetComponent<UpgradeStats> ().upgradeDescriptions = new string[] { "Faster", "Stronger" };
		}
		// Loading the menu creates the Singleton, and two steps let its startup run, so the values
		// set below override whatever that startup wrote.
		EngineHost.LoadScene ("menu");
		EngineHost.Step (2);
		Singleton.beta = beta;
		Singleton.campaignUnlocked = true;
		// Every test starts outside customize, flight and mission load, with the store closed.
		Singleton.customize = Singleton.flight = Singleton.loadMission = Singleton.spawnedDoodle = StoreGui.storeOpen = false;
		// Slots hold customIndex values: 0 and 1 for the two start guns, 0 for the nose and the
		// wing. Buying the laser later sets currentWeap1 to its index 2.
		Singleton.currentWeap1 = Singleton.previewWeap1 = 0;
		Singleton.currentWeap2 = Singleton.previewWeap2 = 1;
		Singleton.currentNose = Singleton.previewNose = Singleton.currentWing = Singleton.previewWing = 0;
		for (int i = 0; i < 6; i++)
			Singleton.customizeTutorials [i] = true;
		// The save slot that the first test reads back through SaveLoad.Load.
		Singleton.thisSaveFile = "shopTest";
		// First throws if a start part is missing from allEquips, so a renamed prefab fails here
		// rather than in a later assert.
		foreach (string name in new[] { "gun_spread", "gun_basic", "nose_basic", "wing_basic" })
			Singleton.Instance.AddItem (Singleton.allEquips.First (p => p.name == name));
	}

	/// <summary>
	/// Builds a prefab with an Item carrying the customIndex and an empty UpgradeStats, and
	/// registers it as a resource so that Resources.LoadAll in Start finds it.
	/// </summary>
	static GameObject Part (string name, int customIndex)
	{
		GameObject part = EngineHost.Prefab (name);
		part.AddComponent<Item> ().customIndex = customIndex;
		part.AddComponent<UpgradeStats> ();
		EngineHost.RegisterResource ("LoadablePrefabs/" + name, part);
		return part;
	}

	static T Add<T> (string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go.AddComponent<T> ();
	}

	static Transform Node (string name, Transform parent)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go.transform;
	}

	/// <summary>
	/// Makes four components named name0 to name3, one per slot in the order Weapon1, Weapon2,
	/// Nose, Wing, so "topCost0" is the first weapon's cost label.
	/// </summary>
	static T[] Many<T> (string name, Transform parent) where T : Component
	{
		return Enumerable.Range (0, 4).Select (i => Add<T> (name + i, parent)).ToArray ();
	}

	/// <summary>
	/// Builds a clickable button with a collider, a target and a message, plus a "…Background"
	/// sprite child and a "Label" child. Because the button object itself has no sprite,
	/// GetComponentInChildren&lt;UISprite&gt; on it finds the background.
	/// </summary>
	static UIButton Button (string name, Transform parent, bpuGUI target, string message = "Click")
	{
		UIButton b = Add<UIButton> (name, parent);
		b.gameObject.AddComponent<BoxCollider> ();
		b.buttonTarget = target;
		b.buttonMessage = message;
		Add<UISprite> (name + "Background", b.transform);
		Add<UILabel> ("Label", b.transform);
		return b;
	}

	/// <summary>A panel tween: shown once it has slid to y = 1.</summary>
	static TweenPosition Tween (string name, Transform parent)
	{
		// The tween starts disabled and unmoved, so Shown stays false until the code under test
		// plays it; the 0.05 s duration lets a few steps finish the slide.
		TweenPosition t = Add<TweenPosition> (name, parent);
		t.to = Vector3.up;
		t.duration = 0.05f;
		t.enabled = false;
		return t;
	}

	static bool Shown (string tween)
	{
		// 0.5 is halfway from the rest position to y = 1, so a panel counts as shown once past
		// mid-slide and as hidden once back below it. Find needs unique names, which is why every
		// builder gives each object its own name.
		return GameObject.Find (tween).transform.localPosition.y > 0.5f;
	}

	static string Text (string label)
	{
		return GameObject.Find (label).GetComponent<UILabel> ().text;
	}

	static StoreGui Store (Transform gui)
	{
		// The close button targets the store itself with the default "Click" message; both scene
		// builders share this setup.
		StoreGui store = gui.gameObject.AddComponent<StoreGui> ();
		store.storeTween = Tween ("storeTween", gui);
		store.closeButton = Button ("StoreCloseButton", gui, store).gameObject;
		return store;
	}

	/// <summary>The "customizer" scene: camera, preview ship and the NGUI customizer and store on "guiObject".</summary>
	static void BuildCustomizer ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<FadeToBlack> ().enabled = false; // its Start wants the pause menu, which this scene leaves out
		// The preview ship carries the launch clip that the first test checks, eight wing nodes
		// and three attachment joints. PreviewColor reads the first child hung on a joint.
		GameObject ship = new GameObject ("customizeShip");
		ship.AddComponent<Animation> ().AddClip (new AnimationClip ("customShipLaunch", 3f), "customShipLaunch");
		customShip preview = ship.AddComponent<customShip> ();
		Transform wings = Node ("wings", ship.transform);
		preview.wings = Enumerable.Range (0, 8).Select (i => Node ("wing" + i, wings).gameObject).ToArray ();
		preview.attachmentJoints = Enumerable.Range (0, 3).Select (i => Node ("joint" + i, ship.transform)).ToArray ();

		Transform gui = new GameObject ("guiObject").transform;
		// CustomizeGui, StoreGui and LoadMission_btn all sit on the one "guiObject" that every
		// panel part is parented to.
		CustomizeGui c = gui.gameObject.AddComponent<CustomizeGui> ();
		c.theStore = Store (gui);
		c.cashResgister = new AudioClip ("cash", 1f);
		c.customizePanels = new UIPanel[] { Add<UIPanel> ("customizePanel", gui) };
		string[] slot = { "Weapon1", "Weapon2", "Nose", "Wing" };
		// The tab and top-box entries are the background sprites of buttons that send "TabClick".
		// The upgrade and buy buttons of each slot send the default "Click".
		c.customizeTabs = slot.Select (s => Button (s + "Tab", gui, c, "TabClick").GetComponentInChildren<UISprite> ()).ToArray ();
		c.customizeTopBoxes = slot.Select (s => Button (s + "Box", gui, c, "TabClick").GetComponentInChildren<UISprite> ()).ToArray ();
		c.customizeTopUpgradeButtons = slot.Select (s => Button (s + "UpgradeButton", gui, c)).ToArray ();
		c.customizeTopBuyButtons = slot.Select (s => Button (s + "BuyButton", gui, c)).ToArray ();
		c.customizeTopSprites = Many<UISprite> ("topSprite", gui);
		c.customizeTopCurrencySprites = Many<UISprite> ("topInk", gui);
		c.customizeTopTitles = Many<UILabel> ("topTitle", gui);
		c.customizeTopDescriptiptions = Many<UILabel> ("topDescription", gui);
		c.customizeTopLevels = Many<UILabel> ("topLevel", gui);
		c.customizeTopCosts = Many<UILabel> ("topCost", gui);
		// The array is empty, so no gamepad buttons take part.
		c.gamepadButtons = new UIButton[0];
		c.customizeTopTweens = Enumerable.Range (0, 4).Select (i => Tween ("topTween" + i, gui)).ToArray ();
		c.loadMissionButtonTween = Tween ("loadMissionTween", gui);
		c.buyAllButtonTween = Tween ("buyAllTween", gui);
		c.customizeDragPanel = Add<UIPanel> ("dragPanel", gui).gameObject.AddComponent<UIDraggablePanel> ();
		c.customizeGrid = Add<UIGrid> ("grid", c.customizeDragPanel.transform);
		// Five strip cells, each with a collider and a sprite, sit under the grid that Drag moves
		// through "dragPanel".
		c.bottomGridCells = Enumerable.Range (0, 5).Select (i => Add<BoxCollider> ("cell" + i, c.customizeGrid.transform).gameObject).ToArray ();
		foreach (GameObject cell in c.bottomGridCells)
			cell.AddComponent<UISprite> ();
		c.upgradeTitle = Add<UILabel> ("upgradeTitle", gui);
		c.upgradeCost = Add<UILabel> ("upgradeCost", gui);
		c.upgradeStats = Add<UILabel> ("upgradeStats", gui);
		c.itemSprite = Add<UISprite> ("itemSprite", gui);
		c.upgradeCurrencySprite = Add<UISprite> ("upgradeInk", gui);
		c.BuyUpgradeButton = Button ("BuyUpgradeButton", gui, c).gameObject;
		c.CancelUpgradeButton = Button ("CancelUpgradeButton", gui, c).gameObject;
		c.CancelBuyButton = Button ("CancelBuyItemButton", gui, c).gameObject;
		c.moreSparksTween = Tween ("moreSparksTween", gui);
		c.upgradeTween = Tween ("upgradeTween", gui);
		c.buyTween = Tween ("buyTween", gui);
		c.notEnoughSparksTween = Tween ("notEnoughTween", gui);
		c.upgradeScreenFade = Add<BoxCollider> ("fade", gui).gameObject.AddComponent<UISprite> ();
		c.priceTagSprite = Add<UISprite> ("priceTag", gui);
		c.priceTagTween = c.priceTagSprite.gameObject.AddComponent<TweenScale> ();
		c.storeItemSprites = Many<UISprite> ("cartSprite", gui);
		c.storeTagSprites = Many<UISprite> ("cartTag", gui);
		c.storeItemLabels = Many<UILabel> ("cartItem", gui);
		c.storeStaticLabels = Many<UILabel> ("cartEquals", gui);
		c.storeCostLabels = Many<UILabel> ("cartCost", gui);
		c.storeCurrencySprites = Many<UISprite> ("cartInk", gui);
		c.storeTotalLabel = Add<UILabel> ("cartTotal", gui);
		c.errorLabel = Add<UILabel> ("errorLabel", gui);
		c.errorSprite = Add<UISprite> ("errorSprite", gui);
		gui.gameObject.AddComponent<LoadMission_btn> ();
		// These are the panel buttons the tests click by name, all aimed at CustomizeGui with
		// "Click".
		foreach (string b in new[] { "BuyAllButton", "BuyItemButton", "BuySparksButton", "CancelSparksButton", "LoadMissionButton" })
			Button (b, gui, c);
	}

	/// <summary>Into the customizer as the pause menu's mission entry goes, on to the "testMission" scene.</summary>
	static void EnterCustomizer ()
	{
		// The builders run when their scene loads. testMission is empty because only the switch
		// into it is checked.
		EngineHost.RegisterScene ("customizer", BuildCustomizer);
		EngineHost.RegisterScene ("testMission", () => { });
		Application.LoadLevel ("customizer");
		Singleton.missionScene = "testMission";
		// The flags are set after the load call and before PrepareLevel, and ten steps let the
		// panels finish sliding in.
		Singleton.customize = true;
		Singleton.Instance.PrepareLevel ();
		EngineHost.Step (10);
	}

	/// <summary>Drags the part strip so its cell at x is under the selector, and lets go.</summary>
	static void Drag (float x)
	{
		EngineHost.PressMouseButton (0);
		// Setting the panel's x while the button is held stands in for a drag; in these tests x =
		// 0 brings the laser into preview.
		GameObject.Find ("dragPanel").transform.localPosition = new Vector3 (x, 0f, 0f);
		EngineHost.Step ();
		EngineHost.ReleaseMouseButton (0);
		// Five steps after the release let the strip settle and the selection land before the next
		// check.
		EngineHost.Step (5);
	}

	/// <summary>A mouse click on an NGUI button, as UICamera sends it.</summary>
	static void Click (string button)
	{
		EngineHost.PressMouseButton (0);
		GameObject.Find (button).SendMessage ("OnClick");
		// The press spans the OnClick frame; after the release, five steps let any panel tween
		// finish.
		EngineHost.Step ();
		EngineHost.ReleaseMouseButton (0);
		EngineHost.Step (5);
	}

	static Color PreviewColor (int joint)
	{
		// The part hung under a joint carries an AdjustColor. The tests expect white for an owned
		// part and black for one that is previewed but not owned.
		return GameObject.Find ("joint" + joint).transform.GetChild (0).GetComponent<AdjustColor> ().newColor;
	}

	[Fact]
	public void CustomizerPreviewsBuysAndUpgradesAPartThenLaunchesTheMission ()
	{
		Start ();
		// Ink trace: buying the laser for 300 leaves 700, and level 2 for 200 leaves 500, which is
		// also what the save must hold.
		Singleton.sparks = 1000;
		EnterCustomizer ();
		Assert.Equal (Color.white, PreviewColor (0));
		Assert.True (Shown ("loadMissionTween"));

		// Dragging to 0 previews the laser without equipping it: currentWeap1 stays 0 while
		// previewShip[0] holds the laser and the buy-all panel shows.
		Drag (0f);
		Assert.Same (laser, Singleton.previewShip [0]);
		Assert.Equal (Color.black, PreviewColor (0));
		Assert.Equal ("Cost: 300", Text ("topCost0"));
		Assert.Equal (0, Singleton.currentWeap1);
		Assert.True (Shown ("buyAllTween"));

		Click ("Weapon1BuyButton");
		Assert.True (Shown ("buyTween"));
		Assert.Equal ("300", Text ("cartTotal"));
		// Buying equips the part at once, sets currentWeap1 to the laser's customIndex 2, and
		// starts the part at level 1.
		Click ("BuyItemButton");
		Assert.Equal (700, Singleton.sparks);
		Assert.Contains (laser, Singleton.weaponInventory);
		Assert.Equal (2, Singleton.currentWeap1);
		Assert.Equal (Color.white, PreviewColor (0));
		Assert.Equal ("Level: 1", Text ("topLevel0"));

		Click ("Weapon1UpgradeButton");
		Assert.True (Shown ("upgradeTween"));
		Assert.Equal ("gun_laser Level: 2", Text ("upgradeTitle"));
		Assert.Equal ("200", Text ("upgradeCost"));
		Assert.Equal ("Faster\nStronger\n", Text ("upgradeStats"));
		// Confirming the upgrade closes its panel and raises the top level label to 2.
		Click ("BuyUpgradeButton");
		Assert.Equal (500, Singleton.sparks);
		Assert.Equal (2, Singleton.upgradeLevels ["gun_laser"]);
		Assert.Equal ("Level: 2", Text ("topLevel0"));
		Assert.False (Shown ("upgradeTween"));
		Assert.Empty (EngineHost.Exceptions);

		Click ("LoadMissionButton");
		Assert.True (GameObject.Find ("customizeShip").animation.IsPlaying ("customShipLaunch"));
		EngineHost.Click ("ButtonYes"); // the older OnGUI launch button raises the same flag
		EngineHost.Step ();
		Assert.True (Singleton.loadMission);
		// The loop waits up to 400 frames for the scene switch rather than a fixed count; if the
		// switch never comes, the assert below fails.
		for (int frame = 0; frame < 400 && Application.loadedLevelName != "testMission"; frame++)
			EngineHost.Step ();
		Assert.Equal ("testMission", Application.loadedLevelName);
		Assert.True (Singleton.flight);
		Assert.Same (laser, Singleton.currentShip [0]);
		// The upgrade was saved.
		Singleton.upgradeLevels ["gun_laser"] = 1;
		Singleton.sparks = 0;
		SaveLoad.Load (Singleton.thisSaveFile);
		Assert.Equal (2, Singleton.upgradeLevels ["gun_laser"]);
		Assert.Equal (500, Singleton.sparks);
	}

	[Theory]
	[InlineData (RuntimePlatform.LinuxPlayer, false, "notEnoughTween")]
	[InlineData (RuntimePlatform.IPhonePlayer, false, "moreSparksTween")]
	[InlineData (RuntimePlatform.Android, true, "notEnoughTween")]
	public void TooLittleInkBuysAndUpgradesNothingAndOffersMoreInkOnlyOnMobileOutsideBeta (RuntimePlatform platform, bool beta, string panel)
	{
		Start (platform, beta);
		Singleton.controls = "mouse";
		// 250 is under the laser's 300, and the later 100 is under gun_spread's 200 for level 2.
		// Only the iPhone case outside beta gets moreSparksTween; Linux, and Android in beta, get
		// notEnoughTween.
		Singleton.sparks = 250;
		EnterCustomizer ();
		Drag (0f);
		Click ("Weapon1BuyButton");
		Click ("BuyItemButton");
		Assert.True (Shown (panel));
		Assert.Equal (250, Singleton.sparks);
		Assert.DoesNotContain (laser, Singleton.weaponInventory);

		// Both panels are dismissed before the second attempt, which drags to 200 and tries to
		// upgrade gun_spread.
		Click ("CancelSparksButton");
		Click ("CancelBuyItemButton");
		Singleton.sparks = 100;
		Drag (200f);
		Click ("Weapon1UpgradeButton");
		Click ("BuyUpgradeButton");
		Assert.True (Shown (panel));
		Assert.Equal (100, Singleton.sparks);
		Assert.Equal (1, Singleton.upgradeLevels ["gun_spread"]);
	}

	[Fact]
	public void APartGoesUpToLevelThreeAndNoFurther ()
	{
		Start ();
		Singleton.sparks = 1000;
		// Starting at level 2, the next step costs 400, so 1000 - 400 = 600, and level 3 is the
		// top.
		Singleton.upgradeLevels ["gun_spread"] = 2;
		EnterCustomizer ();
		Click ("Weapon1UpgradeButton");
		Assert.Equal ("400", Text ("upgradeCost"));
		Click ("BuyUpgradeButton");
		Assert.Equal (3, Singleton.upgradeLevels ["gun_spread"]);
		Assert.Equal (600, Singleton.sparks);

		Click ("Weapon1UpgradeButton");
		Assert.Equal ("Fully Upgraded", Text ("upgradeCost"));
		UIButton buy = GameObject.Find ("BuyUpgradeButton").GetComponent<UIButton> ();
		Assert.False (buy.enabled);
		// A disabled button still receives a sent message; the unchanged level and ink show that
		// no fourth level is granted.
		buy.SendMessage (); // as the gamepad cursor sends a button's message
		EngineHost.Step ();
		Assert.Equal (3, Singleton.upgradeLevels ["gun_spread"]);
		Assert.Equal (600, Singleton.sparks);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void StoreOpensFromTheMoreInkPanelAndClosingBringsBackThePanelGrantingNothing (bool fromUpgrade)
	{
		// iPhone outside beta, so a shortfall opens moreSparksTween; 100 ink is under both the
		// laser's 300 and gun_spread's 200 for level 2.
		Start (RuntimePlatform.IPhonePlayer);
		Singleton.controls = "mouse";
		Singleton.sparks = 100;
		EnterCustomizer ();
		// The buy path first previews the laser and opens its buy panel; the upgrade path works on
		// the equipped gun_spread.
		if (!fromUpgrade) {
			Drag (0f);
			Click ("Weapon1BuyButton");
		}
		Click (fromUpgrade ? "Weapon1UpgradeButton" : "BuyItemButton");
		if (fromUpgrade)
			Click ("BuyUpgradeButton");
		Click ("BuySparksButton");
		Assert.True (StoreGui.storeOpen);
		Assert.True (Shown ("storeTween"));
		Assert.False (Shown ("moreSparksTween"));

		// Closing the store brings back the panel that was open before and leaves ink, inventory
		// and level as they were.
		Click ("StoreCloseButton");
		Assert.False (StoreGui.storeOpen);
		Assert.False (Shown ("storeTween"));
		Assert.True (Shown (fromUpgrade ? "upgradeTween" : "buyTween"));
		Assert.Equal (100, Singleton.sparks);
		Assert.DoesNotContain (laser, Singleton.weaponInventory);
		Assert.Equal (1, Singleton.upgradeLevels ["gun_spread"]);
	}

	/// <summary>
	/// BuildShop reads this when the gambler scene loads, so each test sets it before EnterShop.
	/// </summary>
	static DirkSpinner.rewardType wheelReward;

	/// <summary>
	/// Builds a shop entry whose trigger pickup links to the part's Item; taking that pickup is
	/// what puts the part in the inventory.
	/// </summary>
	static ShopItem Offer (GameObject part, int price)
	{
		ShopItem item = ScriptableObject.CreateInstance<ShopItem> ();
		item.pickupItem = EngineHost.Prefab ("pickup_" + part.name);
		item.pickupItem.AddComponent<BoxCollider> ().isTrigger = true;
		item.pickupItem.AddComponent<ItemActual> ().linkedItem = part.GetComponent<Item> ();
		item.itemMesh = EngineHost.Prefab ("mesh_" + part.name);
		item.price = price;
		item.description = new List<string> { "A fine " + part.name + ".", "Add Description", "Add Description" };
		return item;
	}

	/// <summary>
	/// Builds a trigger pickup with the given icon, used for the wheel's ink blob and golden sketch
	/// prizes.
	/// </summary>
	static GameObject Pickup (string name, Texture2D icon)
	{
		GameObject pickup = EngineHost.Prefab (name);
		pickup.AddComponent<BoxCollider> ().isTrigger = true;
		pickup.AddComponent<ItemActual> ().icon = icon;
		return pickup;
	}

	/// <summary>A walking scene with Dirk, the shop (ShopKeeper: gun_laser 300, wing_fancy 500) or the gambler
	/// (50 ink a spin) with his wheel, and the store, notification and drop popups on "guiObject".</summary>
	static void BuildShop (bool gambler)
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		// The camera sits 30 units back at z = -30, the same place as Dirk's camTarget.
		cam.transform.position = new Vector3 (0f, 0f, -30f);
		cam.AddComponent<PlatCam> ().distance = 30f;
		Transform gui = new GameObject ("guiObject").transform;
		Store (gui);
		NotificationGui note = gui.gameObject.AddComponent<NotificationGui> ();
		note.notifyPanel = Add<UIPanel> ("notifyPanel", gui);
		note.notifyPosition = note.notifyPanel.transform;
		note.notifyTween = Add<TweenAlpha> ("notifyTween", gui);
		note.notifyCollider = note.notifyTween.gameObject.AddComponent<BoxCollider> ();
		DropGui drop = gui.gameObject.AddComponent<DropGui> ();
		drop.itemTweens = Enumerable.Range (0, 4).Select (i => Tween ("dropTween" + i, gui)).ToArray ();
		drop.itemLabels = Many<UILabel> ("dropLabel", gui);
		drop.itemSprites = Many<UISprite> ("dropSprite", gui);
		// This is the touch action button that Talk presses.
		new GameObject ("button2").AddComponent<EasyButton> ().buttonName = "button2";

		GameObject dirk = new GameObject ("Dirk");
		Node ("body", dirk.transform).gameObject.AddComponent<MeshRenderer> ();
		dirk.AddComponent<NotifyGUI> ().notifyPos = dirk;
		Transform camTarget = Node ("camTarget", dirk.transform);
		camTarget.position = new Vector3 (0f, 0f, -30f);
		GameObject wanda = Node ("wanda", null).gameObject;
		wanda.AddComponent<OnOffLerp> ();
		if (!gambler) {
			dirk.AddComponent<ShopKeeper> ().inventory = new List<ShopItem> { Offer (laser, 300), Offer (wingFancy, 500) };
			DirkShop shop = dirk.AddComponent<DirkShop> ();
			shop.camTarget = camTarget;
			shop.wanda = wanda;
			// A bought pickup appears at x = 3, where Walk carries the player to take it.
			shop.itemPosition = Node ("itemPosition", dirk.transform).gameObject;
			shop.itemPosition.transform.position = new Vector3 (3f, 0f, 0f);
			return;
		}
		DirkShopGambler dealer = dirk.AddComponent<DirkShopGambler> ();
		dealer.camTarget = camTarget;
		dealer.wanda = wanda;
		dealer.currentPrice = 50;
		// The dialogue has two pages; the short-ink test reaches "/openShop" with one more
		// nextBtn, and the store then opens only where the platform allows.
		dealer.noMoneyDialogue = new List<string> { "Short of ink, friend.", "/openShop" };
		dealer.spinner = Node ("wheel", null).gameObject;
		// The wheel also stands at x = 3, so walking there collects the dropped prize.
		dealer.spinner.transform.position = new Vector3 (3f, 0f, 0f);
		DirkSpinner wheel = dealer.spinner.AddComponent<DirkSpinner> ();
		wheel.dirkNPC = dirk;
		wheel.wanda = wanda;
		wheel.walls = Node ("walls", null).gameObject;
		wheel.walls.AddComponent<OnOffLerp> ();
		wheel.textMesh = Node ("wheelText", wheel.transform).gameObject;
		wheel.textMesh.AddComponent<TextMesh> ();
		wheel.spinParticle = EngineHost.Prefab ("spinParticle");
		wheel.tickSound = new AudioClip ("tick", 0.1f);
		wheel.inkBlob = Pickup ("inkBlob", null);
		Texture2D sketch = new Texture2D (1, 1);
		sketch.name = "icon_sketch";
		wheel.goldenSketches = new List<GameObject> { Pickup ("sketch_gold", sketch) };
		wheel.campaignKey = new Texture2D (1, 1);
		wheel.campaignKey.name = "campaignKey";
		wheel.inkReward = 20;
		wheel.initSpinSpeed = 300f;
		wheel.spinFriction = 600f;
		// A single angle range from -1 to 361 covers a whole turn, so wherever the wheel stops,
		// the pointer lands on the one reward set by wheelReward.
		wheel.rewardAngles = new[] { new Vector2 (-1f, 361f) };
		wheel.allRewards = new[] { wheelReward };
	}

	/// <summary>Into the shop scene; the player is spawned as a level load does it, and walks up to Dirk.</summary>
	static void EnterShop (bool gambler)
	{
		EngineHost.RegisterScene ("shop", () => BuildShop (gambler));
		Application.LoadLevel ("shop");
		// One step lets the scene builder run before PrepareLevel spawns the player into the
		// scene.
		EngineHost.Step ();
		Singleton.Instance.PrepareLevel ();
		Singleton.controls = "touch"; // the action button is the touch one; a touch player stands still without touches
		// A new GameObject sits at the origin and Dirk's position is never set, so standing at the
		// origin puts the player at Dirk.
		Walk (Vector3.zero);
	}

	static void Walk (Vector3 to)
	{
		// The position is set directly, and five steps let triggers and proximity checks react.
		Singleton.thePlayer.transform.position = to;
		EngineHost.Step (5);
	}

	/// <summary>The touch action button ("button2"), pressed near Dirk.</summary>
	static void Talk ()
	{
		// Three steps follow the press so the dialogue is open before the next click.
		GameObject.Find ("button2").GetComponent<EasyButton> ().Press ();
		EngineHost.Step (3);
	}

	static void Gui (string style, int times = 1)
	{
		// Each click names an on-screen GUI control by its style, and the three steps after it let
		// the page change.
		for (int i = 0; i < times; i++) {
			EngineHost.Click (style);
			EngineHost.Step (3);
		}
	}

	[Fact]
	public void DirkSellsTheNextMissingPartForItsPriceAndItsPickupGivesThePart ()
	{
		Start ();
		// Ink trace: the laser for 300 leaves 600, the wing for 500 leaves 100, and the 100 stays
		// once nothing is left to sell.
		Singleton.sparks = 900;
		EnterShop (false);
		Talk ();
		// Three pages lead from the greeting to the price of the first part not owned, here the
		// laser.
		Gui ("nextBtn", 3);
		Assert.Contains ("[For 300 Ink.]", EngineHost.GuiText ());
		Gui ("yesBtn");
		Assert.Equal (600, Singleton.sparks);
		// Paying alone does not give the part; only taking the pickup at x = 3 does.
		Assert.DoesNotContain (laser, Singleton.weaponInventory);
		EngineHost.Run (1f); // the talk closes before the pickup is taken
		Walk (new Vector3 (3f, 0f, 0f));
		Assert.Contains (laser, Singleton.weaponInventory);

		// The same visit: next the wing at its own price, the last item; taken at once, then nothing is left to sell.
		Walk (Vector3.zero);
		Talk ();
		Gui ("nextBtn", 3);
		Assert.Contains ("[For 500 Ink.]", EngineHost.GuiText ());
		Gui ("yesBtn");
		Assert.Equal (100, Singleton.sparks);
		// This time the pickup is taken at once, before the talk has had a second to close.
		Walk (new Vector3 (3f, 0f, 0f));
		Assert.Contains (wingFancy, Singleton.wingInventory);
		EngineHost.Run (1f);
		Walk (Vector3.zero);
		Talk ();
		Gui ("nextBtn", 3);
		// With both parts owned, the last page is "defaulth2" and offers no yes button, and
		// talking opens no store.
		Assert.Contains ("defaulth2", EngineHost.GuiText ());
		Assert.DoesNotContain ("yesBtn", EngineHost.GuiText ());
		Assert.Equal (100, Singleton.sparks);
		Assert.False (StoreGui.storeOpen);
		Assert.Empty (EngineHost.Exceptions);
	}

	[Theory]
	[InlineData (false, RuntimePlatform.LinuxPlayer, false, false)]
	[InlineData (false, RuntimePlatform.IPhonePlayer, false, true)]
	[InlineData (false, RuntimePlatform.Android, true, false)]
	[InlineData (true, RuntimePlatform.LinuxPlayer, false, false)]
	[InlineData (true, RuntimePlatform.IPhonePlayer, false, true)]
	[InlineData (true, RuntimePlatform.Android, true, false)]
	public void DirkOrTheGamblerSaysSoWhenInkIsShortAndOpensTheStoreOnlyOnMobileOutsideBeta (bool gambler, RuntimePlatform platform, bool beta, bool store)
	{
		Start (platform, beta);
		// 49 is one short of the gambler's 50 a spin and far below the laser's 300. Unchanged ink
		// and inventory show nothing was sold, and the store opens only on iPhone outside beta.
		Singleton.sparks = 49;
		EnterShop (gambler);
		Talk ();
		// The gambler's offer is one page shorter than the shopkeeper's.
		Gui ("nextBtn", gambler ? 2 : 3);
		Gui ("yesBtn");
		Assert.Contains (gambler ? "Short of ink" : "haven't got enough ink", EngineHost.GuiText ());
		if (gambler)
			Gui ("nextBtn"); // on to the "/openShop" page
		// Two steps let the store tween finish before its position is checked.
		EngineHost.Step (2);
		Assert.Equal (49, Singleton.sparks);
		Assert.DoesNotContain (laser, Singleton.weaponInventory);
		Assert.Equal (store, StoreGui.storeOpen);
		Assert.Equal (store, Shown ("storeTween"));
	}

	[Theory]
	[InlineData (false, true, "For 300 Ink.")]
	[InlineData (true, false, "For 500 Ink.")]
	[InlineData (true, true, "defaulth2")]
	public void DirkNeverOffersAnOwnedPart (bool ownLaser, bool ownWing, string lastPage)
	{
		Start ();
		if (ownLaser)
			Singleton.Instance.AddItem (laser);
		if (ownWing)
			Singleton.Instance.AddItem (wingFancy);
		EnterShop (false);
		// The dialogue is built when the scene starts, from the parts already owned. Its last page
		// gives the price of the first unowned offer, or is "defaulth2" when both are owned.
		Assert.Equal (lastPage, GameObject.Find ("Dirk").GetComponent<DirkShop> ().dialogue.Last ());
	}

	/// <summary>
	/// Each expected string is ink|weapon count|trophies|campaign flag|first drop label. The spin
	/// takes 100 down to 50; ink2 expects 90, a gun adds a third weapon, the campaign reward sets
	/// the flag, and the golden sketch adds "sketch_gold" with 550 ink.
	/// </summary>
	[Theory]
	[InlineData (DirkSpinner.rewardType.ink2, "90|2||False|")]
	[InlineData (DirkSpinner.rewardType.gun, "50|3||False|You got a thing!")]
	[InlineData (DirkSpinner.rewardType.campaign, "50|2||True|Unlocked Campaign!!")]
	[InlineData (DirkSpinner.rewardType.goldenSketch, "550|2|sketch_gold|False|You got a thing!")]
	public void GamblerSpinsForInkAndThePressThatStopsTheWheelGivesThePrizeUnderThePointer (DirkSpinner.rewardType reward, string result)
	{
		Start ();
		wheelReward = reward;
		Singleton.sparks = 100;
		Singleton.campaignUnlocked = false;
		EnterShop (true);
		Talk ();
		Gui ("nextBtn", 2);
		Gui ("yesBtn");
		Assert.Equal (50, Singleton.sparks);
		EngineHost.Run (1f);
		// A second after paying, the wheel is still in phase 0. The Talk press below moves it on,
		// and three seconds later, with friction 600, it is in phase 2.
		Assert.Equal (0, GameObject.Find ("wheel").GetComponent<DirkSpinner> ().spinPhase);
		Talk ();
		EngineHost.Run (3f);
		// Walking to x = 3 collects the prize dropped at the wheel before the tally is read.
		Walk (new Vector3 (3f, 0f, 0f));
		Assert.Equal (2, GameObject.Find ("wheel").GetComponent<DirkSpinner> ().spinPhase);
		Assert.Equal (result, Singleton.sparks + "|" + Singleton.weaponInventory.Count + "|" + string.Join (",", Singleton.trophyList)
			+ "|" + Singleton.campaignUnlocked + "|" + Text ("dropLabel0"));
	}

	[Fact]
	public void ASlowWheelGivesThePrizeOnlyOnceItHasStoppedAndThenStaysStill ()
	{
		Start ();
		wheelReward = DirkSpinner.rewardType.ink2;
		Singleton.sparks = 100;
		EnterShop (true);
		DirkSpinner wheel = GameObject.Find ("wheel").GetComponent<DirkSpinner> ();
		// Lower friction keeps the wheel in phase 1 at the two-second check and lets it reach
		// phase 2 within the next four seconds.
		wheel.spinFriction = 100f; // 2.5 to 4 seconds to stop
		Talk ();
		Gui ("nextBtn", 2);
		Gui ("yesBtn");
		EngineHost.Run (1f);
		Talk ();
		EngineHost.Run (2f);
		Assert.Equal (1, wheel.spinPhase);
		EngineHost.Run (4f);
		Assert.Equal (2, wheel.spinPhase);
		// Once the prize is given, the angle must hold across a further step, so the wheel does
		// not creep on after stopping.
		float angle = wheel.transform.eulerAngles.z;
		EngineHost.Step ();
		Assert.Equal (angle, wheel.transform.eulerAngles.z);
	}
}
