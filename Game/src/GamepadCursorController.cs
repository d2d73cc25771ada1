using UnityEngine;

//This script helps control input for the little red cursor you see when going through the shop or the pause screen in Slipstreamer!
public class GamepadCursorController : MonoBehaviour {

	public UISprite cursorSprite;
	public Transform raycastLocation;

	private UIButton theButton;
	private UIButton oldButton;
	private float oldTime;
	private float inputHor;
	private float inputVert;

	// Use this for initialization
	void Start () {
		oldTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		if(Singleton.controls == "gamepad")
		{
			// Hides the OS cursor whenever gamepad controls are selected.
			if(Screen.showCursor)
			{
				Screen.showCursor = false;
				print ("Turning off cursor");
			}
			//Revert to mouse and turn on cursor after unplugging gamepad
			if(Input.GetJoystickNames().Length == 0 && !PauseMenuGui.isPaused)
			{
				Singleton.controls = "mouse";
				Screen.showCursor = true;
				print("Turning on cursor");
			}
		}else{
			if(!Screen.showCursor)
			{
				Screen.showCursor = true;
				print("Turning on cursor");
			}
		}

		//Only do stuff if the pause menu or store are open, otherwise turn off cursor
		if((PauseMenuGui.isPaused || StoreGui.storeOpen || Singleton.customize) && Singleton.controls == "gamepad")
		{
			if(!cursorSprite.enabled)
			{
				cursorSprite.enabled = true;
			}
			GamepadInput();
		}else{
			if(cursorSprite.enabled)
			{
				cursorSprite.enabled = false;
			}
		}

		// Stored every frame, even when no input is read, so the next movement uses only one frame
		// of elapsed time.
		oldTime = Time.realtimeSinceStartup;
	}

	//Just working out cursor movement and menu item highlighting/clicking here.
	void GamepadInput()
	{
		inputHor = 0f;
		inputVert = 0f;
		
		Vector3 newPos = UICamera.currentCamera.WorldToScreenPoint(cursorSprite.transform.position);
		
		// Real time is used so the cursor still moves while the game is paused with timeScale
		// zero; speed is 250 plus 155 per sensitivity unit per second.
		inputHor = Input.GetAxis("HorizontalJoy") * (Time.realtimeSinceStartup - oldTime) * (155f * Singleton.sensitivity + 250f);
		inputVert = Input.GetAxis("VerticalJoy") * (Time.realtimeSinceStartup - oldTime) * (155f * Singleton.sensitivity + 250f);
	
		newPos = new Vector3(newPos.x + inputHor, newPos.y + inputVert, newPos.z);
		
		//Clamp to the screen to prevent weird off screen errors!
		Vector3 newPosClamp = new Vector3( Mathf.Clamp(newPos.x, 0f, Screen.width), Mathf.Clamp(newPos.y, 0f, Screen.height), newPos.z);
		Vector3 newWorldPos = UICamera.currentCamera.ScreenToWorldPoint(newPosClamp);
		
		cursorSprite.transform.position = newWorldPos;
		
		RaycastHit hit;
		// Casts forward from the cursor's raycast point to find the menu item under it.
		if(Physics.Raycast(raycastLocation.position, Vector3.forward, out hit))
		{
			if(oldButton != null)
			{
				oldButton.OnHover(false);
			}
			if(theButton != null)
			{
				// A miss leaves oldButton unchanged, so the hover it clears next time may be an
				// older button.
				oldButton = theButton;
			}
			theButton = hit.collider.GetComponent<UIButton>();
			if(theButton != null)
			{
				theButton.OnHover(true);
			}
		}
		else{
			if(theButton != null)
			{
				theButton.OnHover(false);
				theButton = null;
			}
		}
		
		Debug.DrawRay(raycastLocation.position, Vector3.forward, Color.red);
		
		if(Input.GetButtonUp("Fire1Joy"))
		{
			if(theButton != null)
			{
				theButton.SendMessage();
				print ("Pressing: " + theButton.name);
			}else{
				if(hit.collider != null)
				{
					//For selecting different slots on the paint bar
					UISlider theSlider = hit.collider.GetComponent<UISlider>();
					if(theSlider != null)
					{
						// A fake touch at the cursor position lets the slider jump to that spot as
						// if clicked.
						UICamera.currentTouch = new UICamera.MouseOrTouch();
						UICamera.currentTouch.pos = UICamera.mainCamera.WorldToScreenPoint(cursorSprite.transform.position);
						theSlider.UpdateDrag();
						print ("Pressing: " + theSlider.name);
					}
				}
			}
		}
	}
}
