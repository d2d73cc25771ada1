using UnityEngine;

public class FlightGui : bpuGUI {

	public UISprite[] GUISprites;
	public UILabel[] GUILabels;
	public UISprite healthSprite; //Player health indicator
	public UILabel healthLabel; //The player's lives display
	public UISprite comboBackground; //The background space for combo stars based on max number of stars
	public UISprite[] comboSprites; //Visuals for combos and kills
	private int currentHealthSprite = 0; //Current health visual to be displayed
	private int oldCombos; //Previous number of combos stored
	private int oldKills; //Previous number of in-kill-chain kills
	private int nextStar; //The next star to be activated on the GUI
	private int lives; //Current player lives

	private int maxHealth; //The maximum global health of the player (affected by repair skills/charm/items)
	private float softHealth; //Used for the tween effect of subtracting and healing health
	private int health = 50; //Current level health of the player

	public string missionName;
	public AudioClip song; //Music for this mission

	private GameObject singleton;
	private bool dead = false; //True when we've been killed

	private SpecialScript nose;
	private HealthScript playerHealth;
	private GameObject noseObject;
	private float mainAlpha = 1f; //General transparency of the combo metre when in front of the player
	private float alpha = 100f; //General transparency of many GUI features

	//Combo flicker
	private string overloadString;
	private bool shouldFlicker;
	private bool flickerDone; //True after the star flickering takes place to avoid multiple flickerings
	private int flickerCount = 8;
	private float flickerInterval = 0.075f; //How long to wait between flickers
	private float flickerTime;

	// Use this for initialization
	void Start () {
		lives = Singleton.lives;

		foreach(UISprite comboSprite in comboSprites)
		{
			comboSprite.enabled = false;
		}

		if(AudioManager.currentMusic != null && Application.loadedLevelName != "customizer" && Application.loadedLevelName != "infLevel")
		{
			Destroy(AudioManager.currentMusic);
		}

		if(Application.loadedLevelName != "customizer" && Application.loadedLevelName != "infLevel")
		{
			AudioManager.PlayLooped(song, transform.position, 1f);
		}

		flickerTime = Time.time;

		//Prevents GUI from showing up if we're flying around before we flight
		if(!Singleton.flight)
		{
			foreach(UISprite sprites in GUISprites)
			{
				sprites.enabled = false;
			}

			foreach(UILabel labels in GUILabels)
			{
				labels.enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Don't show this GUI if we haven't flown yet
		if(Singleton.flight)
		{
			#region StarManagement
			// The nose is looked up by the clone name of the third entry in Singleton.currentShip
			// and retried each frame until it exists.
			if(nose == null && Singleton.flight)
			{
				noseObject = GameObject.Find(Singleton.currentShip[2].name + "(Clone)");
				if(noseObject != null)
				{
					//Set the background to the appropriate width based on the number of stars the player has
					nose = noseObject.GetComponent<SpecialScript>();
					// Width grows 40 units per star beyond the first, for example 3 max stars
					// gives 80 + 2 * 40 = 160.
					comboBackground.transform.localScale = new Vector3(80 + (nose.maxCombos - 1) * 40, comboBackground.transform.localScale.y, comboBackground.transform.localScale.z);
					oldCombos = nose.storedCombos;
					oldKills = nose.kills;
				}
			}

			#region alphaControl

			//Get screen pos of objects we don't want to be in the way
			//This one is for the player GUIs
			if(Singleton.thePlayer != null)
			{
				Vector3 myPosIndicator = Camera.main.WorldToScreenPoint(Singleton.thePlayer.transform.position);
				// Fades the combo meter when the player is in the top quarter and left 45% of the
				// screen so it does not cover the ship.
				if(myPosIndicator.y / Screen.height > 0.75f && myPosIndicator.x / Screen.width < 0.45f)
				{
					if(mainAlpha > 0f)
					{
						// At 6 per second a full fade takes about a sixth of a second.
						mainAlpha -= 6f * Time.deltaTime;
					}
					else{
						mainAlpha = 0f;
					}
				}else if(mainAlpha < 1f)
				{
					mainAlpha += 6f * Time.deltaTime;
				}
				else{
					mainAlpha = 1f;
				}
			}
			
			foreach(UISprite spman in GUISprites)
			{
				spman.alpha = mainAlpha;
			}
			
			foreach(UILabel lman in GUILabels)
			{
				lman.alpha = mainAlpha;
			}
			#endregion
			#endregion

			#region Health handling
			// A missing core_position means the player is gone, so health drops to zero and the
			// dead state starts.
			if(GameObject.Find("core_position") != null)
			{
				playerHealth = GameObject.Find("core_position").GetComponent<HealthScript>();

				if(!dead)
				{
					health = (int)playerHealth.HP;
				}
			}else{
				health = 0;
				dead = true;
			}
			
			if(health > maxHealth)
			{
				// Max health climbs by one per frame toward current health rather than jumping.
				maxHealth += 1;
			}
			
			//This section is all about applying a tween effect to subtracting and healing health
			if(health < softHealth)
			{
				// Drains 2 and fills 5 per frame, clamped at the real health, so the bar eases
				// toward it.
				softHealth -= 2f;
				if(softHealth < health)
				{
					softHealth = health;
				}
			}else{
				softHealth += 5f;
				if(softHealth > health)
				{
					softHealth = health;
				}
			}

			int lastHealthSprite = currentHealthSprite; //Used to determine if we need to change the displayed health sprite or not
			// For example softHealth 23 of maxHealth 50 gives ceil(4.6) = 5. A maxHealth of zero
			// makes this infinite or NaN before the clamp.
			currentHealthSprite = Mathf.CeilToInt((softHealth / maxHealth) 
			                                      * 10f);
			
			//Clamps our sprite state between 1 and 10, prevents going under/over 10
			//We set it to 1 instead of 0 because 0 will not display a sprite.
			currentHealthSprite = Mathf.Clamp(currentHealthSprite, 1, 10);
			
			if(lastHealthSprite != currentHealthSprite)
			{
				//0 and 1 have the same visual
				if(currentHealthSprite < 10)
				{
					// Single digits are padded to names like "life05"; 10 has no extra zero.
					healthSprite.spriteName = "life0" + currentHealthSprite.ToString();
				}else{
					healthSprite.spriteName = "life10";
				}
				healthSprite.MakePixelPerfect(); //This GUI is in high res to us big half size and extra dropshadows for flavor
				// Pixel perfect resets the scale, so the 0.75 shrink must follow it each time the
				// sprite changes.
				healthSprite.transform.localScale = new Vector3(healthSprite.transform.localScale.x * 0.75f, healthSprite.transform.localScale.y * 0.75f, healthSprite.transform.localScale.z); //Scale it down though....
			}
			#endregion

			#region Star/Kill management
			lives = Singleton.lives;
			healthLabel.text = "x " + lives.ToString();

			if(nose != null)
			{
				// Starts one flicker run each time the nose becomes active; flickerDone rearms
				// only after it goes inactive.
				if(nose.active && !flickerDone)
				{
					shouldFlicker = true;
					flickerDone = true;
				}else if(!nose.active)
				{
					flickerDone = false;
				}
				// Star sprites are rebuilt only when kills or stored combos change, and never
				// while a flicker is running.
				if((nose.kills != oldKills || oldCombos != nose.storedCombos) && !shouldFlicker)
				{
					//If our combos have changed (kills up to combos, kills reset when map has reset)
					if(oldCombos != nose.storedCombos || nose.needsGUIReset)
					{
						//Kills reset so everything goes back to off
						foreach(UISprite stars in comboSprites)
						{
							stars.enabled = false;
						}
						nose.needsGUIReset = false;
					}

					//Enable combo/kills sprites, make sure we don't get any errors!
					if(nose.kills > 0 || nose.storedCombos > 0)
					{
						//Assign first in-cycle kill star, just in case
						nextStar = 0;
						if(nose.storedCombos > 0)
						{
							// comboSprites must hold at least maxCombos entries or these indices
							// go out of range.
							for(int i = 0; i < nose.storedCombos; i++)
							{
								comboSprites[i].enabled = true;
								comboSprites[i].spriteName = "starsGui_06";
								comboSprites[i].MakePixelPerfect();
								nextStar = nextStar + 1;
							}
						}

						//If we've killed one enemy and still have in-progress combos, assign a full star for it
						if(nose.kills > 0 && nose.storedCombos != nose.maxCombos)
						{
							comboSprites[nextStar].enabled = true;
							// Six star steps per combo, rounded up; for example 2 kills with
							// comboSize 5 gives ceil(12 / 5) = 3, shown as "starsGui_03".
							int stars = Mathf.CeilToInt((nose.kills * 6) / (float)nose.comboSize);
							if(stars == 0)
							{
								stars = 1;
							}
							comboSprites[nextStar].spriteName = "starsGui_0" + stars.ToString();
							comboSprites[nextStar].MakePixelPerfect();
						}

					}
					oldCombos = nose.storedCombos;
					oldKills = nose.kills;
					flickerTime = Time.time;
				}else if(shouldFlicker){
					//Flicker last star

					if(flickerCount > 0)
					{
						if(flickerTime + flickerInterval < Time.time)
						{
							if(nextStar > 0)
							{
								// Toggles the last full star eight times, one every 0.075 seconds,
								// leaving it in its starting state.
								comboSprites[nextStar - 1].enabled = !comboSprites[nextStar - 1].enabled;
							}
							print ("flickering");
							flickerTime = Time.time;
							flickerCount --;
						}
					}else{
						print("Done flickering");
						flickerCount = 8;
						shouldFlicker = false;
					}
				}
			}
			
			lives = Singleton.lives;
			#endregion
			// After death the GUI waits for core_position to return, then fades alpha down at 100
			// per second before resetting.
			if(dead && GameObject.Find("core_position") != null)
			{
				//Use this for delay until next life
				if(alpha > 0f)
				{
					alpha -= 100f * Time.deltaTime;
				}else{
					alpha = 100f;
					dead = false;
					print ("player now has " + Singleton.lives);
					// Set after dead is cleared so the next frame reads real HP again.
					health = maxHealth; //We want GUI health to reset to full after we fade back in
				}
			}
		}
	}
}
