using UnityEngine;

public class LoopAround : MonoBehaviour 
{

	/// <summary>
	/// Wrap bounds in world units; each axis jumps to the opposite edge once it crosses one.
	/// </summary>
	public float maxX;
	public float minX;
	public float maxY;//points at which a background jumps back after slowing down
	public float minY;
	

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	// Each check uses the position left by the checks before, so a move across two edges wraps
	// both axes in one frame.
	if(transform.position.y > maxY)
		{
			transform.position = new Vector3(transform.position.x,minY,transform.position.z);
			print(gameObject.name+" has looped top-to-bottom");
		}
		
		if(transform.position.y <minY)
		{
			transform.position = new Vector3(transform.position.x,maxY,transform.position.z);
			print(gameObject.name+" has looped bottom-to-top");
		}
		
		if(transform.position.x <minX)
		{
			transform.position = new Vector3(maxX,transform.position.y,transform.position.z);
			print(gameObject.name+" has looped left-to-right");
		}
		if(transform.position.x >maxX)
		{
			transform.position = new Vector3(minX,transform.position.y,transform.position.z);
			print(gameObject.name+" has looped right-to-left");
		}
	}
}
