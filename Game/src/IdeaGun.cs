/*
 * Counts ideas from sketches touching this trigger and grows an idea particle emitter with the
 * count. Each uncaptured FloatingSketch adds its fillAmt over four, rounded, and is marked
 * captured so it counts once.
 */
using UnityEngine;

public class IdeaGun : MonoBehaviour {

	public int ideas = 1;

	public int ideasToComplete = 100;
	float emissionScale = 6;
	float sizingScale = 20;

	public ParticleEmitter ideaParticle;
	public float initEmission;
	public float initSize;

	public GameObject captureParticle;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if(Time.timeScale > 0)
		{
			ControlParticleSystem();

			// The cap comes after the emitter update, so for one frame the particles can reflect
			// an uncapped count.
			if(ideas >= ideasToComplete)
			{
				ideas = ideasToComplete;
			}



		}
	}


	void ControlParticleSystem()
	{

		// For example, initEmission 10 and 3 ideas give 10 + 3*6 = 28 for both minimum and
		// maximum.
		float newEmission = initEmission + ideas*emissionScale;
		ideaParticle.minEmission = newEmission;
		ideaParticle.maxEmission = newEmission;

		ideaParticle.rndVelocity = Vector3.one * ideas*sizingScale;
	}

	//Collider OnTrigger
	void OnTriggerEnter (Collider other)
	{
		if(other.transform.tag == "sketch")
		{
			if(other.GetComponent<FloatingSketch>() != null)
			{
				FloatingSketch thisSketch = other.GetComponent<FloatingSketch>();

				if(thisSketch.captured == false)
				{
					
					ideas += (Mathf.RoundToInt(thisSketch.fillAmt/4f));
					Transform newFX = PoolManager.Pools["SinglePool"].Spawn(captureParticle.transform,other.transform.position,captureParticle.transform.rotation);
					thisSketch.captured = true;
				}

			}
		}
	}

}
