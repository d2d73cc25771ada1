/*
 * When spawned, writes the current infinite-mode wave number into a TextMesh, but only on the
 * level "infLevel".
 */
using UnityEngine;

public class WaveIndicator : MonoBehaviour {

    public GameObject myTextMesh;
    string myText;
    int currentWave;

    void OnSpawned()
    {
        SetTextToWave();
    }
    void SetTextToWave()
    {
        if (Application.loadedLevelName == "infLevel")
        {
            myTextMesh.GetComponent<TextMesh>().text = "" + Singleton.currentInfWave;
        }
    }
}
