using UnityEngine;

public class MainMenu_touch : MonoBehaviour {
	public int currentState;
	/// <summary>
	/// Named values of currentState.
	/// </summary>
	public static class MenuState {
		public const int Front = 1;
	}
	public bool fadeOut;
	public bool atMain = true;
	/// <summary>
	/// currentState indexes this array, so 0 is the cover and 1 is the main menu.
	/// </summary>
	public string[] allStates = new string[]{"cover","mainMenu","newGame","loadGame","credits"};
	
	MainMenuGui theGUI;
	private float coverTimer = 6;
	private bool needsCoverFlip = true;
	
	// Use this for initialization
	void Start () {
		currentState = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The cover switches to the main menu once, after about 6 seconds. needsCoverFlip stops it
		// from forcing the state back later.
		if (coverTimer <= 0 && needsCoverFlip && currentState == 0){
			currentState = MenuState.Front;
			needsCoverFlip = false;
		}
		else if (coverTimer > 0){
			coverTimer -= Time.deltaTime;
		}
	}
}
