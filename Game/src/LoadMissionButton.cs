using UnityEngine;

//Acts as the load/play button for levels in the main menu. 
public class LoadMissionButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnClick()
	{
		// Only raises the flag; the mission itself is loaded by whatever reads it.
		Singleton.loadMission = true;
	}
}
