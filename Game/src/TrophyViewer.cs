/*
 * Shows the player's trophies as a horizontal row of 3D objects that a GUI slider scrolls. It
 * loads one prefab per name in Singleton.trophyList and parents each one here. Each frame it
 * scales every trophy by its distance from the viewport centre and places it from the slider value
 * and padding.
 */
using UnityEngine;

public class TrophyViewer : MonoBehaviour {

    public GUISkin guiSkin;
    public Camera trophyCam;
    public GameObject[] testingList;
    GameObject[] trophyList;
    GameObject[] trophyGameObjects;
    public float sizeOffset;
    float[] trophySizes;
    public float trophyPadding = 5;
    public float yOffset;
    public float trophyDepth = 8;
    float xOffset;
    public float maxTrophySize;
    Vector3 viewPos = Vector3.zero;
    float sliderValue;

	// Use this for initialization
	void Start () {
        BuildTrophyList();
        sliderValue = trophyPadding / 2;
	}

    void BuildTrophyList()
    {
        //build trophy slots
        trophySizes = new float[Singleton.trophyList.Count];
        // Starts the row left of the origin: 4 trophies with padding 5 give -20.
        xOffset = (Singleton.trophyList.Count) * -trophyPadding;
        trophyGameObjects = new GameObject[Singleton.trophyList.Count];
        for (int i = 0; i < Singleton.trophyList.Count; i++)
        {
            Vector3 spawnPos = new Vector3(0, 0, 0);

            // Each name loads the prefab of that name under Resources/trophies; all spawn at the
            // origin and Update places them.
            trophyGameObjects[i] = Instantiate(Resources.Load("trophies/" + Singleton.trophyList[i]), spawnPos, Quaternion.identity) as GameObject;
            trophyGameObjects[i].transform.parent = transform;

            print("instantiated trophy into " + i);
        }
    }

    void Update()
    {
        // Rebuilds when nothing was built but the list has entries; the single & evaluates both
        // sides.
        if (trophyGameObjects.Length == 0 & Singleton.trophyList.Count > 0)
        {
            BuildTrophyList();
            print("rebuilding trophy list");
        }
        if (trophyGameObjects != null)
        {
            for (int i = 0; i < trophyGameObjects.Length; i++)
            {
                viewPos = trophyCam.WorldToViewportPoint(trophyGameObjects[i].transform.position);
                // Scale peaks at the viewport centre: with sizeOffset 1, a trophy at viewport x
                // 0.5 gets 2 - 0.5 = 1.5 and one at the edge gets 0.5, clamped to 0.1 to
                // maxTrophySize.
                float distX = (1 - Mathf.Abs(0.5f - viewPos.x)) * sizeOffset * 2;
                trophySizes[i] = Mathf.Clamp(distX - 0.5f, 0.1f, maxTrophySize);
                trophyGameObjects[i].transform.localScale = new Vector3(trophySizes[i], trophySizes[i], 1);

                // The slider shifts the whole row by up to count × padding: with 4 trophies,
                // padding 5 and the starting slider value 2.5, x = -20 + 10 + 5i, giving -10, -5,
                // 0 and 5.
                float trophyX = xOffset + (sliderValue * trophyGameObjects.Length) + (trophyPadding * i);
                trophyGameObjects[i].transform.localPosition = new Vector3(trophyX, yOffset, trophyDepth);
            }
        }
    }

    void OnGUI()
    {
        GUI.skin = guiSkin;
        Rect trophyBarRect = new Rect(50, Screen.height - 150, Screen.width - 100, 60);
        // Runs from 0 to trophyPadding; Start sets it to half.
        sliderValue = GUI.HorizontalSlider(trophyBarRect, sliderValue, 0.0f, trophyPadding);
    }

}
