using UnityEngine;
using PreviousEnums;

public class ShipControls : MonoBehaviour {
	
	private Vector3 shipPosition; //Vector that holds all the inputs for ship movement
	public float shipSpeed = .3f; //declares the speed of the ship and can be changed by the user through the inspector
	private Vector3 viewPos;	//Our initial 'stopping' point for the ship
	private Vector3 clampedShipPosition;	//Our second and final 'stopping' point for the ship. Point in space that the ship will not go past
	float keyboardMultiplier = 0.7f;//declares the multiplier to adjust the sensitivity of the keyboard
	float actualSpeed_x;
	ParticleEmitter partSys;
	float freq;
	public float wingRotSpeed=1f;
	Transform wingsControl;
	
	Vector2 screenSizes;
	Vector2 screenRatios;
	
	Vector2 localDeltaTouch;
	Vector2 lastTouch;
	
	float totalWidth = 100;
    float totalHeight = 100;
	
	
	void Start (){
		screenSizes = new Vector2(Screen.width, Screen.height);
		screenRatios = new Vector2(1, 1);
		localDeltaTouch = new Vector2(0, 0);
		lastTouch = new Vector2(0, 0);
		
		if(GetComponent<ParticleEmitter>()!=null)
		{
			partSys=GetComponent<ParticleEmitter>();
		}
		
		wingsControl=GameObject.Find("wings").transform;
		// Initial nudge of one unit right and up.
		transform.Translate(1,1,0);
		
	}
	
	
	void Update (){
		if (wingsControl == null)
		{
			wingsControl=GameObject.Find("wings").transform;
		}
		
		if(partSys!=null)
		{
			ControlParticles();
		}
		if(Time.timeScale>0 && Camera.main!=null)
		{
			ShipActions();
		}
		
   }
   void ControlParticles()
   {
   		
   		// Thrust particles grow denser when moving right, thinner when moving left, with a dead
   		// zone of 0.1.
   		if (actualSpeed_x>.1f)
		{
			freq=60;
			partSys.worldVelocity=new Vector3(-1000,0,0);
			partSys.angularVelocity=1000;
			partSys.minSize=6;
			partSys.maxSize=8;

		}
		else if(actualSpeed_x<-.1f)
		{
			freq=10;
			partSys.worldVelocity=new Vector3(-500,0,0);
			partSys.angularVelocity=300;
			partSys.minSize=4;
			partSys.maxSize=5;
		}
		else
		{
			freq=20;
			partSys.worldVelocity=new Vector3(-500,0,0);
			partSys.angularVelocity=300;
			partSys.minSize=4;
			partSys.maxSize=5;
		}
		
		// Emission ranges from half to full frequency, e.g. 30 to 60 when moving right.
		partSys.minEmission=freq/2;
		partSys.maxEmission=freq;
   }
	void ShipActions()
	{
	
		//WING ROTATION
		if( wingsControl!=null)
		{
			// Wings tilt from the target Y position computed last frame, since shipPosition is
			// rebuilt below.
			Quaternion wingsRot=Quaternion.Euler(shipPosition.y*wingRotSpeed,0,0);
			wingsControl.rotation=wingsRot;
		}	
		
		//CONTROLLING THE MOVEMENT SCHEMES OF THE PLAYER
		
		if( Singleton.controls=="mouse")
		{
			Vector3 shipScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			float xControl=shipScreenPos.x-Input.mousePosition.x;
			float yControl=shipScreenPos.y-Input.mousePosition.y;
			
			float clamper=shipSpeed;
			// Mouse offset is in pixels but clamped to shipSpeed, so the ship steps at most
			// shipSpeed world units per axis per frame toward the cursor.
			xControl=-Mathf.Clamp(xControl,-clamper,clamper);
			yControl=-Mathf.Clamp(yControl,-clamper,clamper);
			actualSpeed_x=xControl;
			shipPosition=new Vector3((xControl + transform.position.x), (yControl + transform.position.y), 0f);
		}
		
		if(Singleton.controls=="keyboard") //Consistent rate of change
		{
			float xControl=Input.GetAxis("Horizontal")*shipSpeed*keyboardMultiplier;
			float yControl=Input.GetAxis("Vertical")*shipSpeed*keyboardMultiplier;
			shipPosition=transform.position+new Vector3(xControl,yControl,0f);
			actualSpeed_x=xControl;
		}
		
		// With no touches the previous shipPosition is reused, so the ship keeps easing to its
		// last target.
		if(Singleton.controls=="touch" && Input.touchCount>0)
		{
			// Resetting on Began stops the jump from the previous finger position counting as
			// movement.
			if (Input.touches[0].phase == TouchPhase.Began)
            {
                lastTouch = Input.touches[0].position;
            }
			
			localDeltaTouch = Input.touches[0].position - lastTouch;
            lastTouch = Input.touches[0].position;
			
			float xControl=0;
			float yControl=0;
			
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // screenRatios converts pixels to world units; the sign is flipped so the ship
                // moves opposite to the drag.
                xControl = (Input.touches[0].deltaPosition.x * screenRatios.x) * (-1);
                yControl = (Input.touches[0].deltaPosition.y * screenRatios.y) * (-1);
            }
            
			if (Application.platform == RuntimePlatform.Android)
            {
				// Only deltas below 40 pixels count, so a large jump between frames is ignored on
				// that axis; negative deltas always pass.
				int limiter=40;
			    if (localDeltaTouch.x < limiter)
                    xControl = (localDeltaTouch.x * screenRatios.x) * (-1);
                if (localDeltaTouch.y < limiter)
					yControl = (localDeltaTouch.y * screenRatios.y) * (-1);
			}
			actualSpeed_x=xControl;
            shipPosition = new Vector3(xControl + transform.position.x, yControl + transform.position.y, 0);
		}
		
		if(Singleton.controls=="gamepad")
		{
			float xControl=0f;
			float yControl=0f;
			// Sensitivity scales linearly, e.g. sensitivity 5 gives 0.06*5+0.15 = 0.45 times
			// shipSpeed.
			xControl = Input.GetAxis("HorizontalJoy") * shipSpeed*(.06f*Singleton.sensitivity+.15f);
			yControl = Input.GetAxis("VerticalJoy") * shipSpeed*(.06f*Singleton.sensitivity+.15f);
			
			shipPosition=transform.position+new Vector3(xControl,yControl,0f);
			actualSpeed_x=xControl;
		}
		if(Singleton.controls=="joystick")
		{
			// Target stays at the current position, so this scheme adds no movement here.
			shipPosition = transform.position;
		}
		
		
		//MAKES SURE THE SHIP STAYS ON THE SCREEN
		
		//Converting mouse position from world to viewport. This is our initial stopping point for the ship movement
		viewPos = Camera.main.WorldToViewportPoint(shipPosition); 
		viewPos.x = Mathf.Clamp01(viewPos.x); 	//Will stop initially if the ship approached 1 or 0
		viewPos.y = Mathf.Clamp01(viewPos.y);	//Y-axis also has a stop for 1 or 0
		
		//Our second stopping point. We put in an initial stop as well as our second stop to 'guarantee' it won't back up
		//This allowed us to evaluate to see if the ship had canceled out our first stop (There was a minute difference in position between 
		//the ship and our initial stopping point. If they were different, we wouldn't move ahead. So we added a second.
		
		clampedShipPosition = Camera.main.ViewportToWorldPoint(viewPos); //Now the second stop has become the coordinates in space that we converted from Viewport Coordinates
		// A factor of 50*deltaTime is about 0.83 at 60 fps and reaches 1 below 50 fps, so the ship
		// nearly snaps to the clamped target.
		transform.position = Vector3.Lerp (transform.position, clampedShipPosition, Time.deltaTime*50);	//Lerping forward, the new position
		transform.position = new Vector3(transform.position.x,transform.position.y,0); 	//Z-position = 0
		
		
		// Ratios are refreshed after moving, so touch input uses the previous frame's screen size.
		GetTouchCoordRatios();
	}
	
	void GetTouchCoordRatios() //For phone control
    {
        screenSizes = new Vector2(Screen.width, Screen.height);
        float objectz = Camera.main.transform.position.z;    
        Vector3 botLeftCorner = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, objectz)); 
        Vector3 topRightCorner = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, objectz));
        totalWidth = topRightCorner.x - botLeftCorner.x;
        totalHeight = topRightCorner.y - botLeftCorner.y;
        // World units per pixel, e.g. a 200-unit wide view on 1000 pixels gives 0.2.
        screenRatios = new Vector2(totalWidth / screenSizes.x, totalHeight / screenSizes.y);
    }
}
