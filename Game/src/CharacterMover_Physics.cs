/*
 * Drives the player body, which persists across scene loads: input for the active
 * Singleton.controls scheme becomes speed, speed becomes capped horizontal force, and sprite
 * animations and sounds follow. Collision callbacks set grounded, falling, wall and inherited
 * platform velocity. Update decays grounding, returns a stuck or far-off player to
 * Singleton.doodleReturn and reads input, and FixedUpdate applies force and tilts the sprite. The
 * quest flag suspends input and drive, and DepthMove with the BridgeMove coroutine slides the body
 * along z while the bridge flag pins it.
 */
using UnityEngine;
using System.Collections;

public class CharacterMover_Physics : MonoBehaviour {
	
	public bool visible = true;
	
	
	public float moveForce = 3;
	private float screenPercent;
	private float difference;
	private float actualForce;
	public float maxSpeed = 15;
	public float suction = 0.5f;
	public float jumpSpeed = 10;
	public float speed;
	private float platformVelocityX;
	private float platformVelocityY;
	private bool wall;
	/// <summary>
	/// groundT drains by 20 per second while falling, so the default of 20 keeps grounded for about
	/// one second after leaving a surface.
	/// </summary>
	public float groundTimer = 20;
	private float groundT;
	private float downForceAmt;
	private float stuckTime = 1;
	private float stuckT;
	public EasyJoystick moveJoystick;
	public float groundedFrames = 10;
	private float jumpDelay;
	
	
	private bool jumping;
	private bool falling;
	public bool grounded;
	
	public int rollFrames = 10;
	private float rollT;
	
	public bool bridge;
	private Vector3 targetPosition;
	public float depth = 3.6f;
	private float targetDepth;
	
	public float rotateSmoothing;
	private Vector3 doodleRot;
	private float rotBuffer;
	
		
	private int gatewayTimer;
	
	public bool quest = true;
	
	public GameObject spriteObject;
	private tk2dAnimatedSprite animComponent;
	
	private bool firstGround;
	public bool interacting;
	
	private PlatCam platcam;
	
	private Touch[] touches = new Touch[10];
	
	public AudioClip footstepS;
	public AudioClip fallS;
	public AudioClip jumpS;
	private string runstyle = "none";
	public float footStepTime = 0.3f;
	private float footStepT;
	
	private Vector3 myCollisionNormal;
	
	private Singleton singScript;
	
	
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
		depth = transform.position.z;
	}

	void Start () {
		firstGround = false;
		groundT = groundTimer;
		ReloadCamera();
		singScript = GameObject.Find("Singleton").GetComponent<Singleton>();
		
		animComponent = spriteObject.GetComponent<tk2dAnimatedSprite>();
		grounded = false;
		bridge = false;
	}
	
	/// <summary>
	/// Leaving a non-setpiece collider sets falling, which starts the groundT countdown; a later
	/// non-wall contact in OnCollisionStay clears it.
	/// </summary>
	void OnCollisionExit(Collision collision){
		if(collision.gameObject.tag != "setpiece"){
			falling = true;
		}
    }
	
	void OnCollisionEnter(Collision collision){
		
		if(collision.gameObject.tag != "setpiece"){
			firstGround = true;
		}
		
		// A contact without a rigidbody zeroes the inherited platform velocity; OnCollisionStay
		// refreshes it while a moving rigidbody is touched.
		if(collision.rigidbody == null){
			platformVelocityX = 0;
			platformVelocityY = 0;
		}
	}
	
	void OnCollisionStay(Collision collision){
	    if (collision.rigidbody != null) {
			platformVelocityX = collision.rigidbody.velocity.x;
			platformVelocityY = collision.rigidbody.velocity.y;
		}
		
		if(collision.contacts.Length > 0){
	    	myCollisionNormal = collision.contacts[0].normal;	
	    }else{
	    	myCollisionNormal = Vector3.up;	
	    }
	    
        // A normal with an x part above 0.9 in size counts as a wall: the body is pushed along the
        // normal and upward, and the contact neither grounds it nor clears falling.
        if(Mathf.Abs(myCollisionNormal.x) > .9)
        {
            wall = true;
            rigidbody.AddForce(Vector3.right * myCollisionNormal.x * 1000);
			rigidbody.AddForce(Vector3.up * 3000);
        }
        else
        {
        	wall = false;
        }
        
        if(!wall){
        	falling = false;
			grounded = true;
			
			// Eases the tilt toward -60 times the normal's x by 1/rotateSmoothing per contact; a
			// normal x of 0.5 targets -30 degrees.
			rotBuffer -= (rotBuffer - (myCollisionNormal.x * -60)) / rotateSmoothing;
		}
    }
    
    void GetTouchInfo(){
    	int touchNum = 0;
    	foreach(Touch thisTouch in Input.touches){
			if(thisTouch.phase != TouchPhase.Ended && thisTouch.phase != TouchPhase.Canceled){
				touchNum++;
			}
			
			touches[touchNum] = thisTouch;
			
		}
    }
	
	void FixedUpdate () {
		
		
			
		
		if(Time.timeScale > 0){
			
			if(!wall && !bridge && !quest){
				if(speed > 0){
					// The force vanishes once the platform-relative velocity reaches the cap on
					// the side opposite speed's sign, so positive speed drives toward -x. Example:
					// moveForce 3, maxSpeed 15 and speed 100 at rest give a difference of 15 and a
					// force of -4500, which falls to zero at -15.
					difference = rigidbody.velocity.x + maxSpeed - platformVelocityX;
				}else{
					difference = rigidbody.velocity.x - maxSpeed - platformVelocityX;
				}
				actualForce = moveForce * difference * -Mathf.Abs(speed);
					
				
				if(grounded){
					rigidbody.AddRelativeForce(Vector3.right * actualForce * Time.deltaTime * 60);
				}else if(firstGround){
					rigidbody.AddRelativeForce(Vector3.right * Time.deltaTime * 100 * actualForce / 4);
				}
			}
		
			
			
			if(!grounded){
				// In the air the tilt decays toward zero by 1/(deltaTime*2000), clamped; a 0.02 s
				// step removes 2.5% of it.
				rotBuffer -= (rotBuffer / Mathf.Clamp((Time.deltaTime * 2000), 0.001f, 100));
			}
			doodleRot = new Vector3(0, 0, rotBuffer);
			
			if(!quest){
				spriteObject.transform.eulerAngles = doodleRot;
			}
			
		}
		
	}
	
	void ReloadCamera(){
		platcam = Camera.main.GetComponent<PlatCam>();
		print("Camera is  : " + platcam);
	}

	
	void GetInput(){
		
		if(Camera.main){
			if(Singleton.controls == "mouse"){
				Vector2 screenPos = Input.mousePosition;
				Vector2 playerPos = Camera.main.WorldToScreenPoint(transform.position);
				Vector2 distance = playerPos - screenPos;
				// Speed comes from the player's horizontal screen offset from the pointer as a
				// fraction of half the screen width, with a 15% dead zone; an offset of 0.5 gives
				// 55, clamped to ±100.
				screenPercent = (distance.x/(Screen.width/2));
				if(Mathf.Abs(screenPercent) > .15f){ 
					speed = Mathf.Clamp(screenPercent * 110, -100, 100);
				}else{
					speed = 0;
				}
				
				if(Input.GetMouseButtonDown(0)){JumpOnce();}
					
					
				
				
			}
			
			
			
			if(Singleton.controls == "touch"){
				
		
				if(Input.touchCount > 0){
					Vector2 screenPos = new Vector2 (Input.touches[0].position.x,Input.touches[0].position.y);
					Vector2 playerPos = Camera.main.WorldToScreenPoint(transform.position);
					Vector2 distance =  playerPos - screenPos;
					screenPercent = (distance.x/(Screen.width/2));
				}
				
				if(Mathf.Abs(screenPercent) > .1f && Input.touchCount > 0){ 
					speed = Mathf.Clamp(screenPercent * 100, -100, 100); 
				}else{
					speed = 0;
				}
				
				if(Input.touchCount > 1 ){
					
					if(Input.touches[1].phase == TouchPhase.Began){
						
						JumpOnce();
					}
				}
					
					
			}
		}
	
		
		if(Singleton.controls == "gamepad"){
			speed = -Input.GetAxis("HorizontalJoy") * 100;
			if(Input.GetButtonDown("JoyNo")){JumpOnce();}
			
		}
		
		
		if(Singleton.controls == "keyboard"){
			
			speed = -Input.GetAxis("Horizontal") * 100;
			if(Input.GetButtonDown("Jump")){JumpOnce();}
			
		}
		
		if(Singleton.controls == "joystick"){
			speed = moveJoystick.JoystickValue.x;
		}
		
		
	}
	
	public void ControlScheme(){
		print("Joystick is " + moveJoystick.JoystickValue);
		print("Controls are " + Singleton.controls);
	}
	
	/// <summary>
	/// A jump needs grounded and groundT above 1. It replaces vertical velocity with jumpSpeed plus
	/// the platform's vertical velocity, zeroes z velocity and rotation, and seeds jumpDelay so
	/// Update keeps grounded false for a short time.
	/// </summary>
	public void JumpOnce(){
		if(!quest && !bridge)
	    {
			if(grounded && groundT > 1)
	        {
	            rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpSpeed + platformVelocityY, 0);
				jumpDelay = groundedFrames;
				grounded = false;
				AudioManager.Play(jumpS, transform.position);
				rigidbody.transform.eulerAngles = new Vector3(0, 0, 0);
				
			}
			
			
		}
	}
	
	/// <summary>
	/// Walking advances the timer at a third of the run rate: with footStepTime 0.3, steps sound
	/// every 0.3 s running and every 0.9 s walking, and the timer holds while idle.
	/// </summary>
	void FootstepSounds(){
		if(runstyle == "run"){
			footStepT += Time.deltaTime;
		}else if(runstyle == "walk"){
			footStepT += Time.deltaTime / 3;
		}
		
		if(footStepT >= footStepTime){
			AudioManager.PlayRndPitch(footstepS, transform.position, 0.7f, 0.6f, 1.0f);
			footStepT = 0;
		}
		
	}
	
	/// <summary>
	/// After one second airborne outside a quest with both velocity components under 2, the player
	/// returns to Singleton.doodleReturn with velocity and depth reset; fast horizontal motion or
	/// grounding resets the timer, while fast vertical motion only pauses it.
	/// </summary>
	void CheckIfStuck(){
		if(!grounded && !quest){
			if(Mathf.Abs(rigidbody.velocity.x) < 2){
				if(Mathf.Abs(rigidbody.velocity.y) < 2){
					stuckT += Time.deltaTime;
					
					if(stuckT >= stuckTime){
						Singleton.thePlayer.rigidbody.velocity = Vector3.zero;
						this.transform.position = new Vector3(Singleton.doodleReturn.x, Singleton.doodleReturn.y, Singleton.doodleReturn.z);
						depth = Singleton.doodleReturn.z;
						stuckT = 0;
					}
					
				}
			}else{
				stuckT = 0;
			}
		}else{
			stuckT = 0;
		}
	}
	
	/// <summary>
	/// Only while the sprite is off-screen, a y beyond ±1500 or an x beyond ±3000 moves the player
	/// to the return point, leaving velocity and depth as they are.
	/// </summary>
	void Checkbounds(){
		if(!spriteObject.renderer.isVisible){
			
			float boundVal = 1500f;
			
			if(this.transform.position.y > boundVal || this.transform.position.y < -boundVal
			|| this.transform.position.x > boundVal*2 || this.transform.position.x < -boundVal*2){
				this.transform.position = Singleton.doodleReturn;
			}
		}
	}
	
	void Update () {
		if(camera && singScript == null){
			singScript = GameObject.Find("Singleton").GetComponent<Singleton>(); 
		}
		
		
		if(Time.timeScale > 0){
			Checkbounds();
			
			CheckIfStuck();
			
			if(Singleton.returningFromMission){
				if(transform.position.y < Singleton.doodleReturn.y + 5){
					this.collider.isTrigger = false;
				}
			}
			
			if(platcam == null && Camera.main != null){
				platcam = Camera.main.GetComponent<PlatCam>();
			}
			
			
			if(Singleton.gateway){gatewayTimer = 2;}
		
			if(gatewayTimer > 0){
				gatewayTimer--;
			    depth = transform.position.z;
			}
			
			
			// jumpDelay counts up at 100 per second; JumpOnce sets it to groundedFrames, so for
			// the next 10 units (0.1 s) grounded is forced false even while OnCollisionStay sets
			// it.
			if(jumpDelay < groundedFrames + 10){
				jumpDelay += Time.deltaTime * 100;
				if(jumpDelay > groundedFrames){
					grounded = false;
				}
			}
			
			
			
			if(falling && !bridge){
				if(grounded){
					groundT -= Time.deltaTime * 20;
					
					if(groundT <= 0){
						grounded = false;
					}
				}
				
				
			}else{
				groundT = groundTimer;
			}
			
			
			
			
			if(grounded){
				Singleton.returningFromMission = false;
				
				FootstepSounds();
				if(!bridge){
					// rollT equals rollFrames only on the first grounded frame after being
					// airborne, so the landing sound plays once; the land clip then holds until
					// rollT drains, 0.1 s for a value of 10.
					if(rollT == rollFrames){
					
						AudioManager.PlayRndPitch(fallS, transform.position, 0.8f, 0.7f, 1.0f);
					
					}
					
					if(rollT > 0){
						rollT -= Time.deltaTime * 100;
						
						PlayAnimation("land");
					}else{
						AnimateRun();
					}
				}else{
					AnimateBridge();
				}	
			}else{
				AnimateJump();
				rollT = rollFrames;
			}
			
		

			if(!quest){
				GetInput();
				if(bridge){
					
					
					targetPosition = new Vector3(transform.position.x, transform.localPosition.y, depth);
					transform.position = targetPosition;
					
					
				}else{
					ScaleLeftRight();
				}
			}else{
				
				PlayAnimation("idle");
				runstyle = "none";
			}
			
			
		}
	}
	
	/// <summary>
	/// A speed size below 15 idles, 15 to 40 walks, and anything higher runs; exactly 15 lands in
	/// the run branch.
	/// </summary>
	void AnimateRun(){
		if(Mathf.Abs(speed) < 15){
			PlayAnimation("idle");
			runstyle = "none";
		}else if(Mathf.Abs(speed) > 15 && Mathf.Abs(speed) < 40){
			runstyle = "walk";
			PlayAnimation("runSlow");
		}else{
			runstyle = "run";
			PlayAnimation("run");
		}
	}
	
	void AnimateJump(){
		if(rigidbody.velocity.y > 0){
			PlayAnimation("jump");
			downForceAmt = 0;
		}else if(rigidbody.velocity.y + platformVelocityY < -2){
			PlayAnimation("fall");
		}
	}
	
	void AnimateBridge(){
		if(depth < targetDepth){
			PlayAnimation("runBack");
		}else{
			PlayAnimation("runForward");
		}
			
	}
	
	void ScaleLeftRight(){
		if(speed < 0){
			animComponent.scale = new Vector3(1, 1, 1);
			
		}else if(speed > 0.1){
			animComponent.scale = new Vector3(-1, 1, 1);
		}
		
		
	}
	
	
	/// <summary>
	/// Stops the body and snaps x to the bridge's x at the current depth before BridgeMove starts
	/// toward exitDepth.
	/// </summary>
	public void DepthMove(float exitDepth, float bridgeX){
		rigidbody.velocity = new Vector3(0,0,0);
		transform.position = new Vector3(bridgeX, transform.position.y, depth);
		targetDepth = exitDepth;
		StartCoroutine("BridgeMove");
		runstyle = "run";
	}
	
	public void PlayAnimation(string clipName)
   	{
      if( !animComponent.IsPlaying(clipName) )
      {
         animComponent.Play(clipName);
      }
   	}
	
	/// <summary>
	/// Lerps depth to targetDepth over about one second of frame time, keeping bridge true so
	/// Update pins z and pauses drive and jumps; when i reaches 1 it snaps to the target and clears
	/// bridge. If depth already equals the target, the loop never runs.
	/// </summary>
	IEnumerator BridgeMove(){
		float i = 0;
		float startDepth = depth;
		while(depth != targetDepth){
			i += Time.deltaTime;
			bridge = true;
			
			depth = Mathf.Lerp(startDepth, targetDepth, i);
			if(Mathf.FloorToInt(i) == 1){
				bridge = false;
				depth = targetDepth;
				bridge = false;
				
				
				transform.position = new Vector3(transform.position.x, transform.position.y, depth);
				
				
				yield break;
			}
			yield return null;
		}
		StopCoroutine("BridgeMove");
	}
}
