using UnityEngine;

/// <summary>
/// Empty component; it only exists to be attached.
/// </summary>
public class EventList : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
