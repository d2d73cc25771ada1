/*
 * Switches an enemy from attacking to retreating when its attack timer runs out or its HP falls to
 * hpToRetreat. Once retreatTime has passed in retreat, it kills the enemy through HealthScript.
 */
using UnityEngine;

public class SkullfishActions : MonoBehaviour {

	float timer;
	float retreatTimer;
	
	public float hpToRetreat = 1000;
	public float retreatStrafe;
	
	public bool timedRetreat = true;
	public float attackTime = 4;
	public float retreatTime = 5;
	
	public float smoothing = 100;
	
	bool attacking = true;
	
	void Start () {
	
	}
	
	void Update () {
	
	if(Time.timeScale>0)
		{
		if(attacking && timedRetreat)
		{
			timer += Time.deltaTime;
		}
		if(timer>= attackTime)
			{
				Retreat ();
				attacking=false;
				timer=0;
			}
		
		// Checked only while still attacking, so Retreat runs once from either trigger; the timed
		// path also needs timedRetreat to be set.
		if(GetComponent<HealthScript>() != null && GetComponent<HealthScript>().HP <= hpToRetreat && attacking)
			{
				Retreat();
				attacking = false;
			}
		
		if(!attacking)
		{
			retreatTimer+=Time.deltaTime;
		}
		if(retreatTimer>=retreatTime)
			{
				print ("destroying skullfish obj");
				GetComponent<HealthScript>().Kill(transform);
			}
		}
	}
	
	void Retreat()
	{
		GetComponent<enemyBehaviour>().strafeOffset=new Vector2(0f,retreatStrafe);
		GetComponent<enemyBehaviour>().strafeSmoothing = smoothing;
	}
}
