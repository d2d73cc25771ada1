/*
 * Runs a shopkeeper character who, for currentPrice taken from Singleton.sparks, spins a prize
 * wheel through a DirkSpinner. Each talk starts from a randomly picked intro list with a price
 * line added at the end. AdvanceDialogue pages through that list, and reaching the last page opens
 * a yes/no choice box whose Yes path charges the price and starts the wheel. Input comes from
 * CheckInput in Update, from the EasyButton touch event and from GUI buttons drawn in OnGUI, and
 * interactTimer damps repeated presses. When the dialogue fade ends, OnGUI resets the page,
 * releases the player's quest flag and re-rolls the intro.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class DirkShopGambler : MonoBehaviour {

	public GUISkin guiSkin;
    public string name="Dirk";
    /// <summary>
    /// Copy of name, set in Start, that is used for the name label and its width.
    /// </summary>
    string nameString;

	/// <summary>
	/// Percentages of the screen size, not pixels; DialogueBox converts them on every draw.
	/// </summary>
	public float dialogueHeight=20f;
	public float dialogueWidth=80f;
    public List<string> dialogue;
    //dialogue options
    public List<string> baseDialogue1 = new List<string> { "defaulta", "defaulta2" };
    public List<string> baseDialogue2 = new List<string> { "defaultb", "defaultb2" };
    public List<string> baseDialogue3 = new List<string> {"defaultc", "defaultc2" };
    List<string> introDialogue = new List<string> { "defaultf", "defaultf2" };
    public List<string> endDialogue = new List<string> { "defaulth", "defaulth2" };
    public List<string> outOfStockDialogue = new List<string> { "defaulta", "defaulta2" };
    public List<string> noMoneyDialogue = new List<string> { "deefult","defult 2 "};
    List<string> itemDialogue;
    List<string> wholeDialogue;
    /// <summary>
    /// Vertical pixel offset that makes the next button bob, recomputed in DialogueBox.
    /// </summary>
    float buttonOscilate;
	bool alreadySpinning=false;
    public bool alreadyGivenItem;
	
	
	
	
	public Transform camTarget;
	
	/// <summary>
	/// Set to 10 after an interaction and decremented once per OnGUI call, so input that needs it
	/// at 0 waits a few GUI events; OnGUI runs for several events per frame, so this counts events
	/// rather than frames.
	/// </summary>
	float interactTimer;
	bool questing;
	
	
	public GameObject wanda;
	public GameObject itemPosition;
	public GameObject spinner;
    public GameObject spinnerSet;
	DirkSpinner spinnerScript;
	
	//interaction
	bool canTalk;
	/// <summary>
	/// When true, the end of the choice fade leaves the dialogue open instead of fading it; the
	/// no-money path relies on this.
	/// </summary>
	bool dontFadeYet;
	bool mainStoreIsActive;
    string itemGiverName;
	//internal
	bool acting;
	public bool dialogueBox;
	int dialoguePage;
	Rect dialogueWindow;
	Rect nameWindow;
	float dialogueAlpha;
	bool dialogueFade;
	float dialogueHeightPX;
	float dialogueWidthPX;
	
	bool choiceBox;
	Rect nextButton;
	Rect choiceWindow;
	Rect yesRect;
	Rect noRect;
	float choiceAlpha;
	bool choiceFade;

    int livesNum;
	bool haveAllWeapons;
    
	
	NotifyGUI notifyScript;
	public CharacterMover_Physics characterMover;
	PlatCam platCamScript;
	ShopKeeper myShop;
    public int currentPrice = 10;
	GameObject newShopItem;
    StoreGui mainStore;
    /// <summary>
    /// Stops AdvanceDialogue from raising the choice box on the second-to-last page, for dialogue
    /// lists that carry no price line.
    /// </summary>
    bool skipChoiceBox;
	void Start () {
        mainStore = GameObject.Find("guiObject").GetComponent<StoreGui>();
		nameString=name;
		notifyScript=gameObject.GetComponent<NotifyGUI>();
		platCamScript=Camera.main.GetComponent<PlatCam>();
		
		spinnerScript=spinner.GetComponent<DirkSpinner>(); 
		
		
		
		if(notifyScript==null){
			
			print(name+" doesnt have notifyGUI script attached.  allInteractions won't work");
		}
		else{
            // Joining the scene name and the character name gives characters that share a name in
            // different levels separate entries in givenItems.
            itemGiverName = Application.loadedLevelName + name;
			
            if (Singleton.givenItems.Contains(itemGiverName))
            {
               
                alreadyGivenItem=true;
            }
            
		}
		
        SetRandomStartDialogue();
        CombineDialogue(introDialogue);
        
	}
    /// <summary>
    /// Copies the intro lines and adds the price as the final page, so the choice box that
    /// AdvanceDialogue raises sits on that line; for example, two intro lines with price 10 give
    /// three pages, the last reading "For 10 Ink.". The parameter hides the field of the same name.
    /// </summary>
    void CombineDialogue(List<string> introDialogue)
    {
        int newListSize = introDialogue.Count + 1;
        wholeDialogue = new List<string>(newListSize);
        for (int i = 0; i < introDialogue.Count; i++)
        {
            wholeDialogue.Add(introDialogue[i]);
        }
        wholeDialogue.Add("For " + currentPrice + " Ink.");
        dialogue = wholeDialogue;
        print("combined dialogue");
    }
    void SetRandomStartDialogue()
    {
        // Random.Range with int arguments excludes the maximum, so this yields 1, 2 or 3, and
        // RoundToInt leaves it unchanged.
        int randomNumber = Mathf.RoundToInt(UnityEngine.Random.Range(1, 4));
        if (randomNumber == 1)
            introDialogue = baseDialogue1;
        if (randomNumber == 2)
            introDialogue = baseDialogue2;
        if (randomNumber == 3)
            introDialogue = baseDialogue3;
        // Covers a chosen base list that is null.
        if (introDialogue == null)
            introDialogue = baseDialogue1;
        
      
        
    }
    public void ForceInteract()
    {
        TalkToMe();
    }
	void OnEnable () {
		EasyButton.On_ButtonDown+= On_ButtonDown;
		
	}
	/// <summary>
	/// Touch button handler: with the dialogue already open it advances a page before TalkToMe
	/// runs.
	/// </summary>
	void On_ButtonDown( string buttonName){
        if (canTalk && buttonName == "button2")
        {
			if(dialogueBox){
				AdvanceDialogue();
			}
			
			TalkToMe();
           
            interactTimer = 10;
		}
	}
    public void OutOfStockTalk()
    {
        // The out-of-stock lines end without a yes/no choice because the choice box is skipped.
        skipChoiceBox = true;
        dialogue = outOfStockDialogue;
        alreadySpinning = false;
        TalkToMe();
    }
	
	public void TalkToMe(){
        
        // The dialogue opens only when the spinner's spinPhase is at least 2; otherwise the press stops the wheel.
        if (spinnerScript.spinPhase >= 2)
        {
            alreadySpinning = false;
            PauseMenuGui.needsPauseButtonTween=true;
            dialogueBox = true;
            // Marks the player as in a conversation; ResetQuests clears the mark when the dialogue
            // has faded out.
            characterMover=Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
            characterMover.quest=true;
        }
        else
        {
            spinnerScript.SpinTheWheel(1);
        }
	}
	
	void CheckInput(){
        // Talk input is read only while the player stands on the ground.
        if (Singleton.thePlayer != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>() != null && Singleton.thePlayer.GetComponent<CharacterMover_Physics>().grounded == true)
        {
            if (canTalk)
            {
                if (dialogueBox && Singleton.controls!="touch") {
                    if (Input.GetButtonDown("Interact") || Input.GetButtonDown("JoyYes"))
                    {
                        // While the choice box is shown, this press does not advance, so Yes or No
                        // must be picked.
                        if (choiceBox == false && interactTimer == 0)
                        {
                            AdvanceDialogue();
                        }

                    }
                }
                // A right click calls TalkToMe even when the dialogue is already open.
                if (Singleton.controls == "mouse" && Input.GetMouseButtonDown(1))
                {
                    TalkToMe();
                }


                if (Singleton.controls == "keyboard" && Input.GetButtonDown("Interact"))
                {
                    if (!dialogueBox)
                    {
                        TalkToMe();
                        interactTimer = 10;

                    }
                    
                }
                if (Singleton.controls == "gamepad")
                {
                    if (Input.GetButtonDown("JoyYes") && !dialogueBox && !PauseMenuGui.isPaused)
                    {
                        TalkToMe();
                        interactTimer = 10;
                    }
               

                    if (choiceBox == true && Singleton.controls == "gamepad")
                    {
                        if (Input.GetButtonDown("JoyNo"))
                        {
                            choiceFade = true;
                            print("selected no");

                        }
                        if (Input.GetButtonDown("JoyYes") && interactTimer == 0 && questing == false)
                        {
                            interactTimer = 10;
                            YesBtnActions();
                        }


                    }
                }

            }
        }
	}
	
	
	void OnGUI(){
        
        // With time scale at zero, nothing is drawn and neither timers nor fades advance.
        if (Time.timeScale > 0)
        {
			if(GUI.skin!=guiSkin){
				GUI.skin=guiSkin;
			}
		 
			if(interactTimer>0){
				interactTimer--;
			}
			
			
			// acting is set in Update from the renderer's visibility, so the boxes are drawn only
			// while the character is on screen.
			if(acting){
				if(dialogueBox){
					
					DialogueBox();
				}
				if(choiceBox){
					ChoiceBox();
				}
				
				
				
			}
			// Alpha falls 3 per second, so a full fade takes about a third of a second; at zero
			// the page, flags and intro all reset.
			if(dialogueFade){
				if(dialogueAlpha>0){
					dialogueAlpha-=Time.deltaTime*3;
				}
				else{
                    ResetQuests();
                    dontFadeYet = false;
                    dialoguePage = 0;
					dialogueBox=false;
					dialogueFade=false;
                    skipChoiceBox = false;
                    if (!haveAllWeapons)
                    {
                        SetRandomStartDialogue();
                        CombineDialogue(introDialogue);
                    }
					
				}
			// Returns the camera to the player on each pass while the dialogue fades.
			platCamScript.target=Singleton.thePlayer.transform;
			}
			
			if(choiceFade){
				if(choiceAlpha>0){
					choiceAlpha-=Time.deltaTime*3;
				}
				else{
					choiceFade=false;
					choiceBox=false;
                    // On the no-money path, dontFadeYet keeps the dialogue open so the
                    // noMoneyDialogue lines can be read.
                    if (!dontFadeYet)
                    {
                        dialogueFade = true;
                    }
                    if (!questing)
                    {
                        Singleton.canPause=true;
                    }
                    
					
				}
			}
            
		}
	}
	void DialogueBox(){
		
		// Sine at 5 rad/s (about 0.8 Hz) with an amplitude of 12 px.
		buttonOscilate=Mathf.Sin(Time.time*5)*12;
		
		
		platCamScript.target=camTarget;
		if( dialogueAlpha<1 && dialogueFade==false){
			dialogueAlpha+=Time.deltaTime*3;
				
		}
		
		
		
		GUI.color= new Color(1,1,1,dialogueAlpha);
		
		// On 1920x1080 the defaults give 216 px high and 1536 px wide, and windowCenter is 960 -
		// 768 = 192.
		dialogueHeightPX=dialogueHeight/100*Screen.height;
		dialogueWidthPX=dialogueWidth/100*Screen.width;
     
		float windowCenter=Screen.width/2-(dialogueWidthPX/2);
		
		dialogueWindow=new Rect(windowCenter,0,dialogueWidthPX, dialogueHeightPX);
		// With those numbers the button is 108 px square at x = 192 + 1536 - 54 = 1674, bobbing
		// around y = 108.
		nextButton=new Rect(windowCenter+dialogueWidthPX-dialogueHeightPX/4f,dialogueHeightPX/2+buttonOscilate,dialogueHeightPX/2f,dialogueHeightPX/2);
       
		// 20 px per character plus 50, so "Dirk" gives 130.
		int nameBoxLength=20*nameString.Length;
		nameBoxLength+=50;
        nameWindow = new Rect(windowCenter, dialogueHeightPX - 30, nameBoxLength, 80f);
      	GUI.Label (dialogueWindow, dialogue[dialoguePage],"dialogue");
      
		// Command lines act instead of being read; this one skips itself so that the checks below
		// see the next page.
		if (dialogue[dialoguePage] == "/callWanda")
        {
			
			if(wanda!=null){
				wanda.GetComponent<OnOffLerp>().ChangePosition(true);
				
				}
				else{
					print("did you forget to link wanda object bro?");
				}
			dialoguePage++;
		}
		
		if (dialogue[dialoguePage] == "/openShop")
        {
			dontFadeYet=false;
			// Steps back to the previous page while the dialogue fades; the store itself opens
			// only on iPhone or Android when not in beta.
			dialoguePage--;
            if (Singleton.beta == false)
            {
                if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android))
                {
                    if (mainStore != null)
                    {

                        mainStore.ActivateStore(false, false, true);
                        mainStoreIsActive = true;
                    }
                    else
                    {
                        print("main store was null...searching again");
                        mainStore = GameObject.Find("guiObject").GetComponent<StoreGui>();
                        mainStore.ActivateStore(false, false, true);
                        mainStoreIsActive = true;

                    }
                }
            }
            dialogueFade = true;

		}
		if (dialogue[dialoguePage] == "/spinWheel")
        {
			spinnerScript.SpinTheWheel(0);
			dialogueFade=true;
		}
        if (dialogue[dialoguePage] == "/switch")
        {
            // The ThrowSwitch component is destroyed after use, so on this object it fires only
            // once.
            if (gameObject.GetComponent<ThrowSwitch>() != null)
            {
                gameObject.GetComponent<ThrowSwitch>().TurnItOn();
                Destroy(GetComponent<ThrowSwitch>());
            }
            dialogueFade = true;
        }
		if(GUI.Button(nextButton,"","nextBtn")){
			AdvanceDialogue();
		}
        GUI.Label(nameWindow, nameString, "bold");
		GUI.color=new Color(1,1,1,1);
	}
	void ChoiceBox(){
        // Pausing is blocked while the choice is shown; OnGUI allows it again when the choice fade
        // ends, unless questing.
        Singleton.canPause = false;
		if( choiceAlpha<1 && choiceFade==false){
			choiceAlpha+=Time.deltaTime*3;
			
		}
		
		
		
		// On a 1080 px tall screen each button is 151.2 px, and the group starts at x = width /
		// 1.3, about 1477 on a 1920 px screen.
		float buttonsize=Screen.height*0.14f;
		
		Rect buttonGroup=new Rect(Screen.width/1.3f,dialogueHeightPX,buttonsize*2,buttonsize);
		
		GUI.BeginGroup(buttonGroup);
		
		
		choiceWindow=new Rect(0,0,buttonsize*2, buttonsize);
		yesRect=new Rect(0,0,buttonsize, buttonsize);
		noRect=new Rect(buttonsize+5,0,buttonsize, buttonsize);
       
      	

		
		GUI.color= new Color(1,1,1,choiceAlpha);
		GUI.Label(choiceWindow," ");
	
	if(GUI.Button(yesRect,"","yesBtn") && questing==false){
		YesBtnActions();
	}
	if(GUI.Button(noRect,"","noBtn")){
		NoBtnActions();
	}
    if (Singleton.controls == "keyboard")
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            NoBtnActions();
        }
        if (Input.GetButtonDown("Interact") && interactTimer == 0 && questing == false)
        {
            interactTimer = 10;
            YesBtnActions();
        }
    }
		
		GUI.color= new Color(1,1,1,1);
      
		GUI.EndGroup();
	}
    void NoBtnActions()
    {
        // On the last page AdvanceDialogue finds choiceBox still set and does nothing; the
        // dialogue closes once the choice fade finishes in OnGUI.
        choiceFade = true;
        AdvanceDialogue();
    }
    void YesBtnActions()
    {
        // With 7 sparks and a price of 10 the else branch runs; with 10 or more the wheel is paid
        // for, but only while the spinner is idle (spinPhase of at least 2).
        if (Singleton.sparks >= currentPrice)
        {
            choiceFade = true;
            if (!alreadySpinning && spinnerScript.spinPhase >= 2)
            {
                spinnerScript.SpinTheWheel(0);
                // deltaSparks receives the negative change, while sparks is lowered directly.
                Singleton.deltaSparks = -currentPrice;
                Singleton.sparks -= currentPrice;

            }
        }
        else
        {
            
            // Switches to the no-money lines from page 0 with no choice box, and the dialogue
            // stays open.
            dialogue = noMoneyDialogue;
            skipChoiceBox = true;
            dontFadeYet = true;
            choiceFade = true;
            dialoguePage = 0;

        }
    }
	void AdvanceDialogue(){
        interactTimer = 10;
		// With three pages, pressing on page 1 raises the choice box and moves to page 2, the
		// price line.
		if(dialoguePage==(dialogue.Count-2)&&!skipChoiceBox){
			choiceBox=true;		
		}
		if(dialoguePage<(dialogue.Count-1)){
			dialoguePage++;	
			
				
		}
		else{
			// On the last page with no choice pending, the dialogue fades and any store that was
			// opened is deactivated.
			if(!choiceBox){
               dialogueFade = true;
                if (mainStoreIsActive)
                {
                    mainStore.ActivateStore(false, false, false);
                }
			}
			
			}
		
	}
	void ResetQuests(){
        characterMover = Singleton.thePlayer.GetComponent<CharacterMover_Physics>();
        // The player's quest flag stays set while this character is questing.
        if (!questing) { characterMover.quest = false; }
        PauseMenuGui.needsPauseButtonTween = true;
       
			
	}
	
	void Update(){
		CheckInput();
		
		
		// Talking needs the notifier active, the player not near a bridge and no quest running.
		if(notifyScript != null && notifyScript.notify && !Singleton.nearBridge && !questing ){ 
			canTalk=true;
		}
		else{
			canTalk=false;
		}

		
		// Uses the first Renderer found on this object or its children.
		if(GetComponentInChildren<Renderer>().isVisible){
			acting=true;
		}
		else{
			acting=false;
		}

		
		
	}
	
}
