/*
 * Eases a shot's scale toward newScale times its start scale. Once the shot reaches the x of the
 * object named theSheet, it spawns every deathCalls prefab, reports a hit and a sketch to the
 * sheet, shakes the camera, starts the look countdown and destroys itself.
 */
using UnityEngine;
using PreviousEnums;

public class SketchAmmo : MonoBehaviour
{
	public GameObject[] deathCalls;
	
	public float newScale;
	Vector3 newScaleActual;
	Vector3 initScale;
	Vector3 currentScale;
	public float scalingSpeed;
	GameObject sheetObject;
	float sheetX;
	public float minYangle=-18f;
	public float maxYangle=3f;
	public float maxYvel=20f;

	void Start ()
	{
		initScale=transform.localScale;
		currentScale=initScale;
		newScaleActual=transform.localScale*newScale;
		
		sheetObject=GameObject.Find("theSheet");
		sheetX=sheetObject.transform.position.x;
	}
	
	void Update ()
	{
		if( Time.timeScale>0)
		{
			sheetX=sheetObject.transform.position.x;
			ControlScaling();
			HitTestSheet();
		}
	}
	
	void ControlScaling()
	{
		// Closes 1/50 of the remaining gap each frame, so the scale changes at a per-frame rate
		// rather than a per-second rate.
		currentScale-=(currentScale-newScaleActual)/50;
		transform.localScale=currentScale;
	}
	void HitTestSheet()
	{
		if (transform.position.x >= sheetX)
		{
			print ("AMMO HIT THE SHEET BIYACH ");
			ImpactSheet();
		}
	}
	void ImpactSheet()
	{
		foreach(GameObject deathCall in deathCalls)
		{
			Instantiate(deathCall,transform.position,Quaternion.identity);
		}
		sheetObject.GetComponent<TheSheet>().GetHit();
		sheetObject.GetComponent<TheSheet>().AddSketch(transform.position);
		FinalBattleControl.turnOnLookCountdown=true;
		Camera.main.GetComponent<SpaceCamera>().CamShake(3);
		Destroy(gameObject);
	}
	
}
