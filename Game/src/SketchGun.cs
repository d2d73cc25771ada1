/*
 * Fills a glow meter from captured sketches and, once it is full, lets the player fire a spread of
 * bigAmmo from the WeaponScript exit. glowFill holds the true level, capped at 100. glowIndicator
 * eases toward glowFill plus a decaying extraFlash and sets the glow's scale. The static full flag
 * is cleared when the spread fires or the player is gone.
 */
using UnityEngine;
using PreviousEnums;

public class SketchGun : MonoBehaviour{

	
	public GameObject glow;
	public GameObject bigAmmo;
	public int bigAmmoShots=3;
	float glowFill = 1f;
	Transform newBigAmmo;
	
	public float minGlowSize;
	public float maxGlowSize;
	float glowSizeDifference;
	float glowSizeController;
	public static bool full=false;
	float glowIndicator=1;
	float extraFlash;
	Transform myExit;
	public AudioClip fillingSound;
	
	void Start () 
	{
		glowSizeDifference=maxGlowSize-minGlowSize;
		myExit=gameObject.GetComponent<WeaponScript>().exit;
	}
	
	void Update () 
	{
		if(Time.timeScale>0){
		ControlGlowSize();
		if(full)
		{
			FlashGlow();
			FireBigAmmo();
		}
		ControlExtraFlash();
		}
	}
	
	void ControlExtraFlash()
	{
		if(extraFlash>0)
		{
			// Drops by about 1200 per second plus 0.05 per frame, so the 350 boost set on contact
			// fades in under a third of a second.
			extraFlash-=Time.deltaTime*(200*6)+.05f;
		}
	}
	
	void FlashGlow()
	{
		int getFrame=Mathf.RoundToInt(Time.time*20);
		if(getFrame%2==0)
		{
			glow.GetComponent<Renderer>().material.color=new Color(.7f,1f,1f,1);
		}
		else
		{
			glow.GetComponent<Renderer>().material.color=new Color(1f,1f,1f,.3f);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag=="sketch")
		{	
			// Each sketch adds its fillAmt only once, but touching an already captured sketch
			// still renews the flash.
			if(other.GetComponent<FloatingSketch>().captured == false)
			{
				glowFill+=other.GetComponent<FloatingSketch>().fillAmt;
				other.GetComponent<FloatingSketch>().captured=true;
				AudioManager.Play(fillingSound, transform.position);
			}
			extraFlash=350;
		}
	}
	
	void ControlGlowSize()
	{
		if(Singleton.thePlayer==null)
		{
			glowFill=1f;
			full=false;
		}
		glowIndicator-=(glowIndicator-(glowFill+extraFlash))/80;
		// Maps an indicator of 0 to 100 onto minGlowSize to maxGlowSize; for example, with sizes 1
		// and 5, an indicator of 50 gives 3.
		glowSizeController=(glowSizeDifference*(glowIndicator/100.0f))+minGlowSize;
		glow.transform.localScale=new Vector3(glowSizeController,glowSizeController,1);
		if(glowFill>=100)
		{
			full=true;
			glowFill=100;
		}
	}
	
	void FireBigAmmo()
	{
		if (Input.GetButtonDown ("Fire1") || Input.GetButtonDown ("Fire3") || Input.GetButtonDown ("Fire1Joy") || Input.GetButtonDown ("Fire3Joy")) {
			for (int i=0;i<bigAmmoShots;i++) 
			{
				Vector3 newRotation;
				newRotation=new Vector3(0,UnityEngine.Random.Range(-15,4),UnityEngine.Random.Range(-105,-70));
				Quaternion newAngle=Quaternion.Euler(newRotation);
				Transform ammoTrans = PoolManager.Pools["SinglePool"].Spawn(bigAmmo.transform,myExit.position,newAngle);
				ammoTrans.gameObject.name="sketchAmmo"+i;
			}
			glowFill=1f;
			glowIndicator=1f;
			full=false;
			
			
			glow.GetComponent<Renderer>().material.color=Color.white;
		}
	}
	
}
