/*
 * Shows every object in myGO only while an object with the same name as otherTrigger is inside
 * this trigger. It hides them at start and again when that object leaves.
 */
using UnityEngine;

public class ActivateGameObject : MonoBehaviour
{
	public GameObject[] myGO;
	public GameObject otherTrigger;
	
	void Start ()
	{
		ToggleGameObject(false);
	}
	
	void OnTriggerEnter(Collider other)
	{		
		if(other.gameObject.name == otherTrigger.gameObject.name)
		{
			ToggleGameObject(true);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.name == otherTrigger.gameObject.name)
		{
			ToggleGameObject(false);
		}
	}
	
	void ToggleGameObject (bool enabled)
	{
		foreach (GameObject item in myGO)
		{
			item.SetActiveRecursively(enabled);
		}
	}
}
