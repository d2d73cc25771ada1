/*
 * Draws a level-select menu made of immediate-mode GUI buttons. Each button loads a named scene
 * through Singleton and calls PrepareLevel. Flight scenes also call PrepareForFlight, which
 * switches Singleton from customize mode to flight mode and copies the first four shipEquips
 * entries into currentShip.
 */
using UnityEngine;

public class LoadoutGUI : MonoBehaviour {
	public Singleton Singleton;
	public GameObject[] shipEquips;
	private float buttonWidth = 140;

	void Start () {
		
	}

	/// <summary>
	/// Needs at least four entries in both shipEquips and currentShip, because exactly four slots
	/// are copied.
	/// </summary>
	void PrepareForFlight() {
		Singleton.customize = false;
		Singleton.flight = true;
		for(int i = 0; i<4; i ++) {
			Singleton.currentShip[i] = shipEquips[i];
		}
	}

	/// <summary>
	/// Runs once for every GUI event. GUI.Button returns true only on the event that completes a
	/// click on that button. The layout has two columns of 20-pixel buttons, at x 20 and at x 20 +
	/// buttonWidth (160), in rows 30 pixels apart starting at y 40. They sit inside a box 2.2 × 140
	/// = 308 pixels wide.
	/// </summary>
	void OnGUI () {
		GUI.Box (new Rect (10, 10, buttonWidth * 2.2f, 500), "Loader Menu");
		if(GUI.Button(new Rect(20, 40, buttonWidth, 20), "spring1")) {
			Singleton.LoadLevel("entrino_spring1");
			Singleton.PrepareLevel();
		} 
		if(GUI.Button(new Rect(20, 70, buttonWidth, 20), "spring2")) {
			Singleton.LoadLevel("entrino_spring2");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 100, buttonWidth, 20), "base")) {
			// Here PrepareLevel runs before LoadLevel, which is the reverse of every other button.
			Singleton.PrepareLevel();
			Singleton.LoadLevel("entrino_base");
		}if(GUI.Button(new Rect(20, 130, buttonWidth, 20), "village")) {
			Singleton.LoadLevel("entrino_village");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 160, buttonWidth, 20), "cathedral ")) {
			Singleton.LoadLevel("cathedral1");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 190, buttonWidth, 20), "asteroidField")) {
			Singleton.LoadLevel("AsteroidField");
			// Flight scenes copy the loadout between LoadLevel and PrepareLevel.
			PrepareForFlight();
			Singleton.PrepareLevel();
		}if(GUI.Button(new Rect(20, 250, buttonWidth, 20), "ast Field trainer")) {
			Singleton.LoadLevel("AsteroidField_2");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 220, buttonWidth, 20), "cityPlanet")) {
			Singleton.LoadLevel("cityPlanet");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 280, buttonWidth, 20), "redwood 1")) {
			Singleton.LoadLevel("redWood");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 40, buttonWidth, 20), "aberration sea")) {
			Singleton.LoadLevel("aberrationSea");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}if(GUI.Button(new Rect(20 + buttonWidth, 70, buttonWidth, 20), "logician base")) {
			Singleton.LoadLevel("logicianBase");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 100, buttonWidth, 20), "space castle")) {
			Singleton.LoadLevel("spaceCastle");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 220, buttonWidth, 20), "owl woods")) {
			Singleton.LoadLevel("dayWood");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 250, buttonWidth, 20), "ast field 3")) {
			Singleton.LoadLevel("asteroidField_3");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 280, buttonWidth, 20), "logicianCarrier")) {
			Singleton.LoadLevel("cityPlanet_1");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 310, buttonWidth, 20), "easy forest")) {
			Singleton.LoadLevel("easyRedWood");
			PrepareForFlight();
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 190, buttonWidth, 20), "logician ship")) {
			// The logician scenes skip PrepareForFlight, so the customize and flight flags stay as
			// they were.
			Singleton.LoadLevel("logicianShip");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20 + buttonWidth, 160, buttonWidth, 20), "logician world")) {
			Singleton.LoadLevel("logicianWorld");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 310, buttonWidth, 20), "logician world 2")) {
			Singleton.LoadLevel("logicianWorld2");
			Singleton.PrepareLevel();
		}
		if(GUI.Button(new Rect(20, 340, buttonWidth, 20), "logician world 3")) {
			Singleton.LoadLevel("logicianWorld3");
			Singleton.PrepareLevel();
		}
	}
}
