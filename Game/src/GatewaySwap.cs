/*
 * Sets the next scene of a LevelEnd on this object: mobileScene on Android and iPhone players,
 * standardScene everywhere else, and nothing changes when no LevelEnd is present.
 */
using UnityEngine;

public class GatewaySwap : MonoBehaviour {


	public bool testMobile;
	public string standardScene;
	public string mobileScene;


	void Start () {



		if(GetComponent<LevelEnd>())
		{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GetComponent<LevelEnd>().nextLevel = mobileScene;

		}
		else
		{
			GetComponent<LevelEnd>().nextLevel = standardScene;

		} 

		}



	}
	

}
