/*
 * Drives the main menu from a gamepad. Each frame it reads the confirm and back buttons and both
 * stick axes, moves a wrapping vertical and horizontal cursor, and shows that cursor as hover
 * states on the matching buttons. Which buttons it uses depends on the MainMenu state string
 * ("mainMenu", "menuNewGame" or "continue") and on whether the MainMenuGui confirm popup is up.
 * Confirm and back go to MainMenuGui to load, start or cancel. The component disables itself
 * unless the shared control mode is "gamepad", and falls back to mouse when no joystick is
 * connected.
 */
using UnityEngine;

public class GamepadMenu : MonoBehaviour {

	int currentSelection = 0;
	int currentSelectionX = 0;
	private string selectionString = string.Empty;
	bool canSelect = true;
	bool canSelectX = true;
	menuCam camScript;
	public float selectNum = .15f;
	public GameObject[] menuItems;
	private MainMenuItem[] menuItemScripts;
	
	public GameObject[] loadGameBtns;
	private UIButton[] loadBtnScripts;
	
	public GameObject[] newGameBtns;
	private UIButton[] newBtnScripts;
	
	public GameObject guiObject;
	private MainMenuGui guiScript;
	
	public GameObject cancelBtn;
	public GameObject acceptBtn;
	private UIButton cancelBtnScript;
	private UIButton acceptBtnScript;
	
	private float joyY;
	private float joyX;
	
	private MainMenu menuScript;
	
	public bpuGUI buttonTarget;
	public string buttonMessage;
	
	
	// Use this for initialization
	void Start () {
		// Disabling stops Update, but the rest of Start still runs, so the cached scripts exist if
		// the component is enabled later.
		if(Singleton.controls != "gamepad")
		{
		this.enabled = false;
		}
		else
		{
		Screen.showCursor = false;
		}
		menuScript = GetComponent<MainMenu>();
		guiScript = guiObject.GetComponent<MainMenuGui>();
		camScript = Camera.main.GetComponent<menuCam>();
		menuItemScripts = new MainMenuItem[menuItems.Length];
		int count = 0;
		foreach(GameObject obj in menuItems)
		{
			menuItemScripts[count] = obj.GetComponent<MainMenuItem>();
			count++;
		}
		
		// Both button arrays are fixed at 3 to match the three slots SelectFile walks. More than
		// three buttons assigned in the inspector would overflow them.
		loadBtnScripts = new UIButton[3];
		count = 0;
		foreach(GameObject obj in loadGameBtns)
		{
			loadBtnScripts[count] = obj.GetComponent<UIButton>();
			count++;
		}
		
		newBtnScripts = new UIButton[3];
		count = 0;
		foreach(GameObject obj in newGameBtns)
		{
			newBtnScripts[count] = obj.GetComponent<UIButton>();
			count++;
		}
		
		cancelBtnScript = cancelBtn.GetComponent<UIButton>();
		acceptBtnScript = acceptBtn.GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {
		// With no joystick attached, control switches to mouse and the cursor is shown again.
		if(Singleton.controls== "gamepad" && Input.GetJoystickNames().Length == 0)
		{
			Singleton.controls = "mouse";
			Screen.showCursor = true;
		}
		if(Singleton.gamestick)
		{
			if(Input.GetButtonDown("Fire2GS"))
			{			
				BackButtonActions();		
			}
			if(Input.GetButtonDown("Fire1GS"))
			{			
				GoButtonActions();			
			}
		}
		else
		{
			if(Input.GetButtonDown("JoyNo"))
			{			
				BackButtonActions();		
			}
			if(Input.GetButtonDown("JoyYes"))
			{			
				GoButtonActions();			
			}
		}
		joyY = Input.GetAxis("VerticalJoy");
		// The stick must return near centre (under 0.1) before the next step, so one push moves
		// the cursor once instead of every frame.
		if(Mathf.Abs(joyY) < .1f)
		{
			canSelect = true;
		}
		joyX = Input.GetAxis("HorizontalJoy");
		if(Mathf.Abs(joyX) < .1f)
		{
			canSelectX = true;
		}
		if(canSelect)
		{
			if(joyY > selectNum)
			{
				// Pushing up moves toward index 0. The vertical range is 0 to 2.
				MoveCursor(-1, 2, "y");
			}
			if(joyY < -selectNum)
			{
				MoveCursor(1, 2, "y");
			}
		}
		if(canSelectX)
		{
			if(joyX > selectNum)
			{
				MoveCursor(-1, 1, "x");
			}
			if(joyX < -selectNum)
			{
				MoveCursor(1, 1, "x");
			}
		}
		ApplySelection();
	}
	
	public void ResetSelection()
	{
		currentSelection = 0;
	}
	
	private void BackButtonActions()
	{		
		if(guiScript.confirmUp)
		{		
			guiScript.ActivateConfirmPopup(false);
			currentSelectionX = 0;
		}
		else
		{
			guiScript.BackButtonActions();
			menuScript.currentState = "mainMenu";
			currentSelection = 0;
			currentSelectionX = 0;
		}
	}
	
	private void GoButtonActions()
	{
		if(guiScript.confirmUp)
		{
			// In the popup, horizontal index 1 is the accept button and 0 is cancel, matching the
			// hover logic in ApplySelection.
			if(currentSelectionX == 1)
			{
				guiScript.NewGameConfirm();
			}
			else
			{
				guiScript.ActivateConfirmPopup(false);
			}		
		}
		else
		{	
			if(menuScript.currentState == "continue")
			{
				guiScript.LoadGame(currentSelection, false);
			}		
			if(menuScript.currentState == "menuNewGame")
			{		
				guiScript.NewGame(currentSelection);			
			}
		}
	}
	
	private void ApplySelection()
	{
	if(menuScript.currentState == "mainMenu")
		{	
			selectionString = menuItemScripts[currentSelection].whichButton;
			camScript.currentSelected = selectionString;
		}
		if(menuScript.currentState == "menuNewGame" && !guiScript.confirmUp)
		{		
			SelectFile(newBtnScripts);
		}
		if(menuScript.currentState == "continue")
		{
			SelectFile(loadBtnScripts);
		}		
		if(guiScript.confirmUp)
		{			
			if(currentSelectionX == 0)
			{
				cancelBtnScript.OnHover(true);
				acceptBtnScript.OnHover(false);
			}
			if(currentSelectionX == 1)
			{
				cancelBtnScript.OnHover(false);
				acceptBtnScript.OnHover(true);
			}
		}
	}
	
	private void SelectFile(UIButton[] whichList)
	{
		for(int i = 0; i< 3; i++)
		{
			if(i == currentSelection)
			{
				whichList[i].OnHover(true);
			}
			else
			{
				whichList[i].OnHover(false);
			}
		}
	}
	
	/// <summary>
	/// Wraps rather than clamps: with max 2, stepping back from 0 gives 2, and stepping forward
	/// from 2 gives 0. Each move also locks its axis until the stick re-centres.
	/// </summary>
	private void MoveCursor(int direction, int max, string axis)
	{
		if(axis == "x")
		{
			currentSelectionX += direction;
			canSelectX = false;
			if(currentSelectionX < 0)
			{
				currentSelectionX = max;
			}
			if(currentSelectionX > max)
			{
				currentSelectionX = 0;
			}
		}
		if(axis == "y")
		{
			currentSelection += direction;
			canSelect = false;
			if(currentSelection < 0)
			{
				currentSelection = max;			
			}
			if(currentSelection > max)
			{			
				currentSelection = 0;
			}
		}
	}
	
	public void SendMessage() {
	if(buttonTarget != null)
	{
		buttonTarget.UIMessage(gameObject, buttonMessage);
	}
	else
	{
		print(name+" has no target for its button presses! This is a problem!");
	}
}
}
