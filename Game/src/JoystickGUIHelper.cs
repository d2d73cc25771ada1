/*
 * Keeps guiObject active only while the joystick scheme is chosen, time scale is nonzero and
 * neither menu scene is loaded, checking once at Start and again every frame.
 */
using UnityEngine;

//Turns off trackball GUI when selecting different control schemes through options!
public class JoystickGUIHelper : MonoBehaviour {

	public GameObject guiObject;
	private Camera guiCamera;

	// Use this for initialization
	void Start () {
		if (Singleton.controls != "joystick" || Time.timeScale == 0f || Application.loadedLevelName == "menu_touch"
		    || Application.loadedLevelName == "menu")
		{
			if(guiObject.active)
			{
				guiObject.SetActiveRecursively(false);
			}
		}

		// This condition is the exact negation of the one above, so at most one branch acts, and
		// each switches guiObject only when its active state differs.
		if(Singleton.controls == "joystick" && !guiObject.active && Time.timeScale != 0f && Application.loadedLevelName != "menu_touch"
		   && Application.loadedLevelName != "menu")
		{
			guiObject.SetActiveRecursively(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Repeated every frame so that switching control schemes or setting time scale to zero
		// hides or shows guiObject without a scene reload.
		if(Singleton.controls != "joystick" || Time.timeScale == 0f || Application.loadedLevelName == "menu_touch"
		   || Application.loadedLevelName == "menu")
		{
			if(guiObject.active)
			{
				guiObject.SetActiveRecursively(false);
			}
		}
		
		if(Singleton.controls == "joystick" && !guiObject.active && Time.timeScale != 0f && Application.loadedLevelName != "menu_touch"
		   && Application.loadedLevelName != "menu")
		{
			guiObject.SetActiveRecursively(true);
		}
	}
}
