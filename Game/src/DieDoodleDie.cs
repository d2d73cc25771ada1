using UnityEngine;

//This script is used in the main menu for Slipstreamer to destroy the player and the object pool
//with every Start call. It is used to make the title screen transition between touch and main menu!
public class DieDoodleDie : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only the two menu scenes clear these; any other scene keeps the player, audio object and
		// pooled instances alive.
		if(Application.loadedLevelName == "menu" || Application.loadedLevelName == "menu_touch")
		{
			GameObject doodle = GameObject.FindGameObjectWithTag("Player");
			GameObject audioObject = GameObject.Find("AudioObject(Clone)");
			if(doodle != null)
			{
				DestroyImmediate(doodle);
				// Cleared with the player so the flag does not report a player that no longer
				// exists.
				Singleton.spawnedDoodle = false;
			}

			if(audioObject != null)
			{
				DestroyImmediate(audioObject);
			}

			// Throws if no pool named "SinglePool" is registered when the menu loads.
			PoolManager.Pools["SinglePool"].DespawnAll();
		}
	}
}
