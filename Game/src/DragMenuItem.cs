/*
 * Each frame, turns this object's TouchableItem on or off from a shared integer menu state. That
 * state lives on the MainMenu_touch component of the object named "introMenu_touch". Activate
 * sends the UIButton message, then writes the state: menuDestination when true, myActiveState when
 * false.
 */
using UnityEngine;

public class DragMenuItem : MonoBehaviour {

	private GameObject mainMenu;
	private MainMenu_touch mainMenuScript;


	public int menuDestination;
	public int myActiveState;
	public bool printing;

	private TouchableItem thisTouch;

	void Start()
	{
		mainMenu = GameObject.Find("introMenu_touch");
		mainMenuScript = mainMenu.GetComponent<MainMenu_touch>();
		thisTouch = gameObject.GetComponent<TouchableItem>();
	}

	void EnableComponent()
	{
		if(myActiveState == mainMenuScript.currentState )
		{
			if(!thisTouch.enabled)
			{
				thisTouch.enabled = true;
			}
			thisTouch.isOn = false;
		}
		else if(menuDestination == mainMenuScript.currentState)
		{
			thisTouch.isOn = true;
		}
		else if(myActiveState == 1 && mainMenuScript.currentState > 1)
		{
			if(!thisTouch.enabled)
			{
				thisTouch.enabled = true;
			}
			thisTouch.isOn = true;
		}
		else
		{
			if(thisTouch.enabled)
			{
				thisTouch.enabled = false;
			}
		}
	}

	public void Activate(bool active)
	{
		GetComponent<UIButton>().SendMessage();
		if(active)
		{
			mainMenuScript.currentState = menuDestination;
		}
		else
		{
			mainMenuScript.currentState = myActiveState;
		}
	}

	void Update()
	{
		EnableComponent();
	}
}
