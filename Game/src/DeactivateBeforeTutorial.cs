/*
 * At start, deactivates this object and its children if the given tutorial, counted from 1, is
 * flagged.
 */
using UnityEngine;

public class DeactivateBeforeTutorial : MonoBehaviour {
	
	public int customizeTutorialNumber;
	
	void Start () {
		if(Singleton.customizeTutorials[customizeTutorialNumber - 1]){
			gameObject.SetActiveRecursively(false);
		}
	}
	
	void Update () {
		
	}
}
