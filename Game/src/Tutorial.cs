using UnityEngine;

/// <summary>
/// Holds tutorial text segments set in the inspector.
/// </summary>
public class Tutorial : MonoBehaviour
{

	public string[] segments;
	
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}
}
