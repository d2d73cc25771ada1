/*
 * Runs the boss. Each frame it works out anger, advances the phase timer, eases its z rotation,
 * moves along an ellipse around its start point and runs the current phase's attack. A rest phase
 * comes between attacks, which cycle through rocket fist, armada cannon, log swarm and fist
 * barrage. Every hit makes the timer run faster. After eight hits the backface colliders switch
 * on, and once all of them are destroyed the boss destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LogicianLord : MonoBehaviour
{
	/// <summary>
	/// Time before the boss's colliders first switch on; they stay off from Start until it runs
	/// out.
	/// </summary>
	private float cooldown = 3;
	private bool collidersOn;
	private float attackSpeed = 1;
	/// <summary>
	/// Derived every frame as angerAnim * 2 + angerPhase, and read by LogLordChunk to lift its
	/// chunks.
	/// </summary>
	public float anger;
	private float angerPhase;
	public float angerAnim;
	
	public float pathSpeed = 100;
	private float angleSpeed = 150;
	
	public Transform[] moveSummons;
	private Vector3 spawnPoint = new Vector3(800, 0, 0);
	public Transform exitPos;
	
	private float counter;
	private float currentTime;
	
	private enum allPhases{rocketFist, rocketFistBarrage, armadaCannon, logSwarm, between};
	private allPhases currentPhase;
	/// <summary>
	/// Set by each spawn call so a phase spawns only once until SpawnTwice clears it again.
	/// </summary>
	private bool spawnOnce;
	/// <summary>
	/// Next attack to start after a rest, from 1 to 4 in cycle order.
	/// </summary>
	private int phaseNum = 1;
	
	private int timesHit;
	private bool backfaceActive;
	
	private Vector3 initPos;
	private float ellipseCounter;
	private Vector2 ellipse;
	private float angle;
	
	private float angleAnim;

	private bool flip;
	private AnimationControl animScript;
	
	public GameObject[] backFaceColliders;
	Collider[] allColliders;


	void Start ()
	{
		allColliders = GetComponentsInChildren<Collider>();
		foreach (Collider col in allColliders)
		{
			col.enabled = false;
		}
		
		animScript = GetComponent<AnimationControl>();
		
		BeginPhase(allPhases.between);
		
		initPos = transform.position;
		
		foreach (GameObject colGO in backFaceColliders)
		{
			colGO.collider.enabled = false;
		}
	}
	
	void Update ()
	{
		// Skips all boss logic while the time scale is 0.
		if(Time.timeScale > 0)
		{
			anger = angerAnim * 2 + angerPhase;
			
			cooldown -= Time.deltaTime;
			
			if(cooldown <= 0 && !collidersOn)
			
			{
				foreach (Collider col in allColliders)
				{
					col.enabled = true;
				}
				
				// Keeps the backface colliders off after the other colliders are enabled, until
				// the hit threshold is reached.
				foreach (GameObject colGO in backFaceColliders)
				{
					colGO.collider.enabled = false;
				}
				
				collidersOn = true;
			}
			
			CounterControl();
			RotateToAngle();
			EllipseMovement();
			
			// Eight hits switch the backface colliders on once, and RotateToAngle then holds the
			// target angle at 0.
			if(timesHit >= 8 && !backfaceActive)
			{
				backfaceActive = true;

				foreach (GameObject colGO in backFaceColliders)
				{
					colGO.collider.enabled = true;
				}
				
			}
			
			CheckBackface();
			
			switch (currentPhase)
			{
			
			case allPhases.rocketFist:
				RocketFist(false);
				break;
				
			case allPhases.rocketFistBarrage:
				RocketFist(true);
				break;
				
			case allPhases.armadaCannon:
				ArmadaCannon();
				break;
				
			case allPhases.logSwarm:
				// Once the backface is active, this phase skips LogSwarm, so it spawns nothing and
				// keeps the previous angle and movement.
				if(!backfaceActive)
				LogSwarm();
				break;
				
			case allPhases.between:
				Between();
				break;
				
			}
		}
	}
	
	void CheckBackface()
	{
		int goneObjects = 0;
		foreach (GameObject colGO in backFaceColliders)
		{
			if(colGO == null)
			{
				goneObjects++;
			}
		}
		
		// With an empty backFaceColliders array, this check passes on the first frame.
		if(goneObjects >= backFaceColliders.Length)
		{
			Destroy(gameObject);
		}
	}
	
	void EllipseMovement()
	{
		// Advances pathSpeed / 20 radians per second; for example, 20 gives 1 rad/s, about 6.3 s a
		// lap, and negative speeds run the ellipse backwards.
		ellipseCounter += Time.deltaTime * pathSpeed/20;
		float x = Mathf.Sin(ellipseCounter) * ellipse.x;
		float y = Mathf.Cos(ellipseCounter) * ellipse.y;
		
		transform.position = new Vector3(initPos.x + x, initPos.y + y, initPos.z);
	}


	void RotateToAngle()
	{		
		if (backfaceActive)
		{
			angle = 0;
		}
		
		// Moves angleAnim toward angle by angleSpeed degrees per second from either side.
		if (angleAnim < angle)
		{
			angleAnim += Time.deltaTime * angleSpeed;
		}
		
		if (angleAnim > angle)
		{
			angleAnim -= Time.deltaTime * angleSpeed;
		}
		
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, angleAnim);
	}
	
	void NewMovement(float ellipseX, float ellipseY, float newSpeed)
	{
		ellipse = new Vector2(ellipseX, ellipseY);
		pathSpeed = newSpeed;
	}
	
	void RocketFist(bool barrage)
	{
		if (!spawnOnce)
		{	
			if (barrage)
			{
				// Passes flip so that successive barrage fists alternate between upright and
				// mirrored.
				ChooseMove(1, flip);
			}
			else
			ChooseMove(0);
		}
		
		angerPhase = 8;
			
		angle = -30;
		NewMovement(90, 70, 70);
	}
	
	void ArmadaCannon()
	{
		if(!spawnOnce)
		{
			ChooseMove(2);
		}
		
		angerPhase = 6;
		
		angle = 20;
		NewMovement(20, 200, -50);
	}
	
	void LogSwarm()
	{
		if(!spawnOnce)
		{
			// attackSpeed starts at 1 and gains 0.3 per hit, so it picks summon 3 before any hit,
			// summon 4 from one hit on and summon 5 from five hits (2.5).
			if (attackSpeed < 1.2f)
			{
				SpawnFromMouth(3);
			}
			else if (attackSpeed >= 2.4)
			{
				SpawnFromMouth(5);
			}
			else
			{
				SpawnFromMouth(4);
			}
		}
		
		angerPhase = -5;
		
		angle = -90;
		NewMovement(0, 140, 30);
	}
	
	void Between()
	{
		angerPhase = 0;
		
		angle = 0;
		NewMovement(40, 40, 20);
	}
	
	void SpawnFromMouth(int theMove)
	{
		// Mouth spawns appear at exitPos, while ChooseMove spawns at the fixed spawnPoint.
		PoolManager.Pools["SinglePool"].Spawn(moveSummons[theMove], exitPos.position, moveSummons[theMove].rotation);
		spawnOnce = true;
	}
	
	void ChooseMove(int theMove)
	{
		PoolManager.Pools["SinglePool"].Spawn(moveSummons[theMove], spawnPoint, moveSummons[theMove].rotation);
		spawnOnce = true;
	}
	
	void ChooseMove(int theMove, bool flippit)
	{
		Transform spawnedFist = PoolManager.Pools["SinglePool"].Spawn(moveSummons[theMove], spawnPoint, moveSummons[theMove].rotation);
		if (flippit)
		{
			// Mirrors the fist on y and clears flip, so the next barrage fist spawns upright.
			spawnedFist.localScale = new Vector3(1,-1,1);
			flip = false;
		}
		else
		{
			spawnedFist.localScale = new Vector3(1,1,1);
			flip = true;
		}
		spawnOnce = true;
	}
	
	void ChooseNewPhase()
	{
		// A rest follows every attack; after a rest, phaseNum picks the next attack and then
		// advances, wrapping from 4 back to 1.
		if(currentPhase != allPhases.between)
		{
			BeginPhase(allPhases.between);
		}
		else
		{
			switch (phaseNum)
			{
				case 1:
					BeginPhase(allPhases.rocketFist);
					break;
				case 2:
					BeginPhase(allPhases.armadaCannon);
					break;
				case 3:
					BeginPhase(allPhases.logSwarm);
					break;
				case 4:
					BeginPhase(allPhases.rocketFistBarrage);
					break;
			}
			
			phaseNum++;
			if (phaseNum > 4)
			{
				phaseNum = 1;
			}
			if (phaseNum < 1)
			{
				phaseNum = 4;
			}
		}
	}
	
	IEnumerator SpawnTwice()
	{
		spawnOnce = false;
		
		// Half of an attack phase: the counter fills 15 units in 15 / attackSpeed seconds, so
		// attackSpeed 1 gives 7.5 s and 1.6 gives about 4.7 s.
		float spawnDelay = ((15/attackSpeed)/2);
		
		print(spawnDelay);
		yield return new WaitForSeconds(spawnDelay);
		print("Second Spawn!");
		spawnOnce = false;
	}
	
	void BeginPhase(allPhases newPhase)
	{
		if(newPhase == allPhases.between)
		{
			currentTime = 3;
		}
		else 
		{
			// Armada cannon spawns once per phase; other attacks spawn at the start and again
			// after spawnDelay.
			if(newPhase != allPhases.armadaCannon)
			{
				StartCoroutine(SpawnTwice());
			}
			else
			{
				spawnOnce = false;
			}

			currentTime = 15;
		}
		counter = 0;
		currentPhase = newPhase;
		print("log boss chose phase: " + currentPhase + " with currentTime: " + currentTime);
	}
	
	void CounterControl()
	{
		// Scaled by attackSpeed, so phases end sooner as the boss takes hits.
		counter += attackSpeed * Time.deltaTime;
		
		if (counter >= currentTime)
		{
			ChooseNewPhase();
		}
	}
	
	public void GotHit()
	{
		timesHit++;
		
		animScript.PlayAllClipsQueued();
		// Grows by 0.3 per hit only while attackSpeed is below 4.
		if(attackSpeed < 4)
		{
			attackSpeed += 0.3f;
		}
	}
}
