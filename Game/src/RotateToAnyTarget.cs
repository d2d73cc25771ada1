using UnityEngine;

public class RotateToAnyTarget : MonoBehaviour{
	
	public float rotationSpeed; 
	Vector3 relativePos;
	Quaternion finalRot; 
	Quaternion finalRotLerp; 
	public GameObject target;
	
	
	private void Start(){
		// A zero speed would still turn by the 0.005 degree floor; this just keeps the setting
		// above zero.
		if (rotationSpeed==0){
			rotationSpeed=0.001f;
		}
	}
	
	private void Update () 
	{ 
		if (target != null){
			var relativePosition = target.transform.position - this.transform.position; 	//declare relative position between the target and the script owner
			// Forward stays on Z so the object spins in the screen plane with its up axis pointing
			// at the target.
			var finalRot = Quaternion.LookRotation(Vector3.forward,relativePosition); 	//declare the rotation I need to get in just the right direction
			// Step in degrees, e.g. speed 3 at 60 fps gives 3*0.0167*10+0.005 ≈ 0.505 degrees per
			// frame.
			var finalRotLerp = Quaternion.RotateTowards(this.transform.rotation, finalRot, rotationSpeed*Time.deltaTime*10+0.005f); 	//declare the point between my rotation and my finalRot that I went at
			this.transform.rotation = finalRotLerp;
		}
	}
}
