/*
 * Runs a one-item-at-a-time shop keeper who shows the first inventory item the player does not yet
 * own and sells it for Ink through a paged dialogue box. Start, and every close of the dialogue,
 * find that item with CheckItemList and build the pages in CombineDialogue from a random intro, a
 * "/callWanda" marker, the item's description lines and a closing price line. Input from
 * EasyButton, the keyboard, the mouse or a gamepad opens the dialogue through TalkToMe and moves
 * it on through AdvanceDialogue. Stepping onto the price page opens a yes/no choice, and yes
 * spends Singleton.sparks in GiveSelectedItem. OnGUI draws the boxes only while a child renderer
 * is visible, and fades them out before resetting state.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirkShop : MonoBehaviour {
	
	public GUISkin guiSkin;
	public string name = "Dirk";
	string nameString;
	/// <summary>
	/// Percent of screen height and width, converted to pixels in DialogueBox each draw.
	/// </summary>
	public float dialogueHeight = 20f;
	public float dialogueWidth = 80f;
	public List<string> dialogue;
	public List<string> baseDialogue1 = new List<string>{ "defaulta", "defaulta2" };
	public List<string> baseDialogue2 = new List<string>{ "defaultb", "defaultb2" };
	public List<string> baseDialogue3 = new List<string>{ "defaultc", "defaultc2" };
	public List<string> baseDialogue4 = new List<string>{ "defaultd", "defaultd2" };
	public List<string> baseDialogue5 = new List<string>{ "defaulte", "defaulte2" };
	public List<string> baseDialogue6 = new List<string>{ "defaultf", "defaultf2" };
	public List<string> endDialogue = new List<string>{ "defaulth", "defaulth2" };
	/// <summary>
	/// Replaced by one of the six baseDialogue lists in SetRandomStartDialogue.
	/// </summary>
	List<string> introDialogue = new List<string>{ "defaultf", "defaultf2" };
	List<string> itemDialogue;
	List<string> wholeDialogue;
	float buttonOscilate;
	public bool alreadyGivenItem;
	public Transform camTarget;
	/// <summary>
	/// Counts down once per OnGUI call and is set to 10 after each press. Advance and yes actions
	/// need it at zero, so the press that opens or advances the dialogue cannot also act again
	/// straight away.
	/// </summary>
	float interactTimer;
	bool questing;
	public GameObject wanda;
	public GameObject itemPosition;
	public bool returnedFromMission;
	
	bool canTalk;
	/// <summary>
	/// Set when the purchase is refused, so the end of the choice fade leaves the refusal page open
	/// instead of starting the dialogue fade.
	/// </summary>
	bool dontFadeYet;
	
	/// <summary>
	/// Set when the external store is opened after a refusal, so closing the dialogue also closes
	/// that store.
	/// </summary>
	bool mainStoreIsActive;
	
	string itemGiverName;
	
	bool acting;
	
	public bool dialogueBox;
	int dialoguePage;
	Rect dialogueWindow;
	Rect nameWindow;
	float dialogueAlpha;
	bool dialogueFade;
	
	float dialogueHeightPX;
	float dialogueWidthPX;
	
	
	//Choice Box stuff
	bool choiceBox;
	Rect nextButton;
	Rect choiceWindow;
	Rect yesRect;
	Rect noRect;
	float choiceAlpha;
	bool choiceFade;
	
	//Shop stuff here on out
	int livesNum;
	
	bool haveAllWeapons;
	
	NotifyGUI notifyScript;
	public CharacterMover_Physics characterMover;
	PlatCam platCamScript;
	
	ShopKeeper myShop;
	/// <summary>
	/// Index of the item on offer. It equals inventory.Count when every item is owned.
	/// </summary>
	int shopPosition;
	int currentPrice;
	GameObject newShopItem;
	StoreGui mainStore;

	// Use this for initialization
	void Start () {
		mainStore = GameObject.Find("guiObject").GetComponent<StoreGui>();
		myShop = GetComponent<ShopKeeper>();
		
		CheckItemList();
		
		notifyScript = gameObject.GetComponent<NotifyGUI>();
		platCamScript = Camera.main.GetComponent<PlatCam>();
		
		nameString = name;	
		
		if(shopPosition < myShop.inventory.Count)
		{
			PrepItemForSale();
			
			if(notifyScript == null){
				print(name + " doesnt have notifyGUI script attached.  allInteractions won't work");
			}			
			else{		
				//have to compare to a variable unique to this item giver (name of level + class name)
				itemGiverName = Application.loadedLevelName + name;
				print(Singleton.givenItems);
				
				if(Singleton.givenItems.Contains(itemGiverName)){
					alreadyGivenItem = true;
				}
			}
			
			SetRandomStartDialogue();
		}		
		else{
			haveAllWeapons = true;
		}
		
		// When every item is owned, CombineDialogue takes its end branch and itemDialogue, still
		// null here, is never read.
		CombineDialogue(introDialogue, itemDialogue);
	}
	
	
	void PrepItemForSale(){
		// The displayed copy is parented under itemPosition and destroyed after a sale. TalkToMe
		// treats its absence as the signal to prepare the next item.
		newShopItem = Instantiate(myShop.inventory[shopPosition].itemMesh, itemPosition.transform.position, Quaternion.identity) as GameObject;
		newShopItem.transform.parent = itemPosition.transform;	
		
		PrepareItemDialogue();
	}
	
	void PrepareItemDialogue(){
		int descriptionCount = 0;
		itemDialogue = new List<string>();
		
		// Only the first three description entries are read. The list gets one slot for each entry
		// that is not the "Add Description" placeholder, and those slots are then filled from
		// description index 0 upward.
		for(int descriptionIndex = 0; descriptionIndex < 3; descriptionIndex++){
			if(myShop.inventory[shopPosition].description[descriptionIndex] != "Add Description"){			
				descriptionCount ++;						
				itemDialogue.Add("to be filled");
			}
		}		
		
		for(int descriptionIndex = 0; descriptionIndex < descriptionCount; descriptionIndex++){
			itemDialogue[descriptionIndex] = myShop.inventory[shopPosition].description[descriptionIndex];				
		}
	}
	
	/// <summary>
	/// shopPosition becomes the index of the first inventory item the player does not own (the
	/// count when all are owned, which sets haveAllWeapons) and is then used as the index of the
	/// item to offer.
	/// </summary>
	void CheckItemList(){		
		shopPosition = 0;
		
		// Counting stops at the first unowned item. If items 0 and 1 are owned and 2 is not,
		// shopPosition is 2 even when item 3 is owned.
		for(int itemIndex = 0; itemIndex < myShop.inventory.Count; itemIndex++){
			if(CheckThisItem(myShop.inventory[itemIndex].pickupItem.GetComponent<ItemActual>().linkedItem.gameObject.name)){
				shopPosition++;
			}else{
				break;
			}
		}			
		haveAllWeapons = shopPosition == myShop.inventory.Count;
	}
	
	/// <summary>
	/// Matches by GameObject name against the weapon, nose and wing inventories in that order, and
	/// returns true on the first hit.
	/// </summary>
	bool CheckThisItem(string itemName){		
	
		foreach(GameObject weaponItem in Singleton.weaponInventory){
			if(weaponItem.name == itemName){
				return true;
			}
		}
		
		foreach(GameObject hatItem in Singleton.noseInventory){
			if(hatItem.name == itemName){
				return true;
			}
		}
		
		foreach(GameObject wingItem in Singleton.wingInventory){
			if(wingItem.name == itemName){
				return true;
			}
		}
		
		return false;
	}
	
	void CombineDialogue(List<string> introDialogue, List<string> itemDialogue){
		if(shopPosition < myShop.inventory.Count){
			currentPrice = myShop.inventory[shopPosition].price;
			// Capacity is only a hint. The list ends up with intro + marker + descriptions + price
			// entries. For example, 2 + 1 + 2 + 1 = 6 pages.
			int length = introDialogue.Count + itemDialogue.Count;
			length++;
			wholeDialogue = new List<string>(length);
			
			//intro Dialogue:
			for(int introIndex = 0; introIndex < introDialogue.Count; introIndex++){
				wholeDialogue.Add(introDialogue[introIndex]);
			}
			
			// DialogueBox reacts to this marker page by calling in wanda and skipping past it.
			wholeDialogue.Add("/callWanda");
			
			//item description:
			for(int itemIndex = 0; itemIndex < itemDialogue.Count; itemIndex++){
				wholeDialogue.Add(itemDialogue[itemIndex]);
			}
			// The price line is always the last page. AdvanceDialogue opens the choice box when it
			// moves onto it.
			wholeDialogue.Add("For " + currentPrice + " Ink.");
			print("combined dialogue");		
		}
		else{
			wholeDialogue = endDialogue;
		}
		
		dialogue = wholeDialogue;
	}
	
	void SetRandomStartDialogue(){
		// The integer overload of Random.Range excludes the upper bound, so startIndex is 1 to 6.
		int startIndex = Mathf.RoundToInt(Random.Range(1,7));

		if(startIndex == 1){
			introDialogue = baseDialogue1;
		}
		if(startIndex == 2){
			introDialogue = baseDialogue2;
		}
		if(startIndex == 3){
			introDialogue = baseDialogue3;
		}
		if(startIndex == 4){
			introDialogue = baseDialogue4;
		}
		if(startIndex == 5){
			introDialogue = baseDialogue5;
		}
		if(startIndex == 6){
			introDialogue = baseDialogue6;
		}
		
		// Falls back to the first set when the chosen list is null.
		if(introDialogue == null){
			introDialogue = baseDialogue1;
		}
	}
	
	
	
	
	public void ForceInteract(){
		TalkToMe();
	}
	
	void OnEnable() {
        EasyButton.On_ButtonDown += On_ButtonDown; 
    }	
	
	void OnDisable() {
        EasyButton.On_ButtonDown -= On_ButtonDown;
    }
	
    void On_ButtonDown( string buttonName ) {
		// When the box is already open, this advances a page and then calls TalkToMe again, which
		// only sets flags because dialogueBox is true.
		if(canTalk && buttonName == "button2"){
			if(dialogueBox){
				AdvanceDialogue();
			}
			
			TalkToMe();
			interactTimer = 10;
		}
    }
	
	public void TalkToMe(){
		PauseMenuGui.needsPauseButtonTween = true;
		// The displayed item is destroyed after a sale, so the next item is looked up, spawned
		// and priced when the next talk opens.
		if(newShopItem == null && !haveAllWeapons && !dialogueBox){
			CheckItemList();
			if(!haveAllWeapons){
				PrepItemForSale();
			}
			CombineDialogue(introDialogue, itemDialogue);
		}
		dialogueBox = true;
		characterMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
		// Setting quest on the player's mover is undone by ResetQuests when the dialogue fade
		// ends.
		characterMover.quest = true;
	}
	
	void CheckInput () {	
		// Input is ignored unless the player is grounded and inside the notify range that sets
		// canTalk.
		if(canTalk && Singleton.thePlayer != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>() != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>().grounded){
			if(dialogueBox && Singleton.controls !="touch"){
				if(Input.GetButtonDown("Interact") || Input.GetButtonDown("JoyYes")){
					// The choice box takes over Interact and JoyYes while it is open, so these
					// only page forward when it is closed.
					if(!choiceBox && interactTimer == 0){
						AdvanceDialogue();
					}
				}
			}
			
			if(Singleton.controls == "mouse" && Input.GetMouseButtonDown(1)){
				TalkToMe ();
			}
				
			if(Singleton.controls == "keyboard" && Input.GetButtonDown("Interact") && !dialogueBox){
				TalkToMe ();
				interactTimer = 10;
			}
			
			if(Singleton.controls == "gamepad"){
				if(Input.GetButtonDown("JoyYes") && !dialogueBox){
					TalkToMe ();
					interactTimer = 10;
				}	
				
				if(choiceBox && Singleton.controls == "gamepad"){
					if(Input.GetButtonDown("JoyNo")){
						choiceFade = true;
						print ("selected no");
					}
					
					if(Input.GetButtonDown("JoyYes") && interactTimer == 0 && !questing){
						interactTimer = 10;
						YesBtnActions();
					}
				}
			}
		}
	}
	
	void SetDialogue(){		
	}
	
	void OnGUI(){
		if(GUI.skin != guiSkin){
			GUI.skin = guiSkin;
		}
		if(interactTimer > 0){
			interactTimer--;
		}
		
		if(acting){
			SetDialogue();
			
			if(dialogueBox){
				DialogueBox();
			}
			if(choiceBox){
				ChoiceBox();
			}
		}
		
		if(dialogueFade){
			if(dialogueAlpha > 0){
				// At 3 units per second, a fully opaque box fades out in about a third of a
				// second.
				dialogueAlpha -=Time.deltaTime*3;
			}
			else{
				if(returnedFromMission){
					returnedFromMission = false;
				}
				
				ResetQuests();
				dontFadeYet = false;
				dialoguePage = 0;
				dialogueBox = false;
				dialogueFade = false;
				
				// Rebuilds the pages for the next talk. After a sale, CheckItemList moves
				// shopPosition on, or sets haveAllWeapons so that CombineDialogue switches to
				// endDialogue.
				if(!haveAllWeapons){
					SetRandomStartDialogue();
					CheckItemList();
					if(!haveAllWeapons){
						PrepareItemDialogue();
					}
					CombineDialogue(introDialogue, itemDialogue);
				}
			}
			platCamScript.target = Singleton.thePlayer.transform;
		}
		
		if(choiceFade){
			if(choiceAlpha > 0){
				choiceAlpha -=Time.deltaTime*3;
			}
			else{
				choiceFade = false;
				choiceBox = false;
				
				// After a successful yes, the dialogue fades once the choice fade finishes. A
				// refusal sets dontFadeYet and keeps its page visible.
				if(!dontFadeYet){
					dialogueFade = true;
				}
				
				if(!questing){
					Singleton.canPause = true;	
				}
			}
		}
	}
	
	void DialogueBox(){
		buttonOscilate = Mathf.Sin(Time.time*5)*12;
		platCamScript.target = camTarget;	
		
		if(dialogueAlpha < 1 && !dialogueFade){
			dialogueAlpha += Time.deltaTime*3;
		}
		
		GUI.color = new Color(1, 1, 1, dialogueAlpha);
		
		// For example, 20% of a 1080 px high screen is 216 px, and 80% of 1920 px is 1536 px wide,
		// so leftSide is 192.
		dialogueHeightPX = dialogueHeight/100*Screen.height;
		dialogueWidthPX = dialogueWidth/100*Screen.width;
				
		float leftSide = Screen.width/2-(dialogueWidthPX/2);
		dialogueWindow = new Rect(leftSide, 0, dialogueWidthPX, dialogueHeightPX);
		// The next button bobs 12 px up and down and sticks out past the right edge of the box by
		// a quarter of its height.
		nextButton = new Rect(leftSide+dialogueWidthPX-(dialogueHeightPX/4), dialogueHeightPX/2+buttonOscilate, dialogueHeightPX/2, dialogueHeightPX/2);
		
		// Allows 20 px per character plus 50 px, so "Dirk" gets 130 px.
		int nameBoxWidth = nameString.Length*20+50;
		
		nameWindow = new Rect(leftSide, dialogueHeightPX-30, nameBoxWidth, 80);
		
		GUI.Label(dialogueWindow, dialogue[dialoguePage], "dialogue");
		
		if(dialogue[dialoguePage] == "/callWanda"){
			if(wanda != null){
				wanda.GetComponent<OnOffLerp>().ChangePosition(true);
			}else{
				print("did you forget to link wanda object bro?");
			}
			// The page is skipped in the same draw, so the page after the marker is what gets
			// checked and shown next.
			dialoguePage ++;
		}
		if(dialogue[dialoguePage] == "/switch"){
			if(gameObject.GetComponent<ThrowSwitch>() != null){
				
				gameObject.GetComponent<ThrowSwitch>().TurnItOn();
					
				Destroy(GetComponent<ThrowSwitch>());
			}
			dialogueFade = true;
		}
		
		if(GUI.Button(nextButton, "", "nextBtn")){
				AdvanceDialogue();
		}
		
		GUI.Label(nameWindow, nameString, "bold");			
		
		GUI.color = new Color(1, 1, 1, 1);
	}
	
	
	
	
	
	//Choice Box Code:	
	void ChoiceBox(){
		Singleton.canPause = false;
		
		if(choiceAlpha < 1 && !choiceFade){
			choiceAlpha += Time.deltaTime*3;
		}
		
		float buttonSize = Screen.height*0.14f;
		// Yes and no are square buttons 14% of the screen height, placed side by side with a 5 px
		// gap, just below the dialogue box.
		Rect theWindow = new Rect(Screen.width/1.3f, dialogueHeightPX, buttonSize*2, buttonSize);
		
		GUI.BeginGroup(theWindow);
			choiceWindow = new Rect(0, 0, buttonSize*2, buttonSize);
			yesRect = new Rect(0, 0, buttonSize, buttonSize);
			noRect = new Rect(buttonSize+5, 0, buttonSize, buttonSize);
			
			GUI.color = new Color(1, 1, 1, choiceAlpha);
			
			GUI.Label(choiceWindow, " ");
			
			if(GUI.Button(yesRect, "", "yesBtn") && !questing){
				YesBtnActions();
			}
			
			if(GUI.Button(noRect, "","noBtn")){
				NoBtnActions();
			}
			
			if(Singleton.controls == "keyboard"){
				if(Input.GetKeyDown(KeyCode.Escape)){
					NoBtnActions();
				}
				if(Input.GetButtonDown("Interact") && interactTimer == 0 && !questing){
					interactTimer = 10;
					YesBtnActions();
				}
			}
			
			GUI.color = new Color(1, 1, 1, 1);
		GUI.EndGroup();
	}
	
	void NoBtnActions(){
		choiceFade = true;
		AdvanceDialogue();
	}
	
	void YesBtnActions(){
		
		choiceFade = true;
		
		GiveSelectedItem();
	}
	
	void AdvanceDialogue(){
		interactTimer = 10;
		
		// With 6 pages, pressing next on page 4 opens the choice box and moves to page 5, the
		// price line.
		if(!haveAllWeapons && dialoguePage == dialogue.Count - 2){
			choiceBox = true;
		}	
		if(dialoguePage < dialogue.Count - 1){
			dialoguePage++;
		}
		else if(!choiceBox){
			dialogueFade = true;
			if(mainStoreIsActive){
				mainStore.ActivateStore(false, false, false);
			}
		}
	}
	
	void GiveSelectedItem(){
		if(Singleton.sparks >= currentPrice){
			// Records the change as a negative delta alongside the new total.
			Singleton.deltaSparks = -currentPrice;
			Singleton.sparks -= currentPrice;
			
			// The item spawns as a pickup at the display spot rather than being added to an
			// inventory here.
			Instantiate(myShop.inventory[shopPosition].pickupItem, itemPosition.transform.position, Quaternion.identity);	
			Destroy(newShopItem);
			
			AdvanceDialogue();
			wanda.GetComponent<OnOffLerp>().ChangePosition(false);
		}
		else{	
			interactTimer = 10;
			dialoguePage = 0;	
			choiceBox = false;
			dontFadeYet = true;
			
			// Replaces the pages with a single refusal line. AdvanceDialogue then closes the box
			// on the next press, and the full pages come back from the rebuild after the fade.
			dialogue = new List<string>(1);
			dialogue.Add("Not sure what you're getting at here, sir, but you haven't got enough ink there for this fine piece.");
			
			// Only on iPhone or Android builds outside beta, the external store is opened after a
			// refusal.
			if(!Singleton.beta && (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)){
				if(mainStore!=null){
					mainStore.ActivateStore(false, false, true);
					mainStoreIsActive = true;
				}
				else{
					print("main store was null...searching again");
					mainStore = GameObject.Find("guiObject").GetComponent<StoreGui>();
					mainStore.ActivateStore(false, false, true);
					mainStoreIsActive = true;
				}
			}
		}	
	}	
	
	
	
	
	
	
	void ResetQuests(){
		characterMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
		
		// The player's quest flag is only released when this shop has no quest in progress.
		if(!questing){
			characterMover.quest = false;
		}
		
		PauseMenuGui.needsPauseButtonTween = true;
	}
	
	void Update () {
		CheckInput();
	
		if(notifyScript != null && notifyScript.notify && !Singleton.nearBridge && !questing){
			canTalk = true;
		}
		else{
			canTalk = false;
		}
		
		// Uses the first Renderer among this object and its children. OnGUI draws only while that
		// renderer is visible to some camera.
		if(GetComponentInChildren<Renderer>().isVisible){
			acting = true;
		}
		else{
			acting = false;
		}
	}
}
