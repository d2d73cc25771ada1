/*
 * Sends the player back to the menu once this object's z position passes maxX, clearing flight
 * state and marking the mission failed.
 */
using UnityEngine;

public class EndToMenu : MonoBehaviour {
	
	public float maxX;

	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (transform.position.z > maxX)
		{
			BackToMenu();
		}
	}
	
	void BackToMenu ()
	{
		// Sets time back to normal speed before leaving the scene.
		Time.timeScale = 1;
		Singleton.flight = false;
		Singleton.customize = false;
		Singleton.missionFailed = true;
		Singleton.lastNPC = null;
		
		// Android and iPhone load the touch version of the menu.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Singleton.LoadLevel("menu_touch");
		}
		else
		{
			Singleton.LoadLevel("menu");
		}
	}
}
