/*
 * Pooled collectible spark whose behaviour depends on the Singleton flight and customize flags.
 * Outside flight it steers toward a target found by name while speeding up to maxSpeed. In flight
 * it drifts left, or moves straight to the target when magnet is set, and despawns when its timer
 * runs out. Collecting it adds sparkValue times the ink multiplier to the spark totals.
 */
using UnityEngine;

public class Spark : MonoBehaviour
{
	public GameObject sparkSpritePrefab;
	
	public float initSpeed = 5f;
	public float increaseSpeed = 10f;
	public float rotSpeed;
	public float rotAdjust = 1f;
	public float increaseCurve = 1;

	public float maxSpeed;
	
	public float magnetSpeed;
	public bool magnet;
	private float destroyTimer = 3;

	public GameObject mySprite;
	public TweenScale myTween;

	public GameObject myParticleEffect;
	public ParticleSystem dooberParticle;
	private float particleTimer;
	private bool timingParticle = true;
	
	public GameObject gotoPos;
	Vector3 initScale;
	int frameCounter;
	public int sparkValue;
	
	RotateToAnyTarget rotateScript;
	float startSpeed;
	float startRotSpeed;
	
	/// <summary>
	/// Saves the inspector speeds so each spawn can restore them after Movement has ramped them up.
	/// </summary>
	void Awake ()
	{
		startSpeed = initSpeed;
		startRotSpeed = rotSpeed;
	}
	
	void Start ()
	{

	}
	
	void OnSpawned ()
	{
		// Creates the follower sprite only when none is attached yet; later spawns reuse it as a
		// child that follows this spark.
		if (mySprite == null || myTween == null)
        {
            mySprite = Instantiate(sparkSpritePrefab) as GameObject;
            mySprite.name = "SparkSprite";
            myTween = mySprite.GetComponent<TweenScale>();
            mySprite.gameObject.transform.parent = this.transform;
            mySprite.GetComponent<UIFollowTarget>().target = this.transform;
        }
		
		if (!Singleton.customize && !Singleton.flight)
		{
			gotoPos = GameObject.Find("sparkPos");
		}
		else
		{
			gotoPos = GameObject.Find("core_position");
		}
		
		rotateScript = GetComponent<RotateToAnyTarget>();
		
		if (rotateScript != null)
		{
			rotateScript.target = gotoPos;
			rotateScript.enabled = false;
		}

		if (!Singleton.customize && !Singleton.flight)
		{
			this.transform.Rotate(0,0, Random.Range(0, 90));
		}
		
		if(Singleton.flight)
		{
			magnet = false;
			// In flight the spark lives for 80% of the tween's duration; for example, a 1 s tween
			// gives 0.8 s.
			destroyTimer = myTween.duration * 0.8f;
			myTween.to = new Vector3(0.1f, 0.1f, 0.1f);
			maxSpeed = 3;
		}
		if(!Singleton.flight && !Singleton.customize)
		{
			mySprite.gameObject.GetComponent<TweenScale>().duration = 1.25f;
			myTween.to = new Vector3(10, 10, 10);
		}
		// Pooled objects keep field values, so the particle timer and the speeds restart on every
		// spawn.
		particleTimer = 0;
		frameCounter = 0;
		initSpeed = startSpeed;
		rotSpeed = startRotSpeed;
		timingParticle = true;
	}
	
	private void Update()
	{
		frameCounter++;
		Movement();
		destroyTimer -= Time.deltaTime;
		// Starts the particle once, after about half a second, and only in flight.
		if(timingParticle && Singleton.flight)
		{
			if(particleTimer > 0.5f)
			{
				dooberParticle.Play();
				
				timingParticle = false;
			}
			else
			particleTimer += Time.deltaTime;		
		}
	}
	
	void Movement()
	{
		if (!Singleton.flight)
		{
			rotateScript.enabled = true;
			if (mySprite != null)
			{
			
			rotSpeed += Time.deltaTime * rotAdjust;
			
			// Acceleration grows with the number of frames since spawn; for example, with
			// increaseCurve 1 at frame 100, speed rises by 10 + 100 per second before being
			// clamped to between 1 and maxSpeed.
			initSpeed += Time.deltaTime * (increaseSpeed + Mathf.Pow(frameCounter, increaseCurve));
			initSpeed = Mathf.Clamp(initSpeed, 1, maxSpeed);
			this.GetComponent<RotateToAnyTarget>().rotationSpeed = rotSpeed;
               transform.position += transform.TransformDirection(Vector3.up) * initSpeed * Time.deltaTime * 40;
				
			}
		}
		else
		{
			if(!magnet)
			transform.position += transform.TransformDirection(Vector3.left) * Time.deltaTime * 125;
			else
			{
				// With magnetSpeed 1, the spark moves 150 units per second toward the target.
				transform.position = Vector3.MoveTowards(transform.position, gotoPos.transform.position, magnetSpeed * Time.deltaTime * 150);
			}
			
		}
		
		if(Singleton.flight && destroyTimer < 0)
		{
			DespawnSpark();
		}
		
		if (gotoPos != null)
		{
			// Because && binds tighter than ||, an expired timer despawns the spark in any mode,
			// not only outside flight.
			if(this.transform.position.y <= gotoPos.transform.position.y &&
		this.transform.position.x <= gotoPos.transform.position.x && !Singleton.flight 
		|| destroyTimer < 0)
		{
			DespawnSpark();
			
		}
		}
		
		mySprite.transform.rotation = Quaternion.identity;	
	}
	
	void DespawnSpark()
	{
		// Restores the sprite's parent and tween and sets destroyTimer back to 3, so the pooled
		// spark is ready for its next spawn.
		mySprite.gameObject.transform.parent = this.transform;
		myTween.enabled = true;
		myTween.Reset();
		destroyTimer = 3;
		PoolManager.Pools["SinglePool"].Despawn(transform);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(Singleton.flight && other.tag == "InkCollector")
		{
			PoolManager.Pools["SinglePool"].Spawn(myParticleEffect.transform, base.gameObject.transform.position, Quaternion.identity);
			
			// For example, sparkValue 2 with a multiplier of 3 adds 6 to both deltaSparks and
			// sparks.
			int newSpark = sparkValue * Singleton.inkMultiplier;
			
			Singleton.deltaSparks += newSpark;
			Singleton.sparks += newSpark;
			if (Application.loadedLevelName == "infLevel")
			{
				Singleton.currentInfSparks += newSpark;
			}
			dooberParticle.Stop();
			dooberParticle.Clear();
			DespawnSpark();
		}
		else if(!Singleton.flight && !Singleton.customize)
		{
			int newSpark = sparkValue * Singleton.inkMultiplier;
			
			Singleton.deltaSparks += newSpark;
			Singleton.sparks += newSpark;
			DespawnSpark();
		}
	}
}
