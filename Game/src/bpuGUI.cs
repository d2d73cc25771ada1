using UnityEngine;

/// <summary>
/// Base class for GUI scripts that receive UI events through UIMessage. The default UIMessage
/// ignores every event.
/// </summary>
public class bpuGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public virtual void UIMessage(GameObject theObject, string eventName)
	{
	}
}
