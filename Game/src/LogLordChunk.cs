/*
 * Raises this chunk by an offset that grows with the lord's anger and with the chunk's horizontal
 * distance from the centre, stepping toward it at a fixed rate each frame. It also ties a child
 * platform's oscillation speed to the lord's path speed. Once the child health component is gone,
 * it reports a single hit to the lord.
 */
using UnityEngine;

public class LogLordChunk : MonoBehaviour
{
	private float localAnger;
	private float distFromCenter;
	private float softY;
	
	private float multiplier = 0.2f;
	private float speed = 200f;
	
	private Vector3 initLocalPos;
	
	public GameObject logLord;
	private LogicianLord logLordScript;

	private bool calledBoss;
	
	HealthScript childHealth;
	OscillatePlatform childOsc;

	void Start ()
	{
		initLocalPos = transform.localPosition;
		
		if(GetComponentInChildren<HealthScript>())
		{
			childHealth = GetComponentInChildren<HealthScript>();
		}
		
		if(GetComponentInChildren<OscillatePlatform>())
		{
			childOsc = GetComponentInChildren<OscillatePlatform>();
		}
		
		if (logLord)
		{
			logLordScript = logLord.GetComponent<LogicianLord>();
		}
		else
		{
			print("link the log lord object to " + gameObject.name);
		}
		
		// For example, x = -50 gives a distance of 50, so an anger of 4 targets 4 * 50 * 0.2 = 40
		// units up.
		distFromCenter = Mathf.Abs(transform.localPosition.x);
	}
	
	void Update ()
	{	
		localAnger = logLordScript.anger * distFromCenter * multiplier;
		
		if (softY < localAnger)
		{
			softY += Time.deltaTime * speed;
		}
		
		if (softY > localAnger)
		{
			softY -= Time.deltaTime * speed;
		}
		
		transform.localPosition = new Vector3(initLocalPos.x, initLocalPos.y + softY, initLocalPos.z);
		
		if (childOsc != null)
			childOsc.oscSpeed = logLordScript.pathSpeed/10;
		
		if(childHealth == null && !calledBoss)
		{
			logLordScript.GotHit();
			calledBoss = true;
		}
	}
}
