/*
 * Keeps this object alive across the scene change while it loads Singleton.levelToLoad
 * asynchronously with gravity at zero. Afterwards it sets gravity to -150 on y and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAdd : MonoBehaviour {
	
	IEnumerator Start ()
	{
		DontDestroyOnLoad(gameObject);
		
		Physics.gravity = new Vector3(0, 0, 0);
		AsyncOperation async = Application.LoadLevelAsync(Singleton.levelToLoad);
		
		yield return async;
		Physics.gravity = new Vector3(0, -150, 0);
				
		Destroy(gameObject);
	}
}
