/*
 * Loads achievement prefabs from Resources, tracks which are unlocked, reports them to Steam and
 * shows an unlock notification. Awake builds the static name, unlocked and reported arrays in load
 * order, and steamNames, the unlocked array and the prefab list are all read with that same index.
 * An unlock is displayed by putting a name and an index at the end of the two static pending
 * lists. Update takes the newest pair, starts a five-second timer, reports the achievement and
 * spawns its prefab. OnGUI counts the timer down, slides a box in and out on mobile, and clears
 * the display so the next pending entry can be taken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AcheivementList : MonoBehaviour {

	/// <summary>
	/// Static, so every instance and other scripts share one list; each CreateLists call replaces
	/// it.
	/// </summary>
	public static List<GameObject> acheivementObjects = null;


    public GUISkin guiSkin;
    /// <summary>
    /// Vertical slide of the mobile notification box: -300 puts it fully off screen below its shown
    /// position, and 0 shows it fully.
    /// </summary>
    float yOffset = -300f;
    float guiWidth = 300f;

    //object lists
    public List<AcheivementHitBox> steamNames;
    public static string[] acheivementNames;
    public string[] googleAchievements;
    public string[] acheivementIDs;
    public static bool[] acheivementUnlocked;
    /// <summary>
    /// Set once an index is reported through ReportAcheivement, so showing the same achievement
    /// again sends nothing more.
    /// </summary>
    bool[] acheivementReported;
    /// <summary>
    /// Works with grabbedAchFromPending: that flag blocks taking another pending entry while one is
    /// shown, this one lets the prefab spawn once per display, and OnGUI resets both near the end
    /// of the timer.
    /// </summary>
    bool spawnObject = true;

    public GameObject displayArea;
    public GameObject spawnArea;

    //notification controls
    public static List<string> newAchievementsPending;
    public static List<int> achievmentIntsPending;
    bool grabbedAchFromPending = false;
    public static string newAchievementName;
    /// <summary>
    /// Seconds left on the current notification; Update sets it to 5 and OnGUI counts it down on
    /// repaint.
    /// </summary>
    public static float showTimer = 0.0f;
    public static int selectedAchievement = 0;

    //basic UI stuff
    List<string> steamAchievementNames;
    Rect achBoxRect;
    GameObject newAcheivementMesh;

    public static bool authenticated = false;
    public static bool steamChecked = false;

    // Use this for initialization

    void Awake()
    {

        newAchievementsPending = new List<string>();
        achievmentIntsPending = new List<int>();
        // CreateLists runs before SaveLoad.LoadAccount, so the arrays already exist, all false,
        // when the account loads.
        CreateLists();
        SaveLoad.LoadAccount();
    }

    /// <summary>
    /// Walks steamNames by index against acheivementUnlocked, so both must follow the load order;
    /// locked entries are skipped.
    /// </summary>
    public IEnumerator CheckSteamAchievements()
    {
		print ("Checking steam Achievements!");
		print ("This many: " +acheivementUnlocked.Length+ " Acheivements Unlocked!");

        for (int i = 0; i < steamNames.Count; i++)
        {
            if (acheivementUnlocked[i])
            {
				// Ordinary achievements report a value of 1; camp flight entries report their
				// mission name with 5 instead.
				int statValue = 1;
			
				string niceName = steamNames[i].achievementName;//parse the specific name
                if (!niceName.StartsWith("Infinite")) //the infinite survival achieve will be reported by the survival game manager
                {
		        	print (niceName + " is Unlocked!");
						
					if(steamNames[i].campFlightAchievement){
						niceName = steamNames[i].missionName;
						statValue = 5;
					}
						
    	            Singleton.steamCall.ReportSteamStats(niceName, statValue);
					print ( niceName+ " Is acheived.");
					// Spaces the Steam reports half a second apart, one per unlocked entry.
					yield return new WaitForSeconds(0.5f);
				}
            }

        }
    }

    void CreateLists()
    {
        acheivementObjects = new List<GameObject>();
        Object[] ach_array = Resources.LoadAll("acheivements");

        // All three arrays get the loaded asset count, so any index is valid for each of them and
        // for acheivementObjects.
        acheivementNames = new string[ach_array.Length];
        acheivementUnlocked = new bool[ach_array.Length];
        acheivementReported = new bool[ach_array.Length];
        int counter = 0;

        foreach (Object ach in ach_array)
        {
            // An asset of any other type in the folder makes this cast throw InvalidCastException.
            acheivementObjects.Add((GameObject)ach);
            acheivementNames[counter] = acheivementObjects[counter].name;
            acheivementUnlocked[counter] = false;
	        counter++;
        }
		print ("Ach Object Array size = " + acheivementObjects.Count);
    }
	
    void ReportAcheivement(int index)
    {
        // The flag is set before the Steam call, so each index is sent at most once until
        // CreateLists runs again; names starting with "Infinite" are never sent from here.
        if (acheivementReported[index] || acheivementNames[index].StartsWith("Infinite"))
        {
            return;
        }
        acheivementReported[index] = true;
        if (steamNames[index].campFlightAchievement)
        {
            Singleton.steamCall.ReportSteamStats(steamNames[index].missionName, 5);
        }
        else
        {
            Singleton.steamCall.ReportSteamStats(acheivementNames[index], 1);
        }
    }

    int FindIndexOfAchID(string achID)
    {
        return 0;
    }

    void OnGUI()
    {
        if (showTimer > 0.0f)
        {

            // OnGUI runs for every GUI event, so the timer and the slide advance only on the
            // repaint, once a frame.
            if (Event.current.type == EventType.Repaint)
            {
                showTimer -= Time.deltaTime;
                // The timer starts at 5, so the box rises during roughly the first two seconds; at
                // 300 units a second it takes one second to go from -300 to 0.
                if (showTimer > 3.0f && yOffset < 0.0f)
                {
                    yOffset += Time.deltaTime * 300;
                }
                // In the last second it drops back at the same speed.
                if (showTimer < 1.0f && yOffset > -300.0f)
                {
                    yOffset -= Time.deltaTime * 300;
                }
            }

            if (GUI.skin != guiSkin)
            {
                GUI.skin = guiSkin;
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // At yOffset -300 the box top is at Screen.height + 100, off screen; at 0 it sits
                // 200 pixels above the bottom edge.
                achBoxRect = new Rect(Screen.width - guiWidth, Screen.height - 200 - yOffset, guiWidth, 120);
                GUI.Box(achBoxRect, "achievement unlocked: " + newAchievementName, "dialogue");
            }
            // Between 0.2 and 0 seconds the display is cleared; once the timer reaches 0 the whole
            // block stops running.
            if (showTimer < 0.2f)
            {
                Destroy(newAcheivementMesh);
                grabbedAchFromPending = false;
                spawnObject = true;
            }
        }
    }

    void Update()
    {

        // Waits one second after the level loads; steamChecked is static, so the coroutine starts
        // only once unless the flag is cleared.
        if (Time.timeSinceLevelLoad > 1.0f && !steamChecked)
        {
            StartCoroutine(CheckSteamAchievements());
            steamChecked = true;
        }

        if ((newAchievementsPending != null) && (newAchievementsPending.Count > 0) && !grabbedAchFromPending)
        {
            // The newest entry is taken first, so entries queued together show in reverse order.
            newAchievementName = newAchievementsPending[newAchievementsPending.Count - 1];
            print("set achievement " + newAchievementName + " to current active");
            selectedAchievement = achievmentIntsPending[achievmentIntsPending.Count - 1];
            // Remove deletes the first equal value, so with duplicate entries it may drop an
            // earlier copy rather than the one just read.
            newAchievementsPending.Remove(newAchievementName);
            achievmentIntsPending.Remove(selectedAchievement);
            grabbedAchFromPending = true;
            showTimer = 5.0f;
        }

        // Spawning happens in the first 0.1 seconds of the timer; spawnObject limits it to one
        // spawn per display.
        if (showTimer > 4.9f && spawnObject)
        {
            print("achievement is being displayed " + acheivementObjects[selectedAchievement]);
            ReportAcheivement(selectedAchievement);
            spawnArea.animation.Play();
            newAcheivementMesh = Instantiate(acheivementObjects[selectedAchievement], spawnArea.transform.position, acheivementObjects[selectedAchievement].transform.rotation) as GameObject;
            newAcheivementMesh.transform.parent = spawnArea.transform;
            spawnObject = false;
        }

    }
}
