/*
 * Draws an IMGUI pause menu and a startup settings menu, and pauses or resumes game time and
 * audio. Start picks the button strings for English or German. While paused, OnGUI eases the page
 * height and vertical offset toward targets, opens a centred group, draws the page chosen by
 * currentPage, then closes the group and draws the back button outside it. Each page sets
 * heightPercent, which the next OnGUI call turns into the target height. Both Pause overloads set
 * pause and audio and reset softHeight: one toggles and restores a saved time scale, the other
 * sets the scale directly.
 */
using UnityEngine;
using ProtoSerializer;
using ProtoBuf;
using System.Security.Cryptography;

public class PauseMenu : MonoBehaviour
{

    public GUISkin guiSkin;
    public bool devBuild;
    
    /// <summary>
    /// Target page height in pixels, recomputed from heightPercent on each paused GUI call.
    /// </summary>
    public int mainMenuHeight = 600;
   
	
	public bool startupMenu;
    public Color inactiveColor;
    public Vector2[] mainMenuPositions;
	public Vector2[] mainMenuSizes;
    /// <summary>
    /// menuOffsetY is the target vertical shift of the page group; softOffsetY is the eased value
    /// actually drawn.
    /// </summary>
    float menuOffsetY = 0;
    float softOffsetY = 0;

    /// <summary>
    /// Eased page height; both Pause overloads reset it to 0, so the page grows open each time.
    /// </summary>
    public int softHeight;
    /// <summary>
    /// Fraction of the screen height the current page aims for; each page sets its own value.
    /// </summary>
    private float heightPercent = 0.9f;
    /// <summary>
    /// Time scale restored when Pause() unpauses; it is only updated while time is running.
    /// </summary>
    private float savedTimeScale = 1.0f;

    /// <summary>
    /// Page.None has no case in OnGUI and falls to the default, which switches to Main.
    /// </summary>
    enum Page { None, Main, Options, Score, Quit }

    //some variables for the trophy viewer
    public GameObject trophyViewer;
    GameObject newTrophyViewer;
    Texture[] trophyTexContent;
    string[] trophyStrings;
    Rect rect;
    Rect textureRect;
    Rect trophyBarRect;
    public string[] controlsNames;
    public string[] controlsNames_ger;
    public string[] mouseControlNames;
    public string[] mouseControlNames_ger;
    public string[] keyControlNames;
    public string[] keyControlNames_ger;
    public string[] qualityNames_ger;
    public string qualityString_ger;
    public string resString_ger;
    string[] qualityNames;
    float labelPos;
    Vector2 startClick;
    Vector2 screenMiddle;
    
	


    bool pause = false;

    int actualSelection = 0;
    int selectedTrophyInt = 0;
    float menuScroll = 0.0f;
    Page currentPage;

    private string continueString;
    private string optionsString;
    private string goldenSketchString;
    private string controlsString;
    private string keyboardString;
    private string mouseString;
    private string quitString;
    private string reallyQuitString;
    private string noString;
    private string yesString;
    private string restartString;
    private string abortString;
    private string backString;
    private string volumeString;
    private string qualityString;
    private string resolutionString;
    private string resString;
    private string readyString;
    private string windowedString;
    private string applySettingsString;
    public string germanBackString;
    public string germanVolumeString;
    public string germanApplySettings;

    Vector2 menuPagePos;

    void Start()
    {
        
		// Only "english" and "german" set these strings; any other language leaves them null.
		if(Singleton.language == "english"){
	        continueString = "continue";
	        optionsString = "options";
	        goldenSketchString = "Golden Sketches";
	        controlsString = "controls";
	        keyboardString = "keyboard";
	        mouseString = "mouse";
	        quitString = "quit";
	        reallyQuitString = "Really quit?";
	        noString = "NO!";
	        yesString = "YES!";
	        restartString = "restart";
	        abortString = "abort mission";
	        backString = "back";
	        volumeString = "Volume";
			applySettingsString = "Apply Settings";
		    readyString = "Ready?";
			qualityNames = QualitySettings.names;
			qualityString = "Quality:";
		    resString = "Resolution:";
	        windowedString = "Windowed";
		}
		if(Singleton.language == "german"){
            continueString = "Fortsetzen";
            optionsString = "Optionen";
            goldenSketchString = "Goldene Skizzen";
            controlsString = "Steuerung";
            keyboardString = "Tastatur";
            mouseString = "Mauszeiger";
            quitString = "Spiel beenden";
            reallyQuitString = "Spiel beenden";
            yesString = "JA";
            noString = "NEIN";
            restartString = "Neu starten";
            abortString = "Mission abbrechen";
            backString = germanBackString;
            volumeString = germanVolumeString;
            readyString = "Bereit?";
			// The German quality names, quality and resolution labels, back, volume and apply
			// texts come from inspector fields rather than literals.
			qualityNames = qualityNames_ger;
			qualityString = qualityString_ger;
			resString = resString_ger;
            windowedString = "Fenstermodus";
            applySettingsString = germanApplySettings;
		}

    }

	
    /// <summary>
    /// Centres a width x height group on screen, shifted by softOffsetY. Integer division: a
    /// 1920x1080 screen with a 460x540 page gives x=730, y=270. Each call must be closed by
    /// GUI.EndGroup, as EndPage does.
    /// </summary>
    void BeginPage(int width, int height, string style)
    {
        menuPagePos.x = (Screen.width - width) / 2;
        menuPagePos.y = (Screen.height - height) / 2;

        GUI.BeginGroup(new Rect(menuPagePos.x, menuPagePos.y + softOffsetY, width, height));
        if (style != "none")
        {
            GUI.Box(new Rect(0, 0, width, height), string.Empty, style);

        }
        else
        {
            GUI.Box(new Rect(0, 0, width, height), string.Empty);
        }
    }

    void EndPage()
    {
        if (currentPage != Page.Main && currentPage != Page.Quit)
        {

        }
        // Closing the group first puts the back button in screen coordinates rather than page
        // coordinates.
        GUI.EndGroup();
        ShowBackButton();
    }

    void ShowBackButton()
    {
        // Hidden on the main page and during the startup menu, where the Ready button leaves the
        // menu instead.
        if (currentPage != Page.Main && !startupMenu)
        {
			// mainMenuSizes needs at least seven entries: index 5 sets this button's distance from
			// the bottom, index 6 sizes the quit button.
			Rect backRect = new Rect((Screen.width*0.1f), Screen.height - mainMenuSizes[5].y*2, 180, 50);
            if (GUI.Button(backRect, backString))
            {
                if (newTrophyViewer != null)
                {
                    // Leaving the score page destroys its trophy viewer; ScorePage creates a new
                    // one on the next visit.
                    Destroy(newTrophyViewer);
                }
                currentPage = Page.Main;
            }
        }
    }
    void ShowReadyButton()
    {
        if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.8f, 200, 80), readyString))
        {
            // Resumes time at scale 1 and clears the startup flag before loading the first level.
            Pause(1);
            startupMenu = false;
            Singleton.LoadNextLevelFromMenu("homeGarden");
        }
    }

    void MainPauseMenu()
    {
		// Uses the heightPercent left by the previous GUI call, since OnGUI sets the new value
		// after this method returns.
		mainMenuHeight = Mathf.RoundToInt(Screen.height * heightPercent);
        // A zero target lets softOffsetY ease the page back to centre after the score page moved
        // it down.
        menuOffsetY = 0;
        if (GUI.Button(new Rect(10, 10, 440, 70), continueString))
        {
            Pause(1);
        }
        if (GUI.Button(new Rect(10, 80, 440, 70), optionsString))
        {
            currentPage = Page.Options;
        }

        if (GUI.Button(new Rect(10, 150, 440, 70), goldenSketchString))
        {
            currentPage = Page.Score;
        }

        // Centred on the 460-wide page at x 230 and placed 1.3 button heights above the target
        // height: on a 1080-pixel screen at heightPercent 0.5 with a 60-high button, y = 540 - 78
        // = 462.
        if (GUI.Button(new Rect(230 - (mainMenuSizes[6].x / 2), mainMenuHeight - (mainMenuSizes[6].y * 1.3f), mainMenuSizes[6].x, mainMenuSizes[6].y), quitString))
        {
            currentPage = Page.Quit;
        }

        // Restart and abort are offered only in flight.
        if (Singleton.flight)
        {
            if (GUI.Button(new Rect(10, 230, 220, 70), restartString))
            {
                // Lives are reset before the reload, and Pause(1) then restores normal time.
                Singleton.lives = Singleton.defaultLives;
                Singleton.LoadLevel(Application.loadedLevelName);
                Pause(1);
            }
            if (GUI.Button(new Rect(230, 230, 220, 70), abortString))
            {
                Pause(1);
                // Requires a Singleton component on this same GameObject.
                this.GetComponent<Singleton>().AbortMission();
            }
        }
    }

    void ScorePage()
    {
        // A target offset of 1000 pixels slides the page group down, out of view on most screens,
        // leaving the 3D trophy viewer visible.
        menuOffsetY = 1000;

        if (newTrophyViewer == null)
        {
            // Created only when none exists, placed at z -2000.
            newTrophyViewer = Instantiate(trophyViewer, new Vector3(0, 0, -2000), Quaternion.identity) as GameObject;
        }
    }


    /// <summary>
    /// Closes the full page without its back button and opens a smaller 340x200 dialog centred in
    /// its place; OnGUI's EndPage closes the dialog and draws the back button once.
    /// </summary>
    void ShowQuitWindow()
    {

        GUI.EndGroup();
        BeginPage(340, 200, "none");
        GUI.Label(new Rect(0, 0, 340, 60), reallyQuitString, "dialogue");
        if (GUI.Button(new Rect(70, 70, 200, 60), noString))
        {
            currentPage = Page.Main;
            Pause(1);
        }
        if (GUI.Button(new Rect(70, 130, 200, 60), yesString))
        {
            Application.Quit();
        }
    }

    void ShowToolbar()
    {
		float rHeight = 30;
		float listHeight = 110;
        // The background grows with the entry count: five names at 30 pixels give a 150-pixel box.
        GUI.Box(new Rect(10, listHeight, 440, controlsNames.Length * rHeight), string.Empty, "dialogue");
		if(Singleton.language == "english"){
            MakeList(controlsNames, "blank", rHeight, 5, listHeight, 440);
		}
		if(Singleton.language == "german"){
            MakeList(controlsNames_ger, "blank", rHeight, 5, listHeight, 440);
		}

        GUI.Label(new Rect(10, 10, 440, 60), controlsString);

        Rect keyCtrlButton = new Rect(10, 60, 220, 50);
        Rect mouseCtrlButton = new Rect(230, 60, 220, 50);
        if (GUI.Button(keyCtrlButton, keyboardString))
        {
            Singleton.controls = "keyboard";
        }
        if (GUI.Button(mouseCtrlButton, mouseString))
        {
            Singleton.controls = "mouse";
        }
        // The unselected scheme is drawn in inactiveColor, and GUI.color returns to white after
        // each one so later controls are not tinted.
        if (Singleton.controls != "keyboard")
        {
            GUI.color = inactiveColor;
        }
        ShowKeysCtrl(rHeight, listHeight);
        GUI.color = Color.white;
        if (Singleton.controls != "mouse")
        {
            GUI.color = inactiveColor;
        }
		ShowMouseCtrl(rHeight, listHeight);
        GUI.color = Color.white;
        GUI.Label(new Rect(0, 270, 460, 350), string.Empty);
        // The volume, quality and resolution blocks are spaced 70 pixels apart, starting at y 270.
        ShowVolume(270);
        ShowQuality(340);
        ShowResControls(410);
    }

    void ShowKeysCtrl(float rHeight, float listHeight)
    {
        //display keyboard controls
        Rect keyboardRect = new Rect(10, 100, 300, 170);
        GUI.Box(keyboardRect," ");

		if(Singleton.language == "english"){
            // Keyboard names start at x 10 and mouse names at x 300, both 140 wide and in the same
            // rows as the control labels.
            MakeList(keyControlNames, "blank", rHeight, 10, listHeight, 140);
		}
		if(Singleton.language == "german"){
            MakeList(keyControlNames_ger, "blank", rHeight, 10, listHeight, 140);
		}
	
    }


    void ShowMouseCtrl(float rHeight, float listHeight)
    {
        //display mouse controls
        Rect mouseRect = new Rect(160, 100, 300, 170);
        GUI.Box(mouseRect, " ");

		if(Singleton.language == "english"){
        	MakeList(mouseControlNames, "blank", rHeight, 300, listHeight, 140);
		}
		if(Singleton.language == "german"){
        	MakeList(mouseControlNames_ger, "blank", rHeight, 300, listHeight, 140);
		}
    }


    /// <summary>
    /// Stacks one box per entry with row i at yPos + rHeight * i: with yPos 110 and rHeight 30 the
    /// rows start at 110, 140 and 170.
    /// </summary>
    void MakeList(string [] whichList, string listStyle, float rHeight, float xPos, float yPos, float rWidth)
    {
        Rect[] rectangles = new Rect[whichList.Length];
        for(int i = 0; i < whichList.Length; i++)
        {
            //set size of rectangles
            rectangles[i] = new Rect(xPos, yPos + (rHeight * i) , rWidth, rHeight);

            GUI.Box(rectangles[i], whichList[i], listStyle);
        }

    }

    void ShowVolume(float startY)
    {

        GUI.Label(new Rect (30,startY,440,50),volumeString, "settings");

        // Writes the global listener volume on every GUI call, so changes take effect at once with
        // no apply step.
        AudioListener.volume = GUI.HorizontalSlider(new Rect(10, startY + 50, 440, 24), AudioListener.volume, 0.0f, 1.0f);
    }


    void ShowQuality(float startY)
    {

        // The label reads qualityNames before the slider updates the index, so it shows the
        // previous call's choice; since the slider runs 0 to 4, qualityNames needs at least five
        // entries.
        GUI.Label(new Rect(30, startY, 440, 50), qualityString + " " + qualityNames[Singleton.qualitySet], "settings");

		// Rounding snaps the slider to whole levels, so 2.6 becomes 3; the level is only applied
		// by the Apply button below.
		Singleton.qualitySet = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(10, startY + 50, 440, 24), Singleton.qualitySet, 0.0f, 4.0f));
    }




    void ShowResControls(float startY)
    {

        // The label indexes Singleton.resolutions, while Apply indexes Screen.resolutions with the
        // same resSet.
        GUI.Label(new Rect(30, startY, 440, 50), resString + " " + Singleton.resolutions[Singleton.resSet], "settings");
		Singleton.resSet = Mathf.RoundToInt(GUI.HorizontalSlider(new Rect(10, startY + 50, 440, 24), Singleton.resSet, 0.0f, Singleton.resolutionCount-1));

        GUI.Label(new Rect(30, startY + 60, 440, 60), windowedString, "settings");
        Singleton.windowed = GUI.Toggle(new Rect(30, startY + 80, 300, 60), Singleton.windowed, string.Empty);

        if (GUI.Button(new Rect(10, startY+140, 440, 70), applySettingsString))
        {
            print("resetting resolution");
            QualitySettings.SetQualityLevel(Singleton.qualitySet, true);
            // Windowed on means fullscreen off.
            Screen.SetResolution(Screen.resolutions[Singleton.resSet].width, Screen.resolutions[Singleton.resSet].height, !Singleton.windowed);
        }
    }

    /// <summary>
    /// Toggles pause. At time scale 0.5, pausing saves 0.5 and sets 0; unpausing sees 0, keeps the
    /// saved 0.5 and sets 1 × 0.5. It always returns to the main page and destroys any trophy
    /// viewer.
    /// </summary>
    void Pause()
    {
		softHeight = 0;
        if (Time.timeScale > 0)
        {
            savedTimeScale = Time.timeScale;
        }
		
        currentPage = Page.Main;	
        pause = !pause;
        print("pause " + pause);
        int state = pause ? 0 : 1;
        print("Time is " + state);
        Time.timeScale = state * savedTimeScale;
        print("Saved timeScale " + savedTimeScale);
        print("Actual Time Scale " + Time.timeScale);
		// Audio pausing is skipped while the startup menu is open.
		if(!startupMenu){
        	AudioListener.pause = pause;
		}
        if (newTrophyViewer != null)
        {
            Destroy(newTrophyViewer);
        }

    }
	

    /// <summary>
    /// Sets Time.timeScale to the argument as given, not to the saved scale. 1 means unpaused; any
    /// other value, 0 included, pauses and shows the main page.
    /// </summary>
    void Pause(int timeScale)
    {
        softHeight = 0;
        print("Overload pause" + timeScale);
        if (timeScale == 1)
        {
            pause = false;
        }
        else
        {
            pause = true;
            currentPage = Page.Main;
        }
		if(!startupMenu){
        	AudioListener.pause = pause;
		}
        Time.timeScale = timeScale;
    }

    void OnGUI()
    {
        if (guiSkin)
            GUI.skin = guiSkin;

        if (pause)
        {
            //the height of the menu box needs to smooth out
			mainMenuHeight = Mathf.RoundToInt(Screen.height * heightPercent);
			// Integer division: from 0 toward 540 the first step is 27, and once the gap is under
			// 20 pixels the step becomes 0 and the height stays there. This and the offset easing
			// below run on every GUI event, not once a frame.
			softHeight += -Mathf.RoundToInt((softHeight - mainMenuHeight) / 20);
			
			
			//the height of the menu should smooth out
			softOffsetY -= (softOffsetY - menuOffsetY) / 20;

            // The cursor is made visible on every paused GUI call.
            Screen.showCursor = true;

            if (startupMenu)
            {
                ShowReadyButton();
            }

            // The page is always 460 wide; the Quit page swaps this group for its own 340x200
            // dialog.
            BeginPage(460, softHeight, "none");

            // Each case sets heightPercent after drawing, so the new target applies from the next
            // call.
            switch (currentPage)
            {
                case Page.Main:
                    MainPauseMenu();
			       heightPercent = 0.5f;
                   break;
                case Page.Options:
                    ShowToolbar();
			       heightPercent = 1.0f;
                    break;
                case Page.Score:
                    ScorePage();
			       heightPercent = 0.9f;
                    break;
                case Page.Quit:
                    ShowQuitWindow();
			       heightPercent = 0.3f;
                    break;
                default:
                    currentPage = Page.Main;
                    break;
            }

            EndPage();
        }
    }
    public void MakeStartup(string newSaveFile)
    {
        startupMenu = true;
        // startupMenu is set first so Pause(0) leaves audio running; Options is set afterwards
        // because Pause(0) switches to the main page.
        Pause(0);
        currentPage = Page.Options;
    }
    public void EndStartup()
    {
        currentPage = Page.Main;
        // Time resumes only if the startup menu was still open.
        if (startupMenu)
        {
            startupMenu = false;
            Pause(1);
        }
		print ("end startup menu from PauseMenu.cs");
    }
}
