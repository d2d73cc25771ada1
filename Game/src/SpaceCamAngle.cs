/*
 * Sets the FinalBattleControl looking flag and counts entries when a Player-tagged object on layer
 * 13 enters. On exit the flag is cleared only while SketchGun is not full.
 */
using UnityEngine;

public class SpaceCamAngle : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if( other.transform.tag == "Player" && other.gameObject.layer==13)
		{
			print ("looking at sheet");
			FinalBattleControl.lookingAtSheet=true;
			FinalBattleControl.lookTimes+=1;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if( other.transform.tag == "Player" && other.gameObject.layer==13 && !SketchGun.full)
		{
			print ("returning to normal");
			FinalBattleControl.lookingAtSheet=false;
		}
	}
}
