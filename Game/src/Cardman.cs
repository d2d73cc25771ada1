/*
 * Each rotate180 call spins the object about z by rotateAmount degrees at rotationSpeed per
 * second, paused while time is stopped.
 */
using UnityEngine;

public class Cardman : MonoBehaviour {

	public float rotationSpeed = 5;
	public float rotateAmount = 180;
	private float softRotate;
	private bool rotateNow;
	// Use this for initialization
	void Start () {
		softRotate = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale > 0)
		{
			if(rotateNow)
			{
				RotateDude();
			}
			
			if(transform.eulerAngles.z >= 360)
			{
				transform.eulerAngles = Vector3.zero;
			}
		}
	}
	
	void RotateDude()
	{
		if(softRotate < rotateAmount)
		{
			transform.Rotate(new Vector3(0, 0, rotationSpeed)*Time.deltaTime);
			softRotate += rotationSpeed*Time.deltaTime;
		}
		else
		{
			// Any overshoot on the last frame stays; the counter resets and spinning waits for the
			// next rotate180 call.
			softRotate = 0;
			rotateNow = false;
		}
	}
	
	public void rotate180()
	{
		rotateNow = true;
	}
}
