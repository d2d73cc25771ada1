/*
 * Moves and fires one enemy ship each frame while time is not paused. Update measures the distance
 * to its target, checks visibility and screen position, and decides whether the ship is active. It
 * then applies bounds despawning and spin, and runs the movement chosen by movementType. Movement
 * methods call PrepAttack, which starts the Attack coroutine when the ship is on screen (or render
 * checks are off) and the other conditions hold. Inactive ships drift along their local up.
 * OnSpawned and OnDespawned reset per-spawn state so pooled instances start over.
 */
using UnityEngine;
using System.Collections;

public class enemyBehaviour : MonoBehaviour {

public enum moveEnum
{
	Kamikaze,
	Oscillate,
	Mount,
	Animated,
	Strafe,
	SineWave
};
	public moveEnum movementType;
	
	public GameObject[] weapons;
	
	public float maxBounds = 5000f;
	
	public bool ignoreBounds;
	
	public float spinSpeed;
	
	public float alternateSpin;
	
	public Vector2 strafeOffset;//offset from player
	
	public Vector2 strafeStartOffset;//offset from player
	private float strafeX;
	private float strafeY;
	
	public bool lockX;
	
	public bool lockY;
	
	public float strafeSmoothing = 50;
	
	public float movementSpeed = 10f;
	
	public float rotationSpeed = 10f;
	
	public float oscillateDist = 10f;
	
	public float reactionDistance = 10f;
	
	public float moveDistance = 500f;
	
	public float inactiveSpeed = 50f;
	
	public float cooldownBetweenWeapons = 1f;
	public float cooldownBetweenVolleys = 2f;
	public int attackTimes = 3;
	private bool ready = true;
	
	public float fireAnim = 1.5f;
	private bool animReady = true;
	
	public bool autoAnimate = true;
	
	private Vector3 initPos;
	
	public float offsetSpeed = 0f;
	public float offsetRotSpeed = 0f;
	
	public bool sword = false;
	
	private bool onScreen = false;
	
	private Plane[] planes;
	
	private Vector3 screenPos = new Vector3();
	
	public bool checkRenders = true;
	
	public float distance = 0f;
	private float screenDist = 0f;
	
	private string[] states;
	private float[] animTimes;
	
	private GameObject target;
	private bool playerTarget;
	private bool retreating;
	
	private Vector3 retreatTarget;
	
	private int currentAnim = 0;
	
	public bool active = false;
	
	private Quaternion startRot;
	
	private WeaponScript[] weapon;
	
	private Renderer renderObject;
	private System.Collections.Generic.List<Renderer> allChildren;
	
	void Start () {
		GetRenderComponent();
		initPos = transform.localPosition;
		startRot = transform.rotation;
		if(rotationSpeed == 0)
		{
			rotationSpeed = .001f;
		}
		// The strafe position starts at the current world position, so the first Strafe frame
		// eases from where the ship is rather than from the origin.
		strafeX = transform.position.x;
		strafeY = transform.position.y;
		PrepAnimations();
		target = Singleton.thePlayer;
		StartWeapons();
	}
	
	/// <summary>
	/// Runs on each pool spawn: the ship starts inactive again and re-reads its clips and weapons.
	/// </summary>
	private void OnSpawned()
	{
		active = false;
		strafeX = transform.position.x;
		strafeY = transform.position.y;
		PrepAnimations();
		StartWeapons();
	}
	
	private void StartWeapons()
	{
		weapon = new WeaponScript[weapons.Length];
		for(int i = 0; i < weapon.Length; i++)
		{
			weapon[i] = weapons[i].GetComponent<WeaponScript>();
		}
	}
	
	/// <summary>
	/// Mounts go back to their local seat on the parent. ready and animReady are reset because an
	/// Attack or ChangeClips coroutine cut short by the despawn would leave them false, and the ship
	/// would never fire or animate again.
	/// </summary>
	private void OnDespawned()
	{
		if(movementType == moveEnum.Mount)
		{
			transform.localPosition = initPos;
		}
		ready = true;
		animReady = true;
	}
	
	/// <summary>
	/// Fills states and animTimes with each clip's name and length, in the order the Animation
	/// enumerates them. ChangeClips steps through both arrays by the same index.
	/// </summary>
	private void PrepAnimations()
	{
		if(animation)
		{
			//find out how many clips we've got
			int clipCount = animation.GetClipCount();
			int counter = 0;
			
			states = new string[clipCount];
			animTimes = new float[clipCount];
			//add each of them to the array
			foreach(AnimationState state in animation)
			{
				states[counter] = state.name;
				animTimes[counter] = state.length;
				counter++;
			}
			
			//rewind it
			animation.Rewind();
		}
	}
	
	private void GetRenderComponent()
	{
		if(GetComponent<Renderer>() != null)
		{
			renderObject = GetComponent<Renderer>();
		}
		else
		{
			allChildren = new System.Collections.Generic.List<Renderer>(GetComponentsInChildren<Renderer>());
			
			if(allChildren.Count > 0)
			{
				if(allChildren[0] != null)
				{
					renderObject = allChildren[0];
				}
				else
				{
					print("no render objects found in "+gameObject.name);
				}
			}
		}
	}
	
	private IEnumerator Attack(){
		ready = false;
		// Difficulty adds volleys: attackTimes 3 at difficulty 2 gives 5. The clamp to 1..99 means
		// a negative sum still fires once.
		int totalAttackTimes = Mathf.Clamp(attackTimes+Singleton.difficulty, 1, 99);
		for(int j = 0; j < totalAttackTimes; j++)
		{
			for(int i = 0; i < weapon.Length; i++){
				if(fireAnim > 1f){
					weapon[i].Fire(true);
					yield return new WaitForSeconds(cooldownBetweenWeapons);
				}
			}
		}
		// ready stays false until every volley and the closing cooldown finish, so PrepAttack
		// cannot start a second Attack in the meantime.
		yield return new WaitForSeconds(cooldownBetweenVolleys);
		ready = true;
	}
	
	private void OnScreenCheck(){
		if(renderObject == null)
		{
			GetRenderComponent();
		}
		else if(renderObject.isVisible)
		{
			onScreen = true;
		}
		else
		{
			onScreen = false;
		}
		if(Camera.main != null){
			screenPos = Camera.mainCamera.WorldToScreenPoint(transform.position);
		}
		
		// Only ships near the gameplay plane (|z| under 50) get a real pixel offset from screen
		// centre. Background ships get 50000, so the screenDist test in Update never activates
		// them.
		if(Mathf.Abs(transform.position.z) < 50f)
		{
			screenDist = screenPos.x - Screen.width/2;
		}
		else
		{
			screenDist = 50000f;
		}
	}
	
	private void CheckBounds()
	{
		// Out of bounds near the plane, a non-mount ship is killed through its HealthScript if it
		// has one and despawned otherwise; mounts are left alone. Background ships are despawned
		// whatever their type.
		if(Mathf.Abs(transform.position.x) > maxBounds || Mathf.Abs(transform.position.y) > maxBounds)
		{
			if(Mathf.Abs(transform.position.z) < 40f)
			{
				if(movementType != moveEnum.Mount)
				{
					if(GetComponent<HealthScript>() != null)
					{
					print("destroying "+name+" with healthscript because it was out of bounds");
						GetComponent<HealthScript>().Kill(transform);
					}
					else
					{
					print("despawning "+name+" because it was out of bounds3");
					
						PoolManager.Pools["SinglePool"].Despawn(transform);
					}
				}
			}
			else
			{
				print(name+" is out of bounds and in background");
				PoolManager.Pools["SinglePool"].Despawn(transform);
			}
		}
	}
	
	private void Spin()
	{
		if(spinSpeed != 0f)
		{
			if(alternateSpin > 0f)
			{
				float calcSpeed = Mathf.Sin(Time.time*alternateSpin)*spinSpeed;
				transform.Rotate(Vector3.forward * calcSpeed * Time.deltaTime);
			}
			else
			{
				transform.Rotate(Vector3.forward * spinSpeed * Time.deltaTime);
			}
		}
	}
	
	private void SetWaypoint()
	{
		// A Kamikaze that leaves the screen past the left edge (screen x below -20) heads for the
		// wave object, or the player if there is none. Once it passes 90% of the viewport width,
		// it targets the player again.
		if(!onScreen && !retreating)
		{
			if(screenPos.x < -20f)
			{
				retreating = true;
				print(gameObject.name+" now retreating.");
			}
		}
		if(retreating)
		{
			if(Singleton.waves != null)
			{
				target = Singleton.waves;
			}
			else if(Singleton.thePlayer != null)
			{
				target = Singleton.thePlayer;
			}
			if(Camera.mainCamera.WorldToViewportPoint(transform.position).x > .9f)
			{
				target = Singleton.thePlayer;
				retreating = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale > 0f)
		{
			if(target == null)
			{
				target = Singleton.thePlayer;
				distance = 10000f;
			}
			else{
				distance = (transform.position-target.transform.position).magnitude;
			}
			OnScreenCheck();
			if(movementType != moveEnum.Mount)//if it isn't a mountable, activate with the conditions
			{
				// A ship activates when its pixel offset from screen centre is under moveDistance
				// (any position left of centre qualifies) or once it is left of 95% of the
				// viewport. Nothing here clears active again; only OnSpawned does.
				if(screenDist < moveDistance) //if it's close enough to the player...
				{
					active = true;
				}
				else if( Camera.mainCamera.WorldToViewportPoint(transform.position).x < .95f)
				{
					active = true;
				}
			}
			else
			{
				active = true;
			}
			if(movementType == moveEnum.Kamikaze)
			{
				SetWaypoint();
			}
			if(!ignoreBounds)
			{
				CheckBounds();
			}
			else
			{
				onScreen = true;
			}
			//all enemies spin, if we want them to
			Spin();
			if(active && !Singleton.playerDead)
			{
				//if this thing has an animation, treat it special
				if(movementType != moveEnum.Animated && autoAnimate)
				{
					if(animation)
						animation.Play();
				}
				switch (movementType)
				{
					case moveEnum.Kamikaze:
						followPlayer();
						break;
					case moveEnum.Oscillate:
						oscillate(movementSpeed);
						break;
					case moveEnum.Mount:
						Mount();
						break;
					case moveEnum.Animated:
						RunAnimCycle();
						break;
					case moveEnum.Strafe:
						Strafe();
						break;
				}
			}
			else
			{
				if(movementType != moveEnum.Mount)
				{
					if(Singleton.playerDead)
					{
						// After the player dies, inactive ships drift at 5 units per second
						// instead of inactiveSpeed.
						transform.Translate(Vector3.up * 5f * Time.deltaTime);
					}
					else
					{
						transform.Translate(Vector3.up * inactiveSpeed * Time.deltaTime);
					}
				}
			}
		}
	}
	
	private void oscillate(float speed){
		//calculate our oscillation
		float xDist = Mathf.Sin(Time.time*movementSpeed*3)*oscillateDist;
		//move in that direction
		transform.Translate(Vector3.right * xDist * Time.deltaTime);
		
		transform.Translate(Vector3.up * inactiveSpeed * Time.deltaTime);
		if(transform.rotation != startRot)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, startRot, rotationSpeed * Time.deltaTime*15f);
		}
		PrepAttack();
	}
	
	private void RunAnimCycle()
	{
		if(weapons.Length > 0)
		{
			PrepAttack();
		}
		// animReady keeps ChangeClips coroutines from stacking. It goes false right after one
		// starts, and only ChangeClips or OnDespawned sets it back.
		if(animReady)
		{
			StartCoroutine("ChangeClips");
		}
		animReady = false;
	}
	
	private IEnumerator ChangeClips()
	{
		print("playing anim for "+animation.clip.length);
		animation.PlayQueued(states[currentAnim], QueueMode.CompleteOthers);
		yield return new WaitForSeconds(animTimes[currentAnim]);
		currentAnim = (currentAnim+1);
		if(currentAnim >= states.Length)
		{
			currentAnim = 0;
		}
		animReady = true;
	}
	
	private void Mount(){
		PrepAttack();
	}
	public void SwapRotation()
	{
		// Flips between identity and a 180° turn about z; sword records whether the flipped
		// rotation is the current one.
		if(startRot == new Quaternion(0f, 0f, 0f, 1f))
		{
			startRot = new Quaternion(0f, 0f, 1f, 0f);
			sword = true;
		}
		else
		{
			startRot = new Quaternion(0f, 0f, 0f, 1f);
			sword = false;
		}
	}
	
	private void Strafe()
	{
		if(Singleton.thePlayer != null){
		// At smoothing 50, each frame closes deltaTime times the gap: about 1.7% at 60 fps. At 500
		// it closes a tenth of that.
		strafeSmoothing = Mathf.Clamp(strafeSmoothing, 50f, 500f);
		if(transform.rotation != startRot)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, startRot, rotationSpeed * Time.deltaTime*15f);
		}
		//if we want to match the player
		float followX = Singleton.thePlayer.transform.position.x + strafeOffset.x+strafeStartOffset.x;
		float followY = Singleton.thePlayer.transform.position.y + strafeOffset.y+strafeStartOffset.y;
		strafeX -= (strafeX-followX)/strafeSmoothing * Time.deltaTime * 50f;
		strafeY -= (strafeY-followY)/strafeSmoothing * Time.deltaTime * 50f;
		}
		transform.position = new Vector3(strafeX, strafeY, transform.position.z);
		// A lock overwrites that axis with the local coordinate from Start, so the ship only
		// tracks the player on the other axis.
		if(lockX)
		{
			transform.localPosition = new Vector3(initPos.x, transform.localPosition.y, transform.localPosition.z);
		}
		if(lockY)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, initPos.y, transform.localPosition.z);
		}
		PrepAttack();
	}
	
	private void PrepAttack()
	{
		if(onScreen){
			if(weapons.Length > 0)
			{
				if(ready)
				{
					if(movementType == moveEnum.Mount)
					{
						StartCoroutine("Attack");
					}
					else if(distance < reactionDistance)
					{
						StartCoroutine("Attack");
					}
				}
				else
				{
					foreach(WeaponScript weaponScript in weapon)
					{
						weaponScript.Fire(false);
					}
				}
			}
		}
		else if(!checkRenders)
		{
			if(distance < reactionDistance && ready)
			{
				StartCoroutine("Attack");
			}
			else
			{
				foreach(WeaponScript weaponScript in weapon)
				{
					weaponScript.Fire(false);
				}
			}
		}
	}
	
	void followPlayer(){
		PrepAttack();
		if(target != null){	
		Vector3 targetDir = (target.transform.position)-transform.position;
		Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, targetDir);
		// The turn rate is clamped to 0.03..1000 degrees per second, plus a fixed 0.005 degrees
		// per frame. So the ship keeps turning slightly toward the target while moving along its
		// local up.
		float calcSpeed = Mathf.Clamp(offsetRotSpeed+rotationSpeed, 0.03f, 1000f);
		Quaternion rotation = Quaternion.RotateTowards(transform.rotation, 
														targetRotation, calcSpeed*Time.deltaTime + .005f);
		
		transform.Translate(Vector3.up*(movementSpeed+offsetSpeed) * Time.deltaTime);
		transform.rotation = rotation;
		}
	}
}
