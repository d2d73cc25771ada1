using UnityEngine;

public class RotateToTarget : MonoBehaviour{
	
	public float rotationSpeed; 
	Vector3 relativePos;
	Quaternion finalRot; 
	Quaternion finalRotLerp; 
	GameObject target;
	
	
	private void Start(){
		if (rotationSpeed==0){
			rotationSpeed=0.001f;
		}
		// The player may not exist yet, so Update retries until it does.
		target=Singleton.thePlayer;
	}
	
	private void Update () 
	{
		
		if( Time.timeScale>0){
			if (target == null){
				target=Singleton.thePlayer;
			}
			if (target != null){
				var relativePosition = target.transform.position - this.transform.position; 	//declare relative position between the target and the script owner
				// Uses Z as forward and aims the local up axis at the player, turning only in the
				// screen plane.
				var finalRot = Quaternion.LookRotation(Vector3.forward,relativePosition); 	//declare the rotation I need to get in just the right direction
				 
				// The 0.005 floor keeps the turn moving even with a tiny speed; e.g. 0.001 at 60
				// fps is about 0.0052 degrees a frame.
				var finalRotLerp = Quaternion.RotateTowards(this.transform.rotation, finalRot, rotationSpeed*Time.deltaTime*10+0.005f); 	//declare the point between my rotation and my finalRot that I went at
				this.transform.rotation = finalRotLerp;
			}
		}
	}
}
