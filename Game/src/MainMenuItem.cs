/*
 * Drives one 3D main-menu button. Each frame it compares whichButton with menuCam.currentSelected
 * on the main camera to highlight itself, and raises itself above its starting height while
 * selected. A mouse click, or the fire button in gamepad mode, runs ButtonAction. ButtonAction
 * records the choice in the parent MainMenu's state and starts fades or the credits animation.
 * Selection and highlighting are skipped while Time.timeScale is 0.
 */
using UnityEngine;

public class MainMenuItem : MonoBehaviour {
	public Color inactive;
	public string whichButton;
	public bool amSelected;
	private MainMenu mainMenu;
	private GamepadMenu gamepadScript;
	private float initY;
	private float lifter = 2;

	// Use this for initialization
	void Start () {
		mainMenu = transform.parent.GetComponent<MainMenu>();
		gamepadScript = transform.parent.GetComponent<GamepadMenu>();
		renderer.material.color = inactive;
		initY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeScale > 0){//super pause
			// Height is only set once the parent animation has stopped, so the button is not moved
			// while the parent animates.
			if (!transform.parent.animation.isPlaying){
				if (amSelected){
					transform.position = new Vector3(transform.position.x,initY+lifter,transform.position.z);
				}
				else{
					transform.position = new Vector3(transform.position.x,initY,transform.position.z);
				}
			}
			
			if (whichButton == Camera.main.GetComponent<menuCam>().currentSelected){
				AmSelected(true);
			}
			else{
				AmSelected(false);
			}
		}
		
		if (Singleton.controls == "gamepad" && amSelected){
			if (Singleton.gamestick){
				if (Input.GetButtonDown("Fire1GS")){
					ButtonAction();
				}
			}
			else{
				if (Input.GetButtonDown("Fire1Joy")){
					ButtonAction();
				}
			}
		}
	}
	
	void OnMouseEnter(){
		if (Time.timeScale > 0 && Singleton.controls != "gamepad"){
			Camera.main.GetComponent<menuCam>().currentSelected = whichButton;
			AmSelected(true);
		}
	}
	
	void OnMouseDown(){
		if (Time.timeScale > 0 && Singleton.controls != "gamepad"){
			// A pressed button lifts 3 units above initY instead of 2; OnMouseUp restores 2.
			lifter = 3;
			ButtonAction();
		}
	}
	
	void OnMouseUp(){
		if (Time.timeScale > 0){
			lifter = 2;
		}
	}
	
	void OnMouseExit (){
		if (Singleton.controls != "gamepad"){
			AmSelected(false);
		}
	}
	
	public void AmSelected (bool selected){
		amSelected = selected;
		
		if (selected){
			// The highlight waits until the parent animation has stopped and the menu is in its
			// "mainMenu" state. Deselecting always restores the inactive colour.
			if (!transform.parent.animation.isPlaying && mainMenu.currentState == "mainMenu"){
				renderer.material.color = Color.white;
			}
		}
		else{
			renderer.material.color = inactive;
		}
	}
	
	public void ButtonAction(){
		GetComponent<UIButton>().SendMessage();
		if (Time.timeScale > 0){
			gamepadScript.ResetSelection();
			mainMenu.currentState = whichButton;
			mainMenu.atMain = false;
			if (whichButton == "menuNewGame"){
				mainMenu.fadeOut = true;
			}
			
			if (whichButton == "continue"){
				mainMenu.fadeOut = true;
			}
			
			if (whichButton == "menuCredits"){
				transform.parent.animation.Play(whichButton);
				// Credits: plays the parent animation named after the button, places the scroller
				// at its start point and sets it moving along z.
				mainMenu.creditsScroller.transform.position = new Vector3(13.0f, 4.0f, -150.0f);//move the scroller up
				mainMenu.creditsScroller.GetComponent<CreditScroller>().moveSpeed = new Vector3(0.0f, 0.0f, 1.0f);
			}
		}
	}
}
