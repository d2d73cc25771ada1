/*
 * Builds the player's ship from Singleton.currentShip once Singleton.foundShip is set, then turns
 * keyboard, mouse, gamepad or touch input into gun fire, shields and the special each frame. In a
 * single Update, BuildShip runs first, then FindWeaponTypes. After 0.2 seconds of unpaused time,
 * fire rates are read again once. Each gun slot has a delay counter that grows by shotsPerSecond
 * times 60 per second, fires once it is above 60, and then resets to zero. Slot 1 of currentShip
 * may be null, and the code that uses weapon2 checks for this.
 */
using UnityEngine;

public class weaponHandler : MonoBehaviour
{	
	private bool foundTypes;
	private string weapon1Type = "gun";
	private string weapon2Type = "gun";
	
	public GameObject[] wings;
	public Transform[] attachmentJoints;
	
	/// <summary>
	/// Update counts this down in unpaused time, and when it reaches zero SetShotsPerSecond runs
	/// once.
	/// </summary>
	private float upgradeCheckTime = .2f;

	void Start ()
	{
		
	}
	
	/// <summary>
	/// Clearing these flags makes the next Update rebuild the ship and read the weapon types again.
	/// </summary>
	void OnSpawned ()
	{
		builtShip = false;
		foundTypes = false;
		firingNow = false;
	}

	void Fire1 ()
	{
		weapon1.Fire(true);
	}
	
	void Fire2 ()
	{
		weapon2.Fire(true);
	}
	
	void Special ()
	{
		
	}
	
	void JoystickBtnDown ()
	{
		firingNow = true;
	}
	
	void JoystickBtnUp () 
	{
		firingNow = false;
	}
	
	void ForceUpdatePart(GameObject whichPart)
	{
		if (whichPart.GetComponent<UpgradeStats>())
			whichPart.GetComponent<UpgradeStats>().InitializeItem();
		else
			print (whichPart.name + " doesn't have upgrade stats.  this is bad");
	}
	
	void BuildShip ()
	{
		print ("weaponHandler building ship now");
		// Parts from any earlier build are destroyed first. For each wing anchor, only its first
		// child is removed.
		Destroy (mainGun1);
		Destroy (mainGun2);
		Destroy (specialAttachment);
		
		for (int i = 0; i < 8; i++) {
			if (wings[i].transform.childCount != 0) {
				Destroy (wings[i].transform.GetChild(0).gameObject);
			}
		}
		
		mainGun1 = Instantiate (Singleton.currentShip[0], attachmentJoints[0].position, Singleton.currentShip[0].transform.localRotation) as GameObject;
		mainGun1.transform.parent = attachmentJoints[0];
        ForceUpdatePart(mainGun1);

        // If the second gun slot is empty, mainGun2 and weapon2 are not assigned.
        if (Singleton.currentShip[1] != null) {
			mainGun2 = Instantiate (Singleton.currentShip[1], attachmentJoints[1].position, Singleton.currentShip[1].transform.localRotation) as GameObject;
			mainGun2.transform.parent = attachmentJoints[1];
			ForceUpdatePart(mainGun2);
        }

        specialAttachment = Instantiate (Singleton.currentShip[2], attachmentJoints[2].position, Singleton.currentShip[2].transform.localRotation) as GameObject;
		specialAttachment.transform.parent = attachmentJoints[2];
        ForceUpdatePart(specialAttachment);
		
		// Shield() only toggles weapons whose type equals this value.
		weaponShielded = WeaponScript.weaponEnum.Shield;
		
		weapon1 = mainGun1.GetComponent<WeaponScript>();
		
		if (Singleton.currentShip[1] != null) {
			weapon2 = mainGun2.GetComponent<WeaponScript>();
			shotsPerSecond2 = weapon2.shotsPerSecond;
			// The second gun is mirrored on z, and its exit transform is turned 180 degrees about
			// y.
			mainGun2.transform.localScale = new Vector3 (mainGun2.transform.localScale.x, mainGun2.transform.localScale.y, -mainGun2.transform.localScale.z);
			if (weapon2.exit != null)
				weapon2.exit.localEulerAngles = new Vector3 (0, 180, 0);
		}
		
		special = specialAttachment.GetComponent<SpecialScript>();
		shotsPerSecond1 = weapon1.shotsPerSecond;
		// Delays start at zero. With shotsPerSecond 2, a counter gains 120 per second, so the
		// first shot comes after about 0.5 seconds, once it passes 60.
		weaponDelay1 = 0;
		weaponDelay2 = 0;
		

		
		for (int i = 0; i < 8; i++) {
			GameObject newWing = Instantiate (Singleton.currentShip[3], wings[i].transform.position, wings[i].transform.localRotation) as GameObject;
			newWing.GetComponent<Item>().wingNum = i;
            // Only the first wing copy gets InitializeItem.
            if (i == 0)
                ForceUpdatePart(newWing);
			newWing.name = Singleton.currentShip[3].name + i;
			newWing.transform.parent = wings[i].transform;
			newWing.transform.localRotation = Singleton.currentShip[3].transform.localRotation;
			newWing.transform.localPosition = Singleton.currentShip[3].transform.localPosition;
			newWing.transform.localScale = Singleton.currentShip[3].transform.localScale;
		}
        builtShip = true;
        print("DONE BUILDING ++++++++++++++++++++++++++");
	}

	void Shield (bool shielded)
	{
		// Each slot whose weapon type matches weaponShielded gets its shield flag set to the given
		// value.
		if (weapon1.weaponType == weaponShielded) {
			weapon1.shield = shielded;
		}
		
		if (Singleton.currentShip[1] != null && weapon2.weaponType == weaponShielded) {	// shields generators dont have shootables, so if there are no guns, there is no weapon script (weapon2)
			weapon2.shield = shielded;	
		}		
	}
	
	public void Fire1Actions ()
	{
		// Firing a gun slot lowers shields first.
		if (weapon1Type == "gun")
			Shield(false);
		// A counter passes 60 and is reset here. Update's growth of it sets the fire rate.
		if (weaponDelay1 > 60) {
			Fire1 ();
			weaponDelay1 = 0;
		}
	}

	public void Fire2Actions ()
	{
		if (weapon2Type == "gun")
			Shield (false);
		if (weaponDelay2 > 60) {
			Fire2 ();
			weaponDelay2 = 0;
		}
	}

	public void Fire3Actions ()
	{
		// The special starts only when it is inactive and has a stored combo, and it uses up one
		// combo.
		if (!special.active && special.storedCombos > 0) {
			special.storedCombos--;
			special.active = true;
		}
	}

	public void ShieldRaise (bool shieldUp)
	{
		// While shieldCharging is true, every request lowers shields and shieldReady stays
		// unchanged.
		if (shieldCharging) {
			Shield(false);
		}
		else if (shieldUp) {
			Shield(true);
			shieldReady = true;
		} else {
			Shield(false);
			shieldReady = false;
		}
	}
	
	/// <summary>
	/// The enum value is mapped to a type string. A value that matches no branch keeps the earlier
	/// string, which starts as "gun".
	/// </summary>
	void FindWeaponTypes ()
	{
		if (weapon1.weaponType == WeaponScript.weaponEnum.Blaster)
			weapon1Type = "gun";
		if (weapon1.weaponType == WeaponScript.weaponEnum.Shield)
			weapon1Type = "shield";
		if (weapon1.weaponType == WeaponScript.weaponEnum.Sword)
			weapon1Type = "blade";
		
		if (Singleton.currentShip[1] != null) {
			if (weapon2.weaponType.ToString() == "Blaster")
				weapon2Type = "gun";
			if (weapon2.weaponType.ToString() == "Shield")
				weapon2Type = "shield";
			if (weapon2.weaponType.ToString() == "Sword")
				weapon2Type = "blade";
		}
		
		foundTypes = true;
	}
	
	/// <summary>
	/// Fires whichever slots hold guns, for callers outside Update's own input handling.
	/// </summary>
	public void FireGuns ()
	{
		if (weapon1Type == "gun")
			Fire1Actions();
		if (weapon2Type == "gun")
			Fire2Actions();
	}
	
	public void SetShotsPerSecond ()
	{
		shotsPerSecond1 = weapon1.shotsPerSecond;
		if (Singleton.currentShip[1] != null)
			shotsPerSecond2 = weapon2.shotsPerSecond;
	}
	
	void Update ()
	{	
		if (!builtShip && Singleton.foundShip) 
			BuildShip ();

		if (builtShip && !foundTypes)
			FindWeaponTypes ();

		if (Time.timeScale > 0) {	// don't shoot when paused
			if (!upgradeCheck) {
				upgradeCheckTime -= Time.deltaTime;
				if (upgradeCheckTime <= 0) {
					SetShotsPerSecond ();
					upgradeCheck = true;
				}	
			}
			
			// Growth stops once a counter reaches 70, which keeps an idle counter a little above
			// the firing threshold of 60.
			if (weaponDelay1 < 70)
				weaponDelay1 += shotsPerSecond1 * Time.deltaTime * 60;
			
			if (Singleton.currentShip[1] != null) {
				if (weaponDelay2 < 70)
					weaponDelay2 += shotsPerSecond2 * Time.deltaTime * 60;
			}
			// Holding Fire1 fires the gun slots. On every frame it is not held, shields are
			// raised.
			if (Singleton.controls == "keyboard" || Singleton.controls == "mouse") {
				if (Input.GetButton("Fire1")) {
					if (weapon1Type == "gun")
						Fire1Actions ();
					if (weapon2Type == "gun")
						Fire2Actions();
				}
				
				if (Input.GetButtonDown("Fire3")) {
					Fire3Actions ();
				}
				
				if (!Input.GetButton("Fire1")) {
					ShieldRaise (true);
				}
			}
			
			if (Singleton.controls == "gamepad") {
				if (Input.GetButton("Fire1Joy")) {
					if (weapon1Type == "gun")
						Fire1Actions ();
					if (weapon2Type == "gun")
						Fire2Actions();
				}
				
				if (Input.GetButtonDown("Fire3Joy")) {
					Fire3Actions ();
				}
				
				if (!Input.GetButton("Fire1Joy")) {
					ShieldRaise (true);
				}
			}
					
			if (Singleton.controls == "touch") {
				if (Input.touchCount > 1) {
					touchTimer2 += Time.deltaTime;
				} else {
					touchTimer2 = 0;
				}
				
				// One touch fires the guns, zero or two touches raise shields, and a third finger
				// landing triggers the special.
				if (Input.touchCount == 1) {
					if (weapon1Type == "gun")
						Fire1Actions ();
					if (weapon2Type == "gun")
						Fire2Actions();
				}
							
				if (Input.touchCount == 2) {
					ShieldRaise (true);
				}
					
				if (Input.touchCount == 0) {
					ShieldRaise (true);
				}
				
				// The touches[2] index is only read once the count check has confirmed there are
				// more than two touches.
				if (Input.touchCount > 2 && Input.touches[2].phase == TouchPhase.Began) {
					Fire3Actions ();
				}
			}
		}
	} 
	
	/// <summary>
	/// Blade slots are swung only from here. A value of 1 or 2 picks the slot, and the slot must
	/// hold a blade.
	/// </summary>
	public void SwingBlades (int whichBlade)
	{
		if (weapon1Type == "blade" && whichBlade == 1)
			Fire1Actions ();
		if (weapon2Type == "blade" && whichBlade == 2)
			Fire2Actions ();
	}
	
	public bool shieldReady = true;
	public bool shieldCharging;
	
	private GameObject mainGun1;
	private GameObject mainGun2;
	private GameObject specialAttachment;
	
	private float shotsPerSecond1;
	private float shotsPerSecond2;
	private float shotsPerSecond3;
	private float weaponDelay1;
	private float weaponDelay2;
	
	
	private bool blocking;

	public bool firingNow;
	private float touchTimer2;
	
	private WeaponScript weapon1;
	private WeaponScript weapon2;
	private SpecialScript special;
	
	private WeaponScript.weaponEnum weaponShielded;

	private bool upgradeCheck;
	private bool builtShip;
}	
