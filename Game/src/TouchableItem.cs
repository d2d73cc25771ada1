using UnityEngine;

/// <summary>
/// Reads touch 0 only while beingTouched is set, so that flag must be raised elsewhere before any
/// drag is processed.
/// </summary>
public class TouchableItem : MonoBehaviour {
	//Inspector
	public bool		canTouchAnywhere;		//Can I touch me anywhere (or only on the body object)
	public float	scale = 1.0f;			//Scales how far I have to pull to rotate between 0 and 1
	public bool		beingTouched;			//Am I being touched?
	public bool		active = false;			//Am I active?
	public float	rotationSpeed = 100.0f;
	public bool		touchRotate;			//Can I rotate?
	public bool		touchTranslate;			//Can I Translate?
	public bool		useTouchX;				//Am I useing Touch x?
	public bool		useTouchY;				//Am I useing Touch y?
	public	float	activeRotation;			//Rotation between min and max where active state starts
	public	Vector3	rotateAxes;
	public	Vector3 positionAxes; 
	public	Vector3	maxRotation;
	public	Vector3	minRotation;

	//Private
	//Rotate
	float		currentRotation;			//Local rotation for current position
	private	Vector3	initPosition;			//Initial Position
	Vector3		initRotation;				//Object's initial rotation
	public bool isOn;						//Am I on?

	//Click & Drag Stuff
	float			touchDelta;
	Vector3			offset; 					// delta distance from what was clicked to middle of objeect
	bool			setStartClickStuff = false;
	Vector2			startMousePos;

	//Use this for initialization
	void Start () {
		// Forces the first touched frame to record the start position and reset accumulated
		// movement.
		setStartClickStuff = true;

		//Setup initial rotation
		if (touchRotate)
		{ currentRotation = transform.eulerAngles.z; }
		else
		{ currentRotation = transform.position.z; }
	}

	//Rotate Functions
	public void RotateToMin() {
		if (transform.eulerAngles != minRotation) {
			transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, minRotation, rotationSpeed * Time.deltaTime);
		}
	}
	
	public void RotateToMax() {
		if (transform.eulerAngles != maxRotation) {
			transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, maxRotation, rotationSpeed * Time.deltaTime);
		}
	}

	private void ActivationPoint(bool active)
	{
		gameObject.GetComponent<DragMenuItem>().Activate(active);
	}

	// Update is called once per frame
	void Update () {
		if (beingTouched)
		   { //TOUCH IS TRUE

			if (setStartClickStuff == true) {
				touchDelta = 0;
				// GetTouch(0) requires at least one active touch; this frame assumes a finger is
				// down whenever beingTouched is true.
				startMousePos = Input.GetTouch(0).position;
				print("startedMousedown" + startMousePos);
				setStartClickStuff = false;
			}
							
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{//Drag is true
				if (useTouchX)
				{touchDelta = Input.GetTouch(0).deltaPosition.x;}
				if (useTouchY)
				{touchDelta = Input.GetTouch(0).deltaPosition.y;}

				// Each moved frame adds its own delta, so a drag of 2, 3 and 4 pixels at scale 1
				// moves currentRotation by 2, 3 and 4.
				currentRotation += (touchDelta * scale);
				// Only the z components of the limits bound the value, both for rotation and for
				// translation along z.
				currentRotation = Mathf.Clamp(currentRotation, minRotation.z, maxRotation.z); //Seting the value of current rotation inside the constraints
				print("CurrentRotation: " + currentRotation);
				
				//Turn of Gravity on touch
				if (gameObject.rigidbody != null)
				{ rigidbody.useGravity = false; }

				if(touchTranslate){
					// Start and target are the same point, so the result is simply z set to
					// currentRotation.
					this.transform.localPosition = Vector3.MoveTowards(new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, currentRotation), 
					                                                   new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, currentRotation),
					                                                   	rotationSpeed);
				//Rotate
				}
				if (touchRotate) {
					transform.eulerAngles = new Vector3(0, 0, currentRotation);
					// eulerAngles.z is reported in 0 to 360, so a negative currentRotation
					// compares as its wrapped value.
					if (transform.eulerAngles.z > activeRotation) {
						isOn = true;
					} else {
						isOn = false;
					}
				}
			} //END TOUCH IS MOVING


			//Touch stops
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				if (touchRotate) {
				    // Release decides as the drag does, by the angle the drag left: DragMenuItem resets
				    // isOn every frame, so the drag's own isOn does not last until here.
				    isOn = transform.eulerAngles.z > activeRotation;
					ActivationPoint(isOn); //send signals to object
				} else {
				
				}
				beingTouched = false;
				setStartClickStuff = true;
			}

			
		} else { 			
	    //TOUCH IS FALSE
			if (touchRotate) {
				if (isOn) {
					RotateToMax();
				} else {
					RotateToMin();
				}
			    // Keeps the drag origin in step with the eased angle so the next drag starts from
			    // where the item now rests.
			    currentRotation = transform.eulerAngles.z;           
			} else {
			}
			touchDelta = 0;
		}
	}
	
}
