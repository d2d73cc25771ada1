/*
 * Holds the menu state string and flags that MainMenuItem buttons write. While unpaused, Space or
 * Return jumps the intro animation forward to skipTo.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public Vector2 continueRectSize;
	public string currentState = "mainMenu";
	public GameObject creditsScroller;
	public bool fadeOut;
	public bool atMain = true;
	public float skipTo = 5.5f;
	
	void  Start (){
		currentState = "mainMenu";
	}
	
	void  StartTheGame (){
		Singleton.flight = false;
		currentState = "menuNewGame";
	}

	void Update(){
		if (Time.timeScale > 0){
			if (animation["introMenu"].time < skipTo){
				if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)){
					animation["introMenu"].time = skipTo;
				}
			}
		}
	}
}
