/*
 * Follows the player from a side-on view. On each unpaused frame it smooths toward the target's x
 * and y, clamps the height, sits distance units back along z, yaws slightly against fast player
 * movement, and sets fog distances from the camera distance. The player comes from Singleton and
 * is fetched again if lost. StartAnimation and EndAnimation hand the camera to an animation by
 * clearing target and setting the mover's quest flag, then restore tracking and mark the intro as
 * played.
 */
using UnityEngine;

public class PlatCam : MonoBehaviour {
	
	public Transform target;
	
	float softness = 2;
	public GameObject player;

	public int minY = -10;	
	public int maxY = 10;
	public int minX = -10;
	private float softX, softY;
	Vector2 runOffset;
	public Vector2 offSet;
	private float softOffsetX;
	
	public int maxX = 10;
	float maxRot = 5;
	public float distance;
	float playerSpeed;
	float softDist;
	float softRot;
	float rotSpeed = 12;
	Vector3 cameraPos;
	Vector3 movePos;
	public bool animating = true;
	CharacterMover_Physics charMover;
	BloomAndLensFlares balf;
	SunShafts ss;
	float defaultFogEnd;
	float touchOffset;
	
	void Start(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ss = GetComponent<SunShafts>();
			balf = GetComponent<BloomAndLensFlares>();
			if(balf)
			{
				balf.enabled = false;
	        }
	        if(ss)
	        {
	        	ss.enabled = false;
	        }
		}
		defaultFogEnd = RenderSettings.fogEndDistance;

		player = Singleton.thePlayer;

		charMover = player.GetComponent<CharacterMover_Physics>();
		target = player.transform;
		// Disabling the Animation component keeps the intro from playing again.
		if(Singleton.introPlayed)
		{
			GetComponent<Animation>().enabled = false;
		}
		if(target != null)
		{
			// Seeds the smoothed position from the camera itself, so smoothing does not start from
			// zero.
			softX = transform.position.x;
	        softY = transform.position.y;
		}

		if(Singleton.controls == "touch")
		{
			// With touch controls, the view is framed 2 units lower through movePos.y.
			touchOffset = -2f;
		}
	}
	
	public void SetTarget(Transform whichTarget)
	{
		target = whichTarget;
	}

	void StartAnimation()
	{
		charMover.quest = true;
	    target = null;
	}

	void EndAnimation()
	{
		// Reseeds smoothing from wherever the animation left the camera, so following resumes
		// without a jump.
		softX = transform.position.x;
        softY = transform.position.y;
        softDist = distance;
		print("set target to "+player);

		target = player.transform;
		charMover.quest = false;
		Singleton.canSaveNow = true;
		Singleton.introPlayed = true;
	}

	void Update () {
		// A paused game (timeScale 0) freezes the camera.
		if(Time.timeScale > 0)
		{
			if(player == null)
			{
				if(Singleton.thePlayer == null)
				{
					target = null;
				}else{
					player = Singleton.thePlayer;
					charMover = player.GetComponent<CharacterMover_Physics>();
					target = player.transform;
				}
			}

			// Eases at 30 units per second; going from 0 to a distance of 30 takes about one
			// second.
			softDist = Mathf.MoveTowards(softDist, distance, Time.deltaTime * 30);
			RenderSettings.fogStartDistance = softDist;

			if(target != null)
		    {
		    	movePos = new Vector3(offSet.x, offSet.y + touchOffset, -softDist); 

		    	// Dead zone: speeds strictly between -15 and 15 count as standing still, so slow
		    	// movement does not tilt the view.
		    	if(charMover.speed > -15 && charMover.speed < 15)
		    	{
		    		playerSpeed = 0f;
		    	}else{
		    		playerSpeed = charMover.speed;
		    	}

		        softOffsetX = Mathf.MoveTowards(softOffsetX, -playerSpeed/15, rotSpeed * Time.deltaTime);

		        // Speed 30 gives a target yaw of -0.6 degrees, reached at 12 degrees per second;
		        // the ±5 clamp only matters for speeds beyond 250.
		        softRot = Mathf.MoveTowards(softRot, -playerSpeed/50, rotSpeed * Time.deltaTime);
		        softRot = Mathf.Clamp(softRot, -maxRot, maxRot);
		        transform.eulerAngles = new Vector3(transform.eulerAngles.x, softRot, transform.eulerAngles.z);
		        if(distance > 100)
		        {
		        	RenderSettings.fogEndDistance = distance + 150;
		        }else{
		        	RenderSettings.fogEndDistance = defaultFogEnd;
		        }

		        // Closes half the remaining gap each frame (softness 2), not each second: from 0
		        // toward 10 it goes to 5, then 7.5.
		        softX -= (softX - target.position.x)/softness;
		        softY -= (softY - target.position.y)/softness;
		        
				float gotoX = softX + movePos.x;
				// With minY -10, maxY 10 and movePos.y 3, gotoY stays between -7 and 13; x is not
				// clamped here.
				float gotoY = Mathf.Clamp(softY + movePos.y, minY + movePos.y, maxY + movePos.y);
				

		        cameraPos = new Vector3(gotoX, gotoY, target.position.z + movePos.z);
		        transform.position = cameraPos;
		    }
		    
		}
	}
}
