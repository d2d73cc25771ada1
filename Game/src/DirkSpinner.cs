/*
 * Runs a prize wheel. SpinTheWheel(0) starts it turning at a constant randomized speed and raises
 * the walls, SpinTheWheel(1) begins slowing it, and Update waits until it has stopped. Each frame
 * FindSelection reads the wheel's z angle, finds the reward range it sits in and shows that label
 * on the text mesh. Once the wheel is stopped and the delay passes with no label change,
 * WandaGivesItem spawns ink, grants the next unowned weapon, nose, wing or golden sketch, or
 * unlocks the campaign, and ReturnToNormal then resets the timers. spinPhase (0 spinning, 1
 * slowing, 2 after a reward), doneSpinning and gaveReward carry state between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class DirkSpinner : MonoBehaviour
{

    public enum rewardType
    {
        ink1,
        ink2,
        ink3,
        gun,
        wing,
        nose,
        none,
        campaign,
        goldenSketch,
    };


    /// <summary>
    /// Each entry is an exclusive (min, max) range of degrees, matched to allRewards at the same
    /// index, so allRewards needs at least as many entries.
    /// </summary>
    public Vector2[] rewardAngles;
    public rewardType[] allRewards;
    private string memReward;
    private string currentReward;
    private rewardType currentEnumReward;
    private GameObject rewardToGive;
    public Texture2D campaignKey;

    public GameObject inkBlob;
    public List<GameObject> goldenSketches;
    public int inkReward;
    public float initSpinSpeed;
    private float spinSpeed;
    public float spinFriction;
    private float usableAngle;
    private float counter;
    private float finalCounter;

    public GameObject textMesh;
    private TextMesh textScript;

    public int spinPhase = 2;
    public GameObject spinParticle;
    public GameObject wanda;
   
    public GameObject walls;
    private OnOffLerp wallScript;

    public float delayToGetItem = 1.5f;
    private float delayAfterGiving = 1.0f;
    private Singleton singletonScript;
    public Transform givePosition;
    private bool gaveReward;
    private bool doneSpinning;

    private DropGui theDropGUI;

    public AudioClip tickSound;
    public float tickTime = 3f;
    private float tickCounter;

    //stuff from the diry NPC
    public GameObject dirkNPC;
    private DirkShopGambler dirkScript;

	// Use this for initialization
	void Start () {
     
        textScript = textMesh.GetComponent<TextMesh>();
        dirkScript = dirkNPC.GetComponent<DirkShopGambler>();
        wallScript = walls.GetComponent<OnOffLerp>();
	}



	// Update is called once per frame
	void Update () {

        // The GUI and Singleton are looked up by object name the first time they are needed and
        // then cached.
        if (theDropGUI == null)
        {
            theDropGUI = GameObject.Find("guiObject").GetComponent<DropGui>();
        }

        if (singletonScript == null)
        {
            singletonScript = GameObject.Find("Singleton").GetComponent<Singleton>();
        }

        // Skips all work while the game is paused with a zero time step.
        if (Time.deltaTime > 0)
        {

            Spin();
            FindSelection();
            // counter only runs once slowing has begun and the speed has reached zero or below;
            // friction can push the speed below zero.
            if (doneSpinning && spinSpeed <= 0)
            {
                counter += Time.deltaTime;
            }
            // UpdateSelectedReward resets counter, so any label change restarts the wait of
            // delayToGetItem seconds.
            if (counter > delayToGetItem && gaveReward == false && doneSpinning)
            {
                WandaGivesItem();
                gaveReward = true;
            }

            if (gaveReward)
            {
                finalCounter += Time.deltaTime;
                // With the default of one second, the wheel returns to normal one second after the
                // item is given.
                if (finalCounter > delayAfterGiving)
                {
                    gaveReward = false;
                    finalCounter = 0;
                    ReturnToNormal();
                }
            }
        }
	}


    private void ReturnToNormal()
    {
        print("returning spinner to off position");
        // The walls were already moved back in WandaGivesItem; this moves the wanda object back.
        wanda.GetComponent<OnOffLerp>().ChangePosition(false);

        doneSpinning = false;
        finalCounter = 0;
        counter = 0;
    }


    private void Spin()
    {

        // Speed never rises here, so once it is zero or below the wheel stays still until
        // SpinTheWheel(0) sets a new speed.
        if (spinSpeed > 0)
        {
            if(spinPhase == 1){
                spinSpeed -= spinFriction * Time.deltaTime;
            }
            Vector3 spinToApply = new Vector3(0,0,spinSpeed);
            // spinSpeed is in degrees per second about z, scaled by the frame time.
            transform.Rotate(spinToApply*Time.deltaTime);

            // Accumulates the degrees turned, so a tick sounds every tickTime degrees; with 3 and
            // 300 degrees per second that is 100 ticks a second, slowing as friction acts.
            tickCounter += Time.deltaTime * spinSpeed;
            if (tickCounter >= tickTime)
            {
                tickCounter = 0;
                AudioManager.Play(tickSound, transform.position);
            }
        }
    }


    public void SpinTheWheel(int whichPhase)
    {
        if (whichPhase == 0)
        {
            //spin the whole shabang
            gaveReward = false;
            // Int Random.Range yields -50 to 99, so an initial speed of 500 starts between 450 and
            // 599.
            spinSpeed = initSpinSpeed + UnityEngine.Random.Range(-50,100);
            spinPhase = 0;
            wallScript.ChangePosition(true);
            doneSpinning = false;
        }

        if (whichPhase == 1) //give reward
        {
            // Only the first call after a start takes effect, so repeated stop requests don't
            // spawn more particles or restart the slowdown.
            if (doneSpinning == false && spinPhase == 0)
            {
                doneSpinning = true;
                spinPhase = 1;
                Instantiate(spinParticle, transform.position, Quaternion.identity);
            }
        }

    }

    void UpdateSelectedReward()
    {
        counter = 0;
        textScript.text = memReward;
    }

    private void FindSelection()
    {

        usableAngle = transform.eulerAngles.z;
        if (usableAngle > 360)
        {
            usableAngle = transform.eulerAngles.z - 360;
            transform.eulerAngles = new Vector3(0,0,usableAngle);
        }

        if (usableAngle < 0)
        {
            usableAngle = 360 - transform.eulerAngles.z;
            transform.eulerAngles = new Vector3(0,0,usableAngle);
        }
        // An angle exactly on a boundary matches no range and keeps the previous selection; where
        // ranges overlap, the later index wins.
        for (int i = 0; i < rewardAngles.Length; i++)
        {

            if (usableAngle > rewardAngles[i].x && usableAngle < rewardAngles[i].y)
            {
                currentReward = EnumToString(allRewards[i]);
                currentEnumReward = allRewards[i];
                // The label and counter reset only on a change, so on a stopped wheel counter
                // keeps growing.
                if (memReward != currentReward)
                {
                    memReward = currentReward;
                    UpdateSelectedReward();
                }
            }
        }
    }


    private void WandaGivesItem()
    {
        // Logs the reward label together with the whole seconds of play time.
        Singleton.logEvent("Gamble",EnumToString(currentEnumReward),Mathf.FloorToInt(Singleton.TimePlayed()));
        
        // Ink amounts scale from inkReward: with 25, ink1 gives 25, ink2 gives 50, ink3 gives 100
        // and an already unlocked campaign gives 2000, while none always gives 10.
        if (currentEnumReward == rewardType.ink1) 
        {
            rewardToGive = inkBlob;
            CreateItem(rewardToGive,inkReward);
        }

        if (currentEnumReward == rewardType.ink2) 
        {
            rewardToGive = inkBlob;
            CreateItem(rewardToGive,inkReward*2);

        }

        if (currentEnumReward == rewardType.ink3) 
        {
            rewardToGive = inkBlob;
            CreateItem(rewardToGive,inkReward*4);

        }

        if (currentEnumReward == rewardType.none) 
        {
            rewardToGive = inkBlob;
            CreateItem(rewardToGive, 10);        

        }

        if (currentEnumReward == rewardType.gun) 
        {
            // Weapons, noses and wings come from the first unowned entry in list order; when all
            // are owned, the helper spawns ink worth inkReward*4 and returns null, which
            // AddItemToSingleton ignores.
            rewardToGive = GiveRandomItem(Singleton.allWeapons, Singleton.weaponInventory);
            AddItemToSingleton(rewardToGive);

        }

        if (currentEnumReward == rewardType.nose) 
        {
            rewardToGive = GiveRandomItem(Singleton.allNoses, Singleton.noseInventory);
            AddItemToSingleton(rewardToGive);

        }

        if (currentEnumReward == rewardType.wing) 
        {
            rewardToGive = GiveRandomItem(Singleton.allWings, Singleton.wingInventory);
            AddItemToSingleton(rewardToGive);
        }

        if (currentEnumReward == rewardType.campaign)
        {
            if (Singleton.campaignUnlocked)
            {
                rewardToGive = inkBlob;
                CreateItem(rewardToGive, inkReward*80);

            }
            else
            {
                UnlockTheCampaign();
            }

        }
        if (currentEnumReward == rewardType.goldenSketch)
        {
            // Golden sketches are compared by name against the trophy list, and the 500 sparks are
            // added whether or not an unowned sketch remains.
            rewardToGive = GiveRandomItem(goldenSketches, Singleton.trophyList);
            AddItemToSingleton(rewardToGive);
        }
        // Moves the walls back to where they were before SpinTheWheel(0), and phase 2 stops the
        // friction step.
        wallScript.ChangePosition(false);


        spinPhase = 2;
    }

    private void AddItemToSingleton(GameObject whichItem)
    {

        if (whichItem != null)
        {
            if (singletonScript != null)
            {
                // Items that carry ItemActual are stored as trophies; all others are stored as
                // ordinary items.
                if (whichItem.GetComponent<ItemActual>())
                {
                    singletonScript.AddTrophy(whichItem);
                }
                else
                {
                    singletonScript.AddItem(whichItem);
                }
            }


            Texture2D displayIcon;
            // The popup icon comes from the first of WeaponScript, Item or ItemActual found,
            // checked in that order; an object with none of them shows no popup.
            if (whichItem.GetComponent<WeaponScript>())
            {
                displayIcon = whichItem.GetComponent<WeaponScript>().icon;
                theDropGUI.ItemPopup("You got a thing!", displayIcon.name);
            }

            else if (whichItem.GetComponent<Item>())
            {
                displayIcon = whichItem.GetComponent<Item>().icon;
                theDropGUI.ItemPopup("You got a thing!", displayIcon.name);
            }

            else if (whichItem.GetComponent<ItemActual>())
            {
                displayIcon = whichItem.GetComponent<ItemActual>().icon;
                theDropGUI.ItemPopup("You got a thing!", displayIcon.name);
            }

        }
    }

    private void UnlockTheCampaign()
    {

        print("unlocking campaign!");
        Singleton.UnlockCampaign();
        // The popup uses the campaign key texture's name as its icon.
        theDropGUI.ItemPopup("Unlocked Campaign!!", campaignKey.name);
    }

    private void CreateItem(GameObject whichItem)
    {
        print(whichItem.name);
        Instantiate(whichItem, this.transform.position, Quaternion.identity);


    }

    /// <summary>
    /// The prefab needs an ItemActual component, whose sparkValue sets how much the spawned pickup
    /// is worth.
    /// </summary>
    private void CreateItem(GameObject whichItem,int newSparkValue)
    {
        GameObject theObj = Instantiate(whichItem, this.transform.position, Quaternion.identity) as GameObject;
        theObj.GetComponent<ItemActual>().sparkValue = newSparkValue;
    }

    /// <summary>
    /// Used for golden sketches, whose ownership is tracked by name rather than by object.
    /// </summary>
    private GameObject GiveRandomItem(List<GameObject> listAll, List<string> listAcquired)
    {
        int length = listAll.Count;
        if (currentEnumReward == rewardType.goldenSketch)
        {
            Singleton.sparks += 500;

            for (int i = 0; i < length; i++)
            {
                if (listAcquired.Contains(listAll[i].name))
                {
                    continue;
                }
                else
                {
                    print(listAll[i].name + " was selected");
                    return listAll[i];
                }
            }
        }
        rewardToGive = inkBlob;
        CreateItem(rewardToGive, inkReward*4);
        return null;
    }

    private GameObject GiveRandomItem(List<GameObject> listAll, List<GameObject> listAcquired)
    {
        int length = listAll.Count;
        if (currentEnumReward == rewardType.gun || currentEnumReward == rewardType.wing || currentEnumReward == rewardType.nose)
        {
            for (int i = 0; i < length; i++)
            {
                if (listAcquired.Contains(listAll[i]))
                {
                    continue;
                }
                else
                {
                    print(listAll[i].name + " was selected");
                    return listAll[i];
                }
            }
        }
        rewardToGive = inkBlob;
        CreateItem(rewardToGive, inkReward*4);
        return null;
    }


    /// <summary>
    /// Gives the labels shown on the text mesh and written to the log; the ink labels use the same
    /// multipliers as WandaGivesItem, and an unlisted value gives null.
    /// </summary>
    string EnumToString(rewardType thisReward)
    {

        if (thisReward == rewardType.gun)
        {
            return "New Weapon!";
        }

        if (thisReward == rewardType.ink1)
        {
            return string.Empty + inkReward + " Ink";
        }

        if (thisReward == rewardType.ink2)
        {
            return string.Empty + (inkReward *2) + " Ink";
        }

        if (thisReward == rewardType.ink3)
        {
            return string.Empty + (inkReward *4) + " Ink!";
        }

        if (thisReward == rewardType.none)
        {
            return "10 Ink...";
        }

        if (thisReward == rewardType.nose)
        {
            return "New Nose!";
        }

        if (thisReward == rewardType.wing)
        {
            return "New Wing!";
        }

        // The unlock state is checked each time, so after the campaign unlocks the same slot reads
        // as 80 times inkReward in ink.
        if (thisReward == rewardType.campaign)
        {
            if (Singleton.campaignUnlocked)
            {
                return string.Empty + (inkReward *80) + " Ink!";

            }
            else
            {
                return "Campaign Unlocked!";
            }
        }

        if (thisReward == rewardType.goldenSketch)
        {
            return "New Golden Sketch!";
        }
        return null;
    }


}
