/*
 * On Awake, creates an instance of the singleton prefab at the origin and names it Singleton,
 * unless an object tagged singleton is already present.
 */
using UnityEngine;

public class Initiator : MonoBehaviour {
	public GameObject singleton;
	GameObject theSingleton;
	public static bool madeSingleton = false;

	Vector3 defaultTransform = new Vector3(0,0,0);

	void Awake () {
		if(GameObject.FindGameObjectWithTag("singleton")) {
			print ("singleton already there");
		} else {
			theSingleton = Instantiate(singleton, defaultTransform, Quaternion.identity) as GameObject;
			theSingleton.name = "Singleton";
			print ("made singleton: " + theSingleton);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
}
