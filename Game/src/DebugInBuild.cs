/*
 * Attaches a component whose Start and Update do nothing.
 */
using UnityEngine;

public class DebugInBuild : MonoBehaviour {
	
	void Start ()
	{
	}
	
	void Update ()
	{
	
	}
}
