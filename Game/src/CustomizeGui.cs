using UnityEngine;
using System.Collections.Generic;

public class CustomizeGui : bpuGUI {

	public UIPanel[] customizePanels;
	public StoreGui theStore;

	// Tabs and Color stuff
	public UISprite[] customizeTabs;
	public UISprite[] customizeTopBoxes; // 0:weap1, 1:weap2, 2:nose, 3:wing
	public UISprite[] customizeTopSprites; // 0:weap1, 1:weap2, 2:nose, 3:wing
	public UISprite[] customizeTopCurrencySprites; // 0:weap1, 1:weap2, 2:nose, 3:wing

	// Top Button Panel Stuff
	public UIButton[] customizeTopUpgradeButtons;
	public UIButton[] customizeTopBuyButtons;

	// Top Labels
	public UILabel[] customizeTopTitles;
	public UILabel[] customizeTopDescriptiptions;
	public UILabel[] customizeTopLevels;
	public UILabel[] customizeTopCosts;

	// Gamepad!
	public UIButton[] gamepadButtons;

	// Tweens
	public TweenPosition[] customizeTopTweens; // 0-3 -> Weap1, Weap2, Nose, Wing
	public TweenPosition loadMissionButtonTween;
	public TweenPosition buyAllButtonTween;

	// Color
	public Color tabSelected;
	public Color tabDeselected;
	public Color weaponUsed;

	private int maxScroll = 300;
	private int minScroll = 200;

    // List of Game Objects
	public UIGrid customizeGrid;
	private int currentTab;
	private int oldScrollPos;

	// Draggable panel
	public UIDraggablePanel customizeDragPanel;

	// Panel on the bottom
	public UILabel upgradeTitle;
	public UILabel upgradeCost; // Displayed below Level x -> Level y
	public UILabel upgradeStats; // Displayed at the bottom of the panel
	public UISprite itemSprite;
	public UISprite upgradeCurrencySprite;
	public GameObject BuyUpgradeButton;
	public GameObject CancelUpgradeButton;
	public GameObject CancelBuyButton;

	private GameObject actualWeapon1;
	private GameObject actualWeapon2;
	private GameObject actualNose;
	private GameObject actualWing;
	private GameObject currentItem;

	public TweenPosition moreSparksTween;
	public TweenPosition upgradeTween;
	public TweenPosition buyTween;
	public TweenPosition notEnoughSparksTween;
	public UISprite upgradeScreenFade;

	// PriceTags
	public UISprite priceTagSprite;
	public TweenScale priceTagTween;

	// Panel after pressing Buy!
	public UISprite[] storeItemSprites;
	public UISprite[] storeTagSprites; // Arabic numerals above the items that someone is trying to buy
	public UILabel[] storeItemLabels;
	public UILabel[] storeStaticLabels; // Static Labels (=, +, ect.)
	public UILabel[] storeCostLabels;
	public UISprite[] storeCurrencySprites;
	public UILabel storeTotalLabel;
	List<GameObject> shoppingCartItems = new List<GameObject>(); // These are really the prefabs
	List<GameObject> shoppingCartCurrentItems = new List<GameObject>(); // This is the actual item in the Shop

	// ERROR stuph!
	private int currentPanel;
	public UILabel errorLabel;
	public UISprite errorSprite;

	public GameObject[] bottomGridCells;
	private bool needsReset = false;
	private bool hasUpdated = false;
	private int totalCost = 0;
	private float errorTextTimer = 0;

	private bool errorOnScreen;
	private bool upgradeActive;
	private bool storeActive;

	private int lastValidIndex = 0;
	public bool buyingSomething = false;

	public float wingHp;

	// Sound!
	public AudioClip cashResgister;

	private bool acceptTriggerLeft = true;
	private bool acceptTriggerRight = true;

	private float equipDelta = 0.00f;
	private bool needsScroll = false;
	string lastDirection = string.Empty;


	// INITIALIZE!!!! :D
	void Start() {

		// Sorta simulate a disabled upgrade panel
		upgradeScreenFade.enabled = false;
		upgradeScreenFade.GetComponent<BoxCollider>().enabled = false;

		// Outside customize mode, every panel is hidden and nothing else on the screen is set up.
		if (!Singleton.customize) {
			foreach (UIPanel p in customizePanels) {
				p.gameObject.SetActiveRecursively(false);
			}
		}

		else {
			PauseMenuGui.needsPauseButtonTween = true;

			// Set multiple tabs to inactive
			for (int i = 0; i < 4; ++i) {
				customizeTabs[i].spriteName = "tab_inactive";
				customizeTabs[i].transform.localScale = new Vector3(100,50, 1);
				customizeTabs[i].color = tabDeselected;
				customizeTabs[i].transform.parent.GetComponent<UIButton>().defaultColor = tabDeselected;
				customizeTabs[i].transform.parent.GetComponent<UIButton>().enabled = true;
				customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().defaultColor = tabDeselected;
				customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().enabled = true;
				
				customizeTopSprites[i].color = tabDeselected;
			}

			// Set the Weapon 1 tab to active (always)
			customizeTabs[0].spriteName = "tab_active";
			customizeTabs[0].transform.localScale = new Vector3(100,52,1);
			customizeTabs[0].color = tabSelected;
			customizeTabs[0].transform.parent.GetComponent<UIButton>().defaultColor = tabSelected;
			customizeTabs[0].transform.parent.GetComponent<UIButton>().enabled = false;
			customizeTopBoxes[0].transform.parent.GetComponent<UIButton>().defaultColor = tabSelected;
			customizeTopBoxes[0].transform.parent.GetComponent<UIButton>().enabled = false;
			customizeTopSprites[0].color = tabSelected;

			// PUT THE DRAGGABLE WINDOW AT THE PROPER POSITION!!!!
			customizeDragPanel.transform.localPosition = new Vector3(0, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
			
			// Once tutorial 4 is done, previews are reset to the equipped loadout and the ship is
			// rebuilt before the first tab is shown.
			if(Singleton.customizeTutorials[4]){
				EquipValidShip();
			}else{
				ActivateTab(currentTab);
			}

		}
	
	
		// Gamepad-only buttons are fully shown or hidden, including sprites, collider and
		// component, so mouse and touch users cannot hit them.
		if(Singleton.controls != "gamepad"){
			foreach(UIButton b in gamepadButtons){
				UISprite[] allSprites = b.GetComponentsInChildren<UISprite>();
				
				foreach(UISprite s in allSprites){
					s.enabled = false;
				}
				
				b.GetComponent<BoxCollider>().enabled = false;
				b.enabled = false;
			}
		}else{
			foreach(UIButton b in gamepadButtons){
				UISprite[] allSprites = b.GetComponentsInChildren<UISprite>();
				
				foreach(UISprite s in allSprites){
					s.enabled = true;
				}
				
				b.GetComponent<BoxCollider>().enabled = true;
				b.enabled = true;
			}
		}
		
		
	}

	void Update() {
		// Failsafe errors: Always close if [X] hit
		if (errorTextTimer > 0 && errorOnScreen) {
			errorTextTimer -= Time.deltaTime;
		} else if (errorTextTimer <= 0 && errorOnScreen) {
			errorOnScreen = false;
			errorLabel.text = string.Empty;
			errorSprite.enabled = false;
		}

		// Grab the Local Position for certain panels
		if (Singleton.customize) {
			if(Singleton.customizeTutorials[5]){
				if(needsScroll){
					GamepadScrollPanels();
				}
				
				if(Input.GetButtonDown("JoyBumperLeft")){
					if(currentTab != 0){
						print(customizeTabs[currentTab - 1].transform.parent.gameObject);
						UIMessage(customizeTabs[currentTab - 1].transform.parent.gameObject, "TabClick"); // Here all the tweens and color info is handled
					}
				}
				
				if(Input.GetButtonDown("JoyBumperRight")){
					if(currentTab != 3){
						print(customizeTabs[currentTab + 1].transform.parent.gameObject);
						UIMessage(customizeTabs[currentTab + 1].transform.parent.gameObject, "TabClick"); // Here all the tweens and color info is handled
					}
				}
				
				// The trigger must return to 0 before it can fire again, so holding it moves only
				// one cell. A press is ignored while a step is still animating.
				if(Input.GetAxis("JoyItemSelect") == -1){
					if(acceptTriggerLeft == true){
						acceptTriggerLeft = false;
						if(!needsScroll){
							equipDelta += 100.00f;
							needsScroll = true;
							lastDirection = "Left";
						}
					}
					
				}else if(Input.GetAxis("JoyItemSelect") == 0){
					acceptTriggerLeft = true;
				}
				
				if(Input.GetAxis("JoyItemSelect") == 1){
					if(acceptTriggerRight == true){
						acceptTriggerRight = false;
						if(!needsScroll){
							equipDelta -= 100.00f;
							needsScroll = true;
							lastDirection = "Right";
						}
					}
					
				}else if(Input.GetAxis("JoyItemSelect") == 0){
					acceptTriggerRight = true;
				}
				
					
				
			}
			
			// Snap the panel to the nearest 100-unit cell and clamp it. minScroll (200) is the
			// first item's position, and maxScroll is the last's, so "above min" and "below max"
			// are the out-of-range sides. Example: x = -137 rounds to -100, which is index 3.
			int roundPos = (int)Mathf.Round(customizeDragPanel.transform.localPosition.x / 100);
			roundPos *= 100;
			if(roundPos > minScroll){
				roundPos = minScroll;
			}
			
			if(roundPos < maxScroll){
				roundPos = maxScroll;
			}
			
			if (oldScrollPos != roundPos) {
				// This maps a snapped position back to a list index. Position 200 is index 0, 100
				// is index 1, and -200 is index 4. ActivateTab uses the inverse, -index * 100 +
				// 200.
				EquipItem(-roundPos / 100 + 2);
				needsReset = true;

				MoveText(currentPanel, false);

				oldScrollPos = roundPos;
			} else {
				/* Do nothing :) */
			}

			// If Phoneys
			if (Singleton.controls == "touch") {
				// On touch, snapping and refreshing happen once after all fingers lift. hasUpdated
				// stops it repeating every frame.
				if (Input.touchCount == 0) {
					if (!hasUpdated) {
						// 100 is the size of the cells
						UpdateDragPanel(roundPos);
						SecondWeaponCheck();
						UpdateAll();
						UpdateCurrentItems();
						hasUpdated = true;
					}
					
					
				}

				// Reset everything, wait for another hit!
				else {
					// Touching again shrinks the enlarged cell and hides the price tag until the
					// next snap.
					if (needsReset == true) {
						ClearScaling();
					}
					
					hasUpdated = false;
				}
			}
			// Not Phoneys?! -> Desktop!
			if (Singleton.controls != "touch") {
				// On desktop, holding the mouse, or the frame a pad button is released, counts as
				// an active drag. The snap and refresh run once afterwards.
				if (Input.GetMouseButton(0) || Input.GetButtonUp("Fire1Joy") 
					|| Input.GetButtonUp("JoyBumperLeft") || Input.GetButtonUp("JoyBumperRight")) {
					if (needsReset == true) {
						ClearScaling();
					}
					
					hasUpdated = false;
				} else {
					if (!hasUpdated) {
						UpdateDragPanel(roundPos);
						// With a gamepad, duplicate weapons are resolved by
						// GamepadSecondWeaponCheck stepping past them, not by snapping back.
						if(Singleton.controls != "gamepad"){
						SecondWeaponCheck();
						}
						UpdateAll();
						UpdateCurrentItems();
						hasUpdated = true;
					}
					
				}
			}
		}
	}
	
	private void EquipValidShip(){
		Singleton.previewWeap1 = Singleton.currentWeap1;
		Singleton.previewWeap2 = Singleton.currentWeap2;
		Singleton.previewNose = Singleton.currentNose;
		Singleton.previewWing = Singleton.currentWing;
		
		customShip ship = GameObject.Find("customizeShip").GetComponent<customShip>();
		ship.ForceShipRebuild();
		ActivateTab(currentTab);
	}

	// Interpreter gets sent strings
	public override void UIMessage(GameObject theObject, string eventName) {

		// Individual cases if they're the same gameobject, but rather different parents, and it has a slightly
		// different use case
		if (eventName == "TabClick") {
			lastDirection = string.Empty;
			int i = 0;
			foreach (UISprite o in customizeTabs) {
				o.spriteName = "tab_inactive";
				o.transform.localScale = new Vector3(100,50,1);
				o.color = tabDeselected;
				UISprite top = customizeTopSprites[i];
				top.color = tabDeselected;
				customizeTabs[i].transform.parent.GetComponent<UIButton>().defaultColor = tabDeselected;
				customizeTabs[i].transform.parent.GetComponent<UIButton>().enabled = true;
				customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().defaultColor = tabDeselected;
				customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().enabled = true;
	
				// Tabs are matched by name: the tab sprite is named after its button with
				// "Background" appended.
				if (o.name == theObject.name + "Background") {
					// Disable the button so the player can't push it again
					o.transform.parent.GetComponent<UIButton>().enabled = false;
					customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().enabled = false;

					// Activate!
					o.spriteName = "tab_active";
					o.transform.localScale = new Vector3(100,62,1);
					o.color = tabSelected;
					top.color = tabSelected;

					customizeTabs[i].transform.parent.GetComponent<UIButton>().defaultColor = tabSelected;
					customizeTabs[i].transform.parent.GetComponent<UIButton>().enabled = false;
					customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().defaultColor = tabSelected;
					customizeTopBoxes[i].transform.parent.GetComponent<UIButton>().enabled = false;

					// Do the other stuffs!
					ActivateTab(i);

					// Save Index
					currentPanel = i;
				}

				i++;
			}

			MoveText(currentPanel, false);
		}

		if (eventName == "Click") {
			switch (theObject.name) {

				// Top Panel
				// FYI: [uiTabIndex]: 0-3 -> Weap1, Weap2, Nose, Wing
				case "Weapon1UpgradeButton":
					UpgradeItem(0);
					break;

				case "Weapon2UpgradeButton":
					UpgradeItem(1);
					break;

				case "NoseUpgradeButton":
					UpgradeItem(2);
					break;

				case "WingUpgradeButton":
					UpgradeItem(3);
					break;

				// Bottom Panel
				case "BuyUpgradeButton":
					BuyUpgrade(currentItem);
					break;

				case "CancelUpgradeButton":
					ActivateUpgradePanel(false);
					upgradeActive = false;
					break;

				// Buy Panel
				case "Weapon1BuyButton":
					BuyItem(0);
					break;

				case "Weapon2BuyButton":
					BuyItem(1);
					break;

				case "NoseBuyButton":
					BuyItem(2);
					break;

				case "WingBuyButton":
					BuyItem(3);
					break;

				case "BuyAllButton":
					BuyAllItems();
					TutorialGui.DisplayTutorial(10, false);
					TutorialGui.DisplayTutorial(11, true);
					break;

				// Panel after Buy!
				case "BuyItemButton":
					BuyShoppingCartItems();
					TutorialGui.DisplayTutorial(11, false);
					TutorialGui.DisplayTutorial(12, false);
					break;

				case "CancelBuyItemButton":
					ActivateBuyPanel(false);
					storeActive = false;
					break;

				// More Sparks
				case "BuySparksButton":
					// The store is reopened with flags matching whichever panel, upgrade or buy,
					// was open when the player ran short.
					ActivateMoreSparksPanel(false);

					// so I need to call back the second window, but I can't go back and set the panel
					// so I'm setting two instances true and false
					if (upgradeActive) {
						theStore.ActivateStore(true, false, true);
					} else if (storeActive) {
						theStore.ActivateStore(false, true, true);
					}
					break;
					
				case "EquipLeftButton":
					
					if(!needsScroll){
						equipDelta += 100.00f;
						needsScroll = true;
						lastDirection = "Left";
					}
					
					break;
					
				case "EquipRightButton":
					if(!needsScroll){
						equipDelta -= 100.00f;
						needsScroll = true;
						lastDirection = "Right";      
					}
					
					break;

				case "CancelSparksButton":
					// Cancelling returns to the panel the player came from.
					ActivateMoreSparksPanel(false);
					if (storeActive) {
						ActivateBuyPanel(true);
					} else if (upgradeActive) {
						ActivateUpgradePanel(true);
					}
					break;
					
				case "LoadMissionButton":
					Singleton.loadMission = true;
					break;

				default:
					print("Unhandled button or tab press. Something is wrong");
					break;
			}
		}
	}

	/* Customize Gui Class Methods Here */
	// Called: By [TAB]
	/*
	 * This actually is the crux of showing a list of current "items" whether it's upgrading or buying
	 * All the different items are stored in lists found in Singleton.cs
 	 */
	void ActivateTab(int index) {

		int iCount = 0; // Index count for the inner foreach loop going through all the list
		// maxScroll starts at 300 and drops by 100 for each filled cell, giving 300 - 100 * count.
		// With 5 items it ends at -200, which is where index 4 sits. Every tab branch below must
		// keep that decrement, or the clamp in Update lets the player scroll onto empty cells.
		maxScroll = 300;

		currentTab = index;

		// Weapon System: In [CASE] we're iterating through "allWeapons", and the only way to make it
		// applicable to both UISprites is to iterate for each one
		if (index == 0 || index == 1) {
			foreach (GameObject g in bottomGridCells) {
				g.active = true;

				if (Singleton.allWeapons.Count > iCount) {
					g.name = Singleton.allWeapons[iCount].name;
					UISprite mySprite = g.GetComponent<UISprite>();
					mySprite.spriteName = Singleton.allWeapons[iCount].GetComponent<WeaponScript>().icon.name;
					mySprite.MakePixelPerfect();

					// One cell width for each real item. Cells beyond the list length are
					// deactivated and do not count toward the scroll range.
					maxScroll -= 100;
				} else {
					g.active = false;
				}

				iCount++;
			}

			customizeGrid.Reposition();

			if(index == 0){
				// Centre the preview weapon's cell with the same formula Update reverses. Example:
				// previewWeap1 = 2 gives x = 0.
				customizeDragPanel.transform.localPosition = new Vector3(-Singleton.previewWeap1 * 100 + 200, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
				print(Singleton.previewWeap1);
				// The clip rectangle moves opposite to the panel so the visible window stays fixed
				// on screen while the contents slide.
				customizeDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-Singleton.previewWeap1 * 100 - 300, 58, 500, 90);
			}else{
				customizeDragPanel.transform.localPosition = new Vector3(-Singleton.previewWeap2 * 100 + 200, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
				print(Singleton.previewWeap2);
				customizeDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-Singleton.previewWeap2 * 100 - 300, 58, 500, 90);
			}

		}

		// Nose
		if (index == 2) {

			foreach (GameObject g in bottomGridCells) {
				g.active = true;

				if (Singleton.allNoses.Count > iCount) {
					g.name = Singleton.allNoses[iCount].name;
					UISprite mySprite = g.GetComponent<UISprite>();
					mySprite.spriteName = Singleton.allNoses[iCount].GetComponent<SpecialScript>().icon.name;
					mySprite.MakePixelPerfect();

					maxScroll -= 100;
				} else {
					g.active = false;
				}

				iCount++;
			}
			
			customizeGrid.Reposition();
			
			customizeDragPanel.transform.localPosition = new Vector3(-Singleton.previewNose * 100 + 200, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
			customizeDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-Singleton.previewNose * 100 - 300, 58, 500, 90);
		}

		// Wing
		if (index == 3) {

			foreach (GameObject g in bottomGridCells) {
				g.active = true;

				if (Singleton.allWings.Count > iCount) {
					g.name = Singleton.allWings[iCount].name;
					UISprite mySprite = g.GetComponent<UISprite>();
					mySprite.spriteName = Singleton.allWings[iCount].GetComponent<Item>().icon.name;
					mySprite.MakePixelPerfect();
					
					maxScroll -= 100;
				} else {
					g.active = false;
				}

				iCount++;
			}

			customizeGrid.Reposition();

			customizeDragPanel.transform.localPosition = new Vector3(-Singleton.previewWing * 100 + 200, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
			customizeDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-Singleton.previewWing * 100 - 300, 58, 500, 90);
		}

		// Update the Info and Buttons
		UpdateAll();
	}
	
	private void GamepadScrollPanels(){
		UIPanel dragPanel = customizeDragPanel.GetComponent<UIPanel>();
		
		float panelX = customizeDragPanel.transform.localPosition.x;
		
		// At either end of the list, the pending step is dropped and the direction flipped.
		// GamepadSecondWeaponCheck then pushes back the other way if the end item collides with
		// the other weapon slot.
		if(panelX == minScroll && equipDelta > 0){
			equipDelta = 0;
			lastDirection = "Right";
		}
		
		if(panelX == maxScroll && equipDelta < 0){
			equipDelta = 0;
			lastDirection = "Left";
		}
		
		// Moves 10 units per frame, so one 100-unit step takes 10 frames. equipDelta must stay a
		// multiple of 10, or it never reaches exactly 0 and needsScroll never clears.
		if(equipDelta > 0){
			customizeDragPanel.transform.localPosition = new Vector3(customizeDragPanel.transform.localPosition.x + 10, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
			dragPanel.clipRange = new Vector4(dragPanel.clipRange.x - 10, 58, 500, 90);
			equipDelta -= 10;
			
		}else if(equipDelta < 0){
			customizeDragPanel.transform.localPosition = new Vector3(customizeDragPanel.transform.localPosition.x - 10, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
			dragPanel.clipRange = new Vector4(dragPanel.clipRange.x + 10, 58, 500, 90);
			equipDelta += 10;
			
		}else if(equipDelta == 0){
			needsScroll = false;
			GamepadSecondWeaponCheck();
		}
	}

	// Called: By [Update()]
	// Parameters: The [itemIndex] index directly translates to the index of the list
	// Brief: 	The [itemIndex] variable equips the item that's in the [N]'th place of the list
	void EquipItem(int itemIndex) {
		if (currentTab == 0) {
			Singleton.previewWeap1 = itemIndex;
			// lastValidIndex only records positions that differ from the other weapon slot, so it
			// is the fallback SecondWeaponCheck returns to.
			if (Singleton.previewWeap1 != Singleton.previewWeap2) {
				lastValidIndex = itemIndex;
			}
		} else if (currentTab == 1) {
			Singleton.previewWeap2 = itemIndex;
			if (Singleton.previewWeap1 != Singleton.previewWeap2) {
				lastValidIndex = itemIndex;
			}
		} else if (currentTab == 2) {
			Singleton.previewNose = itemIndex;
		} else if (currentTab == 3) {
			Singleton.previewWing = itemIndex;
		}

		UpdateAll();
	}

	// Brief: 	Updates everything, make sure every time a change is made to the array index [EquipItem()]
	// 			it updates and the whole info section down
	void UpdateAll() {
		// Re-instantiate all of the equipped weapons
		if (!upgradeActive && !storeActive) {
			Singleton.UpdateWeapons();

			GetActualItems();
			PrepareCells();
			UpdateInfo();
			UpdateBuyButtons();
		}
	}

	// Called: By [Update()]
	// Brief: 	Makes the draggable panel stick right on locations where the value is divisable by the size
	// 			of the cells (100 in our case)
	void UpdateDragPanel(int roundPos) {
		customizeDragPanel.transform.localPosition = new Vector3(roundPos, customizeDragPanel.transform.localPosition.y, customizeDragPanel.transform.localPosition.z);
		// The clip x moves opposite to the panel offset so the visible strip stays put. For
		// example, roundPos 100 gives clip x -400.
		customizeDragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-roundPos - 300, 58, 500, 90);
	}

	void ClearScaling() {
		foreach (GameObject g in bottomGridCells) {
			g.transform.localScale = new Vector3(50, 50, 1);
			g.GetComponent<BoxCollider>().size = new Vector3(2, 1.8f, 1);
		}

		priceTagTween.enabled = true;
		priceTagTween.Play(false);
		
		needsReset = false;
	}

	// Brief: 	If the current item that your using is changed, then this will move the text off the screen and move
	// 			new text on screen
	void MoveText(int index, bool shouldMove) {
		customizeTopTweens[index].enabled = true;
		customizeTopTweens[index].Reset();
		customizeTopTweens[index].Play(true);
	}

	/// <summary>
	/// The two weapon slots may not preview the same weapon. If they match, the current tab snaps
	/// back to the last index that differed from the other slot. Example: with lastValidIndex 1,
	/// the panel goes to (-1 + 2) * 100 = 100.
	/// </summary>
	void SecondWeaponCheck() {
		if (Singleton.previewWeap1 == Singleton.previewWeap2) {
			if (currentTab == 0) {
				UpdateDragPanel((-lastValidIndex + 2) * 100);
				EquipItem(lastValidIndex);
			} else if (currentTab == 1) {
				UpdateDragPanel((-lastValidIndex + 2) * 100);
				EquipItem(lastValidIndex);
			}
		}
	}
	
	void GamepadSecondWeaponCheck(){
		if (Singleton.previewWeap1 == Singleton.previewWeap2) {
			if(lastDirection == "Left"){
				equipDelta += 100.00f;
				needsScroll = true;
			}
			
			if(lastDirection == "Right"){
				equipDelta -= 100.00f;
				needsScroll = true;
			}
		}
	}

	// Called: By [UpdateAll()]
	// Brief: 	Every time [EquipItem()] is called this will also be called to instantiate the current selected weapons
	void GetActualItems() {

		// Make sure existing objects are destroyed
		Destroy(actualWeapon1);
		// The instances only serve as data sources for stats, names and costs. Their meshes are
		// hidden so they do not draw in the scene at the origin.
		actualWeapon1 = (GameObject) Instantiate(Singleton.allWeapons[Singleton.previewWeap1], new Vector3(0,0,0), Quaternion.identity);
		MeshRenderer[] turnPreviewOff = actualWeapon1.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in turnPreviewOff) {
			m.enabled = false;
		}

		// Instantiate the second object
		Destroy(actualWeapon2);
		actualWeapon2 = (GameObject) Instantiate(Singleton.allWeapons[Singleton.previewWeap2], new Vector3(0,0,0), Quaternion.identity);
		turnPreviewOff = actualWeapon2.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in turnPreviewOff) {
			m.enabled = false;
		}

		Destroy(actualNose);
		actualNose = (GameObject) Instantiate(Singleton.allNoses[Singleton.previewNose], new Vector3(0,0,0), Quaternion.identity);
		turnPreviewOff = actualNose.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in turnPreviewOff) {
			m.enabled = false;
		}

		Destroy(actualWing);
		actualWing = (GameObject) Instantiate(Singleton.allWings[Singleton.previewWing], new Vector3(0,0,0), Quaternion.identity);
		turnPreviewOff = actualWing.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer m in turnPreviewOff) {
			m.enabled = false;
		}
	}

	// Called:	By [UpdateAll()]
	// Brief:	The price tags were updating after clicking on a new panel, so we need to prepare cells before each buy and each GUI fire
	void PrepareCells() {
		int iCount = 0;
		foreach (GameObject g in bottomGridCells) {
			UISprite mySprite = g.GetComponent<UISprite>();

			// Check if recently bought
			if (CheckForOwnedItemByName(g.name)) {
				mySprite.color = tabSelected;
			} else {
				mySprite.color = Color.black;
			}

			// If tab is weapon 1
			if (currentTab == 0) {
				if (Singleton.previewWeap1 >= 0) { // Make sure the index won't break
					if (mySprite.spriteName == Singleton.allWeapons[Singleton.previewWeap1].GetComponent<WeaponScript>().icon.name) {
						// The previewed item's cell is enlarged to 75 and its collider shrunk by
						// the same ratio, so the touch area stays about the same on screen.
						g.transform.localScale = new Vector3(75, 75, 1); // select the current [1] item
						g.GetComponent<BoxCollider>().size = new Vector3(1.33f, 1.2f, 1);

						// The price tag shows only when the previewed item is not owned.
						if (CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap1])) {
							priceTagTween.enabled = true;
							priceTagTween.Play(false);
						} else {
							priceTagTween.enabled = true;
							priceTagTween.Play(true);
						}
					} else {
						g.transform.localScale = new Vector3(50, 50, 1);
						g.GetComponent<BoxCollider>().size = new Vector3(2, 1.8f, 1);
					}

					// An owned weapon already in the other slot is tinted so the player sees it is
					// taken.
					if (mySprite.spriteName == Singleton.allWeapons[Singleton.previewWeap2].GetComponent<WeaponScript>().icon.name 
						&& CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap2])) {
						mySprite.color = weaponUsed;
					}
				}
			}
			// If tab is weapon 2
			else if (currentTab == 1) {
				if (mySprite.spriteName == Singleton.allWeapons[Singleton.previewWeap2].GetComponent<WeaponScript>().icon.name) {
					g.transform.localScale = new Vector3(75, 75, 1); // select the current [1] item
					g.GetComponent<BoxCollider>().size = new Vector3(1.33f, 1.2f, 1);

					if (CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap2])) {
						priceTagTween.enabled = true;
						priceTagTween.Play(false);
					} else {
						priceTagTween.enabled = true;
						priceTagTween.Play(true);
					}
				} else {
					g.transform.localScale = new Vector3(50, 50, 1);
					g.GetComponent<BoxCollider>().size = new Vector3(2, 1.8f, 1);
				}

				if (mySprite.spriteName == Singleton.allWeapons[Singleton.previewWeap1].GetComponent<WeaponScript>().icon.name 
					&& CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap1])) {
					mySprite.color = weaponUsed;
				}
			}
			// If tab is Nose
			else if (currentTab == 2) {
				if (mySprite.spriteName == Singleton.allNoses[Singleton.previewNose].GetComponent<SpecialScript>().icon.name) {
					g.transform.localScale = new Vector3(75, 75, 1);
					g.GetComponent<BoxCollider>().size = new Vector3(1.33f, 1.2f, 1);

					if (CheckForOwnedItem(Singleton.allNoses[Singleton.previewNose])) {
						priceTagTween.enabled = true;
						priceTagTween.Play(false);
					} else {
						priceTagTween.enabled = true;
						priceTagTween.Play(true);
					}
				} else {
					g.transform.localScale = new Vector3(50, 50, 1);
					g.GetComponent<BoxCollider>().size = new Vector3(2, 1.8f, 1);
				}
			}
			// If tab is Wing
			else if (currentTab == 3) {
				if (mySprite.spriteName == Singleton.allWings[Singleton.previewWing].GetComponent<Item>().icon.name) {
					g.transform.localScale = new Vector3(75, 75, 1);
					g.GetComponent<BoxCollider>().size = new Vector3(1.33f, 1.2f, 1);

					if (CheckForOwnedItem(Singleton.allWings[Singleton.previewWing])) {
						priceTagTween.enabled = true;
						priceTagTween.Play(false);
					} else {
						priceTagTween.enabled = true;
						priceTagTween.Play(true);
					}
				} else {
					g.transform.localScale = new Vector3(50, 50, 1);
					g.GetComponent<BoxCollider>().size = new Vector3(2, 1.8f, 1);
				}
			}

			iCount++;
		}
	}

	// Called: By [UpdateAll()]
	// Brief: 	Updates information on the left panel; upgrade level, desc, cost, etc..
	void UpdateInfo() {

		UpgradeStats u = null;
		int tempXCoord = 0;

		// Weapon 1 Stuff
		if (actualWeapon1 != null) {
			WeaponScript s = actualWeapon1.GetComponent<WeaponScript>();
			u = actualWeapon1.GetComponent<UpgradeStats>();
			u.InitializeItem(); // Get values and lengths

			customizeTopTitles[0].text = s.itemName;
			customizeTopDescriptiptions[0].text = s.description;

			// If already bought
			if (CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap1])) {
				customizeTopLevels[0].text = "Level: " + u.GetUpgradeLevel().ToString();
				customizeTopCosts[0].text = string.Empty;
				customizeTopCurrencySprites[0].enabled = false;
			}

			// Else if haven't bought yet
			else {
				customizeTopLevels[0].text = string.Empty;
				customizeTopCosts[0].text = "Cost: " + u.sparksNeeded.ToString();
				customizeTopCurrencySprites[0].enabled = true;

				// Move the sprite next to the starting position of the new cost
				tempXCoord = 142 - (12 - customizeTopCosts[0].text.Length) * 6;
				customizeTopCurrencySprites[0].transform.localPosition = new Vector3(tempXCoord, customizeTopCurrencySprites[0].transform.localPosition.y,
					 customizeTopCurrencySprites[0].transform.localPosition.z);
			}
		}

		// Weapon 2 Stuff
		if (actualWeapon2 != null) {
			WeaponScript s = actualWeapon2.GetComponent<WeaponScript>();
			u = actualWeapon2.GetComponent<UpgradeStats>();
			u.InitializeItem(); // Get values and lengths

			customizeTopTitles[1].text = s.itemName;
			customizeTopDescriptiptions[1].text = s.description;

			// If already bought
			if (CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap2])) {
				customizeTopLevels[1].text = "Level: " + u.GetUpgradeLevel().ToString();
				customizeTopCosts[1].text = string.Empty;
				customizeTopCurrencySprites[1].enabled = false;
			}

			// Else if haven't bought yet
			else {
				customizeTopLevels[1].text = string.Empty;
				customizeTopCosts[1].text = "Cost: " + u.sparksNeeded.ToString();
				customizeTopCurrencySprites[1].enabled = true;

				// Move the sprite next to the starting position of the new cost
				tempXCoord = 317 - (12 - customizeTopCosts[1].text.Length) * 6;
				customizeTopCurrencySprites[1].transform.localPosition = new Vector3(tempXCoord, customizeTopCurrencySprites[1].transform.localPosition.y,
					 customizeTopCurrencySprites[1].transform.localPosition.z);
			}
		}

		// Nose Stuff
		if (actualNose != null) {
			SpecialScript s = actualNose.GetComponent<SpecialScript>();
			u = actualNose.GetComponent<UpgradeStats>();
			u.InitializeItem(); // Get values and lengths

			customizeTopTitles[2].text = s.itemName;
			customizeTopDescriptiptions[2].text = s.description;

			// If already bought
			if (CheckForOwnedItem(Singleton.allNoses[Singleton.previewNose])) {
				customizeTopLevels[2].text = "Level: " + u.GetUpgradeLevel().ToString();
				customizeTopCosts[2].text = string.Empty;
				customizeTopCurrencySprites[2].enabled = false;
			}

			// Else if haven't bought yet
			else {
				customizeTopLevels[2].text = string.Empty;
				customizeTopCosts[2].text = "Cost: " + u.sparksNeeded.ToString();
				customizeTopCurrencySprites[2].enabled = true;

				// Move the sprite next to the starting position of the new cost
				tempXCoord = 492 - (12 - customizeTopCosts[2].text.Length) * 6;
				customizeTopCurrencySprites[2].transform.localPosition = new Vector3(tempXCoord, customizeTopCurrencySprites[0].transform.localPosition.y,
					 customizeTopCurrencySprites[0].transform.localPosition.z);
			}
		}

		// Wing Stuff
		if (actualWing != null) {
			u = actualWing.GetComponent<UpgradeStats>();
			u.InitializeItem(); // Get values and lengths
			Item s = actualWing.GetComponent<Item>();

			customizeTopTitles[3].text = s.itemName;

			// At level 0 the HP bonus is read from previewShip[3] rather than from this instance's
			// Item component.
			if (u.myUpgradeLevel > 0) {
				customizeTopDescriptiptions[3].text = "+ " + s.addHP.ToString() + " HP\nMod: \n" + u.wingModDescription;
				wingHp = s.addHP;
			} else {
				customizeTopDescriptiptions[3].text = "+ " + Singleton.previewShip[3].GetComponent<Item>().addHP + " HP\nMod: \n" 
					+ u.wingModDescription;
				wingHp = Singleton.previewShip[3].GetComponent<Item>().addHP;
			}

			// If already bought
			if (CheckForOwnedItem(Singleton.allWings[Singleton.previewWing])) {
				customizeTopLevels[3].text = "Level: " + u.GetUpgradeLevel().ToString();
				customizeTopCosts[3].text = string.Empty;
				customizeTopCurrencySprites[3].enabled = false;
			}

			// Else if haven't bought yet
			else {
				customizeTopLevels[3].text = string.Empty;
				customizeTopCosts[3].text = "Cost: " + u.sparksNeeded.ToString();
				customizeTopCurrencySprites[3].enabled = true;

				// Move the sprite next to the starting position of the new cost
				tempXCoord = 667 - (12 - customizeTopCosts[3].text.Length) * 6;
				customizeTopCurrencySprites[3].transform.localPosition = new Vector3(tempXCoord, customizeTopCurrencySprites[3].transform.localPosition.y,
					 customizeTopCurrencySprites[3].transform.localPosition.z);
			}
		}
	}

	// Called:	By [UpdateAll()]
	// Brief:	Updates the buy buttons enable or disable based on if you own this piece
	void UpdateBuyButtons() {
		// buyingSomething is true if any of the four previewed parts is unowned. It chooses
		// whether the Buy All button or the Load Mission button is tweened in, never both.
		buyingSomething = false; // This is used for whether or not you're on the [BUY] buttons or [LOAD MISSION]

		if (!CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap1])) {
			buyingSomething = true;
			customizeTopBuyButtons[0].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopBuyButtons[0].gameObject.SetActiveRecursively(true);
			customizeTopUpgradeButtons[0].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopUpgradeButtons[0].gameObject.SetActiveRecursively(false);
		} else {
			customizeTopBuyButtons[0].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopBuyButtons[0].gameObject.SetActiveRecursively(false);
			customizeTopUpgradeButtons[0].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopUpgradeButtons[0].gameObject.SetActiveRecursively(true);
		}
		

		if (!CheckForOwnedItem(Singleton.allWeapons[Singleton.previewWeap2])) {
			buyingSomething = true;
			customizeTopBuyButtons[1].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopBuyButtons[1].gameObject.SetActiveRecursively(true);
			customizeTopUpgradeButtons[1].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopUpgradeButtons[1].gameObject.SetActiveRecursively(false);
		} else {
			customizeTopBuyButtons[1].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopBuyButtons[1].gameObject.SetActiveRecursively(false);
			customizeTopUpgradeButtons[1].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopUpgradeButtons[1].gameObject.SetActiveRecursively(true);
		}

		if (!CheckForOwnedItem(Singleton.allNoses[Singleton.previewNose])) {
			buyingSomething = true;
			customizeTopBuyButtons[2].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopBuyButtons[2].gameObject.SetActiveRecursively(true);
			customizeTopUpgradeButtons[2].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopUpgradeButtons[2].gameObject.SetActiveRecursively(false);
		} else {
			customizeTopBuyButtons[2].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopBuyButtons[2].gameObject.SetActiveRecursively(false);
			customizeTopUpgradeButtons[2].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopUpgradeButtons[2].gameObject.SetActiveRecursively(true);
		}

		if (!CheckForOwnedItem(Singleton.allWings[Singleton.previewWing])) {
			buyingSomething = true;
			customizeTopBuyButtons[3].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopBuyButtons[3].gameObject.SetActiveRecursively(true);
			customizeTopUpgradeButtons[3].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopUpgradeButtons[3].gameObject.SetActiveRecursively(false);
		} else {
			customizeTopBuyButtons[3].gameObject.GetComponent<BoxCollider>().enabled = false;
			customizeTopBuyButtons[3].gameObject.SetActiveRecursively(false);
			customizeTopUpgradeButtons[3].gameObject.GetComponent<BoxCollider>().enabled = true;
			customizeTopUpgradeButtons[3].gameObject.SetActiveRecursively(true);
		}

		// Buy or Select Button for the next screen
		loadMissionButtonTween.enabled = true;
		loadMissionButtonTween.Play(!buyingSomething);

		buyAllButtonTween.enabled = true;
		buyAllButtonTween.Play(buyingSomething);
	}

	// Called:	By [Update()]
	// Brief:	Every refreshmoment we have to check if all our items are current (or not-current), if so might as well set them to
	//			be the current gear so the player doesn't need to equip it after the Buy
	void UpdateCurrentItems() {
		// Preview choices become the equipped loadout only when all four previewed parts are
		// owned. Browsing unowned parts never changes what the ship flies with.
		if (CheckForOwnedItem(Singleton.previewShip[0]) && CheckForOwnedItem(Singleton.previewShip[1]) && CheckForOwnedItem(Singleton.previewShip[2])
			&& CheckForOwnedItem(Singleton.previewShip[3])) {
			Singleton.currentWeap1 = Singleton.previewWeap1;
			Singleton.currentWeap2 = Singleton.previewWeap2;
			Singleton.currentNose = Singleton.previewNose;
			Singleton.currentWing = Singleton.previewWing;
		}
	}

	void UpgradeItem(int tabIndex) {
		ActivateUpgradePanel(true);
		ShowUpgradeStats(tabIndex);
	}

	public void ActivateUpgradePanel(bool direction) {
		upgradeTween.enabled = true;
		upgradeTween.Play(direction);
		upgradeScreenFade.enabled = direction;
		upgradeScreenFade.GetComponent<BoxCollider>().enabled = direction;
	}

	void ShowUpgradeStats(int index) {

		// Update before everything so we can know if buy buttons are needed to be hidden off-screen
		UpdateAll();

		upgradeActive = true;

		UpgradeStats myUpgrade = null;
		string itemName = string.Empty;
		string iconString = string.Empty;

		switch (index) {
			case 0:
				currentItem = actualWeapon1;
				myUpgrade = actualWeapon1.GetComponent<UpgradeStats>();
				WeaponScript a = actualWeapon1.GetComponent<WeaponScript>();
				itemName = a.itemName;
				iconString = a.icon.name;
				break;
			case 1:
				currentItem = actualWeapon2;
				myUpgrade = actualWeapon2.GetComponent<UpgradeStats>();
				WeaponScript b = actualWeapon2.GetComponent<WeaponScript>();
				itemName = b.itemName;
				iconString = b.icon.name;
				break;
			case 2:
				currentItem = actualNose;
				myUpgrade = actualNose.GetComponent<UpgradeStats>();
				SpecialScript c = actualNose.GetComponent<SpecialScript>();
				itemName = c.itemName;
				iconString = c.icon.name;
				break;
			case 3:
				currentItem = actualWing;
				myUpgrade = actualWing.GetComponent<UpgradeStats>();
				Item d = actualWing.GetComponent<Item>();
				itemName = d.itemName;
				iconString = d.icon.name;
				break;
		}

		myUpgrade.InitializeItem(); // Get values and lengths

		// The level shown is the next level. The maximum is 3, so a current level of 3 gives 4 and
		// shows the fully upgraded layout.
		int iLevel = myUpgrade.GetUpgradeLevel() + 1;

		// If the player is Fully Upgraded
		if (iLevel > 3) {
			upgradeTitle.text = itemName + " Level: " + (iLevel - 1).ToString();
			upgradeCost.text = "Fully Upgraded";
			upgradeCost.pivot = UIWidget.Pivot.Center;
			upgradeCost.transform.localPosition = new Vector3(0, 23, 0); // special coords to center the label
			upgradeStats.text = string.Empty;
			upgradeCurrencySprite.enabled = false;
			// The buy button is hidden by disabling its component, collider, sprite and label. The
			// else branch must re-enable all four, since the same panel is reused for other items.
			BuyUpgradeButton.GetComponent<UIButton>().enabled = false;
			BuyUpgradeButton.GetComponent<BoxCollider>().enabled = false;
			BuyUpgradeButton.GetComponentInChildren<UISprite>().enabled = false;
			BuyUpgradeButton.GetComponentInChildren<UILabel>().enabled = false;
			CancelUpgradeButton.transform.localPosition = new Vector3(0, -136, 0); // move it to center
			itemSprite.transform.localPosition = new Vector3(0, -45, 0); // move sprite to center
		} 
		// If the player has an upgrade to make (not fully upgraded)
		else {
			BuyUpgradeButton.GetComponent<UIButton>().enabled = true;
			BuyUpgradeButton.GetComponent<BoxCollider>().enabled = true;
			BuyUpgradeButton.GetComponentInChildren<UISprite>().enabled = true;
			BuyUpgradeButton.GetComponentInChildren<UILabel>().enabled = true;
			CancelUpgradeButton.transform.localPosition = new Vector3(75, -136, 0);
			itemSprite.transform.localPosition = new Vector3(-83, -45, 0); // Move it back to the default position

			int iCost = myUpgrade.sparksNeeded;
			string stats = string.Empty;

			// Build the string pile
			foreach (string s in myUpgrade.upgradeDescriptions) {
				stats += s + "\n";
			}

			upgradeTitle.text = itemName + " Level: " + iLevel;
			upgradeCost.text = iCost.ToString();
			upgradeCost.pivot = UIWidget.Pivot.Right;
			upgradeCost.transform.localPosition = new Vector3(10, 23, 0); // Move it back to the correct position
			upgradeStats.text = stats;
			upgradeCurrencySprite.enabled = true;
		}

		itemSprite.spriteName = iconString;
	}

	// Brief:	Compares the sparks needed to buy this upgrade with the sparks the player currently has
	// 			If they can buy the ugprade, it does, then saves the game
	void BuyUpgrade(GameObject theItem) {
		UpgradeStats u = theItem.GetComponent<UpgradeStats>();
		if (u == null) {
			print("Warning: Trying to buy upgrade to null item");
			return;
		}

		u.InitializeItem();

		// Currency is only deducted after Upgrade() reports success, so a failed upgrade costs
		// nothing. The delta is captured before the call because sparksNeeded may change with the
		// new level.
		if (Singleton.sparks >= u.sparksNeeded) {
			int delta = u.sparksNeeded;

			// Upgrade Ship!
			if (u.Upgrade()) {
				Singleton.deltaSparks = -delta;
				Singleton.sparks -= delta;
				Singleton.logEvent("Shop_Upgrade",  theItem.name + "level_" + u.myUpgradeLevel, Singleton.totalInfPlays);

				AudioManager.Play(cashResgister, this.transform.position);
			
			} else {
				errorSprite.enabled = true;
				errorSprite.transform.localScale = new Vector3(940, 58, 1);
				errorLabel.text = "Sorry, an error has occured. Please try your transaction again later. You have not been charged any Ink.";
				errorTextTimer = 4.0f;
				errorOnScreen = true;
				print("Upgrade process failed. Sorry! (Note: No ink has been charged)");
				ActivateUpgradePanel(false);
			}

			ActivateUpgradePanel(false);
			upgradeActive = false;
		} else {
			ActivateUpgradePanel(false);

			ActivateMoreSparksPanel(true);
		}

		// Refresh, update ally levels and save on every path, including failure and not enough
		// currency.
		UpdateAll();

		GameObject t = GameObject.Find("Singleton");

		if(t != null){
			t.GetComponent<Singleton>().SetAllyLevels();
		}

		SaveLoad.Save(Singleton.thisSaveFile);
	}

	void BuyItem(int tabIndex) {
		// The cart is rebuilt from scratch on every buy, so it only ever holds the slots requested
		// by this click.
		ResetStore();
		ActivateBuyPanel(true);
		AddItemToCart(tabIndex);
		CalculateTotal();
	}

	void BuyAllItems() {
		ResetStore();
		ActivateBuyPanel(true);
		AddItemToCart(0);
		AddItemToCart(1);
		AddItemToCart(2);
		AddItemToCart(3);
		CalculateTotal();
	}
	
	public void ActivateBuyPanel(bool direction) {
		buyTween.enabled = true;
		buyTween.Play(direction);
		upgradeScreenFade.enabled = direction;
		upgradeScreenFade.GetComponent<BoxCollider>().enabled = direction;
	}

	// Called:	By [BuyItem()] and [BuyAllItems()]
	void ResetStore() {

		// Clear all lists
		shoppingCartItems.Clear();
		shoppingCartCurrentItems.Clear();

		// Until tutorial 5 is done, cancel is disabled by swapping its message to one UIMessage
		// does not handle, and greyed out. This forces the tutorial purchase through.
		if(Singleton.customizeTutorials[5] == false){
			UIButton cancelBuy = CancelBuyButton.GetComponent<UIButton>();
			cancelBuy.buttonMessage = "NoClick";
			cancelBuy.enabled = false;
			
			cancelBuy.GetComponentInChildren<UISprite>().color = tabDeselected;
			
		}else{
			UIButton cancelBuy = CancelBuyButton.GetComponent<UIButton>();
			cancelBuy.buttonMessage = "Click";
			cancelBuy.enabled = true;
			cancelBuy.GetComponentInChildren<UISprite>().color = tabSelected;
		}
		
		

		for (int i = 0; i < 4; ++i) {
			storeCostLabels[i].text = string.Empty;
			storeItemLabels[i].text = string.Empty;
			storeStaticLabels[i].text = string.Empty;
			storeTagSprites[i].enabled = false;
			storeItemSprites[i].enabled = false;
			storeCurrencySprites[i].enabled = false;
		}
	}

	void AddItemToCart(int index) {
		// Refresh first so actualBuy is the current instance for the previewed part. storeActive
		// is set after this, because afterwards UpdateAll stops rebuilding instances.
		UpdateAll();
		storeActive = true;

		GameObject toBuy = null;
		GameObject actualBuy = null;
		UpgradeStats u = null;
		string itemName = string.Empty;
		string iconString = string.Empty;
		int cost = 0;

		// FOR: Prefabs
		switch (index) {
			case 0:
				toBuy = Singleton.allWeapons[Singleton.previewWeap1];
				actualBuy = actualWeapon1;
				WeaponScript a = actualBuy.GetComponent<WeaponScript>();
				itemName = a.itemName;
				iconString = a.icon.name;
				break;
			case 1:
				toBuy = Singleton.allWeapons[Singleton.previewWeap2];
				actualBuy = actualWeapon2;
				WeaponScript b = actualBuy.GetComponent<WeaponScript>();
				itemName = b.itemName;
				iconString = b.icon.name;
				break;
			case 2:
				toBuy = Singleton.allNoses[Singleton.previewNose];
				actualBuy = actualNose;
				SpecialScript c = actualBuy.GetComponent<SpecialScript>();
				itemName = c.itemName;
				iconString = c.icon.name;
				break;
			case 3:
				toBuy = Singleton.allWings[Singleton.previewWing];
				actualBuy = actualWing;
				Item d = actualBuy.GetComponent<Item>();
				itemName = d.itemName;
				iconString = d.icon.name;
				break;
		}

		// Check if already bought
		if (toBuy != null) {
			if (!CheckForOwnedItem(toBuy)) {
				// Populate
				u = actualBuy.GetComponent<UpgradeStats>();
			} else {
				// Owned parts are left out, so their row stays blank after ResetStore. This is why
				// Buy All can add all four slots.
				return;
			}
		}

		// Both weapon slots may resolve to the same prefab. The prefab is added only once, so
		// AddItem is not called twice for it.
		if (!shoppingCartItems.Contains(toBuy)) {
			shoppingCartItems.Add(toBuy);
		}

		if (!shoppingCartCurrentItems.Contains(actualBuy)) {
			shoppingCartCurrentItems.Add(actualBuy);
		}

		cost = u.sparksNeeded;

		storeCostLabels[index].text = cost.ToString();
		storeItemLabels[index].text = itemName;
		storeStaticLabels[index].text = "=";
		storeTagSprites[index].enabled = true;
		storeItemSprites[index].enabled = true;
		storeCurrencySprites[index].enabled = true;
		storeItemSprites[index].spriteName = iconString;
	}

	// Called:	By [BuyItem]
	// Brief:	Updates the total label for the labels on the [BUY] panel
	void CalculateTotal() {
		totalCost = 0;
		// The total is summed over instances, not prefabs. Example: costs 300 and 150 give 450.
		foreach (GameObject g in shoppingCartCurrentItems) {
			totalCost += g.GetComponent<UpgradeStats>().sparksNeeded;
		}
		storeTotalLabel.text = totalCost.ToString();
	}

	// Called:	By [BuyButton]
	// Brief:	BUYS THE ITEM! purchase! buy! acquire! obtain! woohoo!
	// Mktg:	Adds in the item to the player, saves out the sparks, and saves the game
	void BuyShoppingCartItems() {
		// The whole cart is checked against current currency before anything is granted. If any
		// item is already owned, the purchase is aborted before any charge.
		if (Singleton.sparks >= totalCost) {
			Singleton s = GameObject.Find("Singleton").GetComponent<Singleton>();

			// Check to make sure we've never bought this already
			foreach (GameObject g in shoppingCartItems) {
				if (CheckForOwnedItem(g) == true) {
					errorSprite.enabled = true;
					errorSprite.transform.localScale = new Vector3(940, 58, 1);
					errorLabel.text = "Sorry, an error has occured. Please try your transaction again later. You have not been charged any Ink.";
					errorTextTimer = 4.0f;
					errorOnScreen = true;
					print("Buy process failed. Sorry :( (Note: No sparks have been charged)");
					ActivateBuyPanel(false);
					return;
				}
			}

			// Conglomerate all items to the player and log event
			foreach (GameObject g in shoppingCartItems) {
				s.AddItem(g);
				Singleton.logEvent("Shop_Buy", g.name, Singleton.totalInfPlays);
			}

			Singleton.deltaSparks = -totalCost;
			Singleton.sparks -= totalCost;

			ActivateBuyPanel(false);
			storeActive = false;

			AudioManager.Play(cashResgister, this.transform.position);

			// The preview ship is rebuilt so newly owned parts show as owned.
			customShip ship = GameObject.Find("customizeShip").GetComponent<customShip>();
			ship.ForceShipRebuild();

			UpdateAll();

			GameObject t = GameObject.Find("Singleton");

			if(t != null){
				t.GetComponent<Singleton>().SetAllyLevels();
			}
			
			SaveLoad.Save(Singleton.thisSaveFile);
		} else {
			ActivateBuyPanel(false);

			ActivateMoreSparksPanel(true);
		}
	}

	// Called:	By [scene]
	// Brief:	This can be either activated by fading-in, or after the store links the player here (after buying sparks)
	void ActivateMoreSparksPanel(bool direction) {
        // Only non-beta Android and iOS builds get the panel that leads to the currency store.
        // Other platforms get a plain "not enough" panel.
        if(!Singleton.beta && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)){
		moreSparksTween.enabled = true;
		moreSparksTween.Play(direction);
		} else {
		notEnoughSparksTween.enabled = true;
		notEnoughSparksTween.Play(direction);
	}

		upgradeScreenFade.enabled = direction;
		upgradeScreenFade.GetComponent<BoxCollider>().enabled = direction;
	}

	// Return: true -> Contains this item
	// Brief: Checks if the player already owns this item; if there's
	// 			an item to buy, run it on this checker
	bool CheckForOwnedItem(GameObject theItem) {
		// Ownership is checked by prefab reference, so it must be passed the list entry from
		// Singleton and not an instantiated copy.
		if (Singleton.weaponInventory.Contains(theItem) || Singleton.noseInventory.Contains(theItem) || Singleton.wingInventory.Contains(theItem)) {
			return true;
			
		}
		
		return false;
	}
	
	/// <summary>
	/// Grid cells are renamed to their prefab's name in ActivateTab, so matching by name lets a
	/// cell be checked without its prefab.
	/// </summary>
	bool CheckForOwnedItemByName(string itemName){
		/*List for Weapons */
		foreach (GameObject g in Singleton.weaponInventory) {
			if (g.name == itemName) {
				return true;
			}
		}
		
		/*Lists for Wings */
		foreach (GameObject g in Singleton.wingInventory) {
			if (g.name == itemName) {
				return true;
			}
		}

		/* List for Noses */
		foreach (GameObject g in Singleton.noseInventory) {
			if (g.name == itemName) {
				return true;
				
			}
		}
		
		
		return false;
	}

}
