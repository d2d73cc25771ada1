/*
 * Lets the player, while inside this trigger, press an interact input to move along z toward
 * whichever of two set depths lies farther from their current depth. Entering picks that exit
 * depth, keeps the player's mover and sets Singleton.nearBridge; leaving clears all three.
 * InitiateBridge hands the move to the mover's DepthMove and disarms itself until the player
 * enters again.
 */
using UnityEngine;

public class Bridges : MonoBehaviour {
	
	private float exitDepth;
	public float closeDepth = 2.3f;
	public float farDepth = 20f;
	public bool canMove;
	private CharacterMover_Physics charMove;
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "Player"){
			SetBridgeStats(other);
		}
	}
	
	public void SetBridgeStats(Collider other){
		Singleton.nearBridge = true;
		canMove = true;
		charMove = other.gameObject.GetComponent<CharacterMover_Physics>();
			
		float farDistance = Mathf.Abs(charMove.depth - farDepth);
		float closeDistance = Mathf.Abs(charMove.depth - closeDepth);
		
		// Example: at depth 3.6 the far distance is 16.4 and the close one 1.3, so the exit is 20;
		// at depth 19 it becomes 2.3.
		if(farDistance > closeDistance){
			exitDepth = farDepth;
		}else{
			exitDepth = closeDepth;
		}
		

		
	}
	
	void OnTriggerExit(Collider other){
		if(other.transform.tag == "Player"){
			charMove = null;
			canMove = false;
			Singleton.nearBridge = false;
		}
	}
	
	public void InitiateBridge(){
		print(charMove);
		if(charMove.grounded && canMove){
			charMove.DepthMove(exitDepth, transform.position.x);
			canMove = false;
		}
	}
	
	void Update () {
		if(canMove){
			if(Input.GetButtonDown("Interact") && Singleton.controls == "keyboard"){
				InitiateBridge();
			}
			if(Input.GetButtonDown("JoyYes") && Singleton.controls == "gamepad"){
				InitiateBridge();
			}
			if(Input.GetMouseButtonDown(1) && Singleton.controls == "mouse"){
				InitiateBridge();
			}
			
		}
	}
	
	
	private void OnEnable() {
      	EasyButton.On_ButtonDown += On_ButtonDown;
    }
    
	private void OnDisable() {
      	EasyButton.On_ButtonDown -= On_ButtonDown;
    }
    
    void On_ButtonDown(string buttonName)
   	{
    	if(charMove != null){
    		if(buttonName == "button2"){InitiateBridge();}
    	}
    }
	
}
