using UnityEngine;

/// <summary>
/// Follows a target, which defaults to the Singleton player, and eases toward an offset position
/// clamped to the min/max bounds and set distance back on z. On each unpaused frame it also eases
/// the yaw toward gotoYAngle when no Animation component is present. While a CamShake timer runs,
/// it adds random jitter. Tracking pauses while the player is dead.
/// </summary>
public class SpaceCamera : MonoBehaviour {
	
	public Transform target;
	public float camSpeed = 0.2f;
	private float gotoY;
	private float gotoX;
	public Vector2 offSet;
	public int minY = -10;
	public int maxY = 10;
	public int minX = -10;
	private float shakeIntensity = 8;
	public int maxX = 10;
	public float distance;
	Vector3 cameraPos;
	Vector3 movePos;
	bool shake;
	public float shakeAmt = 16;
	float shakeT;
	public float gotoYAngle;
	private float actualY;
	private BloomAndLensFlares balf;
	
	void Start(){
		if(Singleton.thePlayer)
		{
			target = Singleton.thePlayer.transform;
		}
		// Computed once, so later changes to distance do not rescale it: distance 50 and shakeAmt
		// 16 give ±0.8 units.
		shakeIntensity = (distance * shakeAmt)/1000;
		actualY = transform.eulerAngles.y;
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			balf = GetComponent<BloomAndLensFlares>();
			if(balf)
			{
				balf.enabled = false;
	        }
		}
	}
	
	public void CamShake(float shakeTime){
		shake = true;
		shakeT = shakeTime;
	}
	
	void Update () {
		if(Time.timeScale > 0)
		{
			if(!animation)
			{
				// At 60 fps the divisor is about 10.1, so roughly a tenth of the remaining angle
				// closes each frame; x and z rotation are forced to zero.
				actualY -= (actualY - gotoYAngle)/(Time.deltaTime * 600 + 0.1f);

				transform.eulerAngles = new Vector3(0, actualY, 0);
			}

	      	if(shake){
	      		// The frame that resets the timer still applies a shake, so shaking lasts one
	      		// frame past the timer.
	      		if(shakeT > 0){
	      			shakeT-=Time.deltaTime;
	      		}else{
	      			shakeT = 0;
	      			shake = false;
	      		}
	     		float shakeX = Random.Range(-shakeIntensity, shakeIntensity);
	     		// Uses the same value for x and y, so the camera jolts diagonally; the following
	     		// step pulls it back toward cameraPos.
	     		Vector3 moveShake  = new Vector3(shakeX, shakeX, 0);
	     		transform.position += moveShake;
	     	}

	     	if(!Singleton.playerDead){
		      	if(target == null){
		      		if(Singleton.thePlayer != null)
		      		{
		      			target = Singleton.thePlayer.transform;
		      		}
		      		// Skips tracking for this frame even when the target has just been found.
		      		return;
		      	}
		      	movePos = new Vector3(offSet.x, offSet.y, -distance); 
		        // With target x 25, offSet.x 0 and maxX 10, gotoX becomes 10.
		        gotoX = Mathf.Clamp(target.position.x + movePos.x, minX + movePos.x, maxX + movePos.x);
		        gotoY = Mathf.Clamp(target.position.y + movePos.y, minY + movePos.y, maxY + movePos.y);
		        
		        cameraPos = new Vector3(gotoX, gotoY, target.position.z + movePos.z);
		        
		        float remainingDistance = (transform.position - cameraPos).magnitude;
		        
		        
		        if(transform.position != cameraPos){
		            // The step is camSpeed times the gap, so each frame covers 20% of the
		            // remaining distance: 10 units away moves 2.
		            transform.position = Vector3.MoveTowards(transform.position, cameraPos, remainingDistance * camSpeed);
		        }
		    }
		}
	}
}
