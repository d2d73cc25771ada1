/*
 * Acts as a trigger volume: when an object tagged Player enters, a coroutine eases the main
 * camera's rotation and its PlatCam distance and offset toward this trigger's configured values.
 * If resetAngleOnExit is set, the camera's values at entry are saved and eased back when the
 * player leaves. Each entry stops this component's running transitions before starting a new one.
 */
using UnityEngine;
using System.Collections;

public class CamAngle : MonoBehaviour {

	public Vector3 newAngle;
	public Vector2 offset; 
	public float transitionSeconds = 1f;
	public float newDist = 30;
	public bool resetAngleOnExit;
	Vector3 oldEuler;
	float oldDistance;
	Vector3 oldOffset;
	float step;


	void OnTriggerEnter(Collider other)
	{
		if(other.transform.tag == "Player")
		{
			// Stops an unfinished exit transition so that two coroutines do not both write to the
			// camera.
			StopAllCoroutines();
			if(resetAngleOnExit)
			{
				// Captured before the transition starts; re-entering mid-transition saves the
				// partly moved values instead.
				oldEuler = Camera.main.transform.eulerAngles;
				oldDistance = Camera.main.GetComponent<PlatCam>().distance;
				oldOffset = Camera.main.GetComponent<PlatCam>().offSet;
			}
			print("adjusting camera");
			StartCoroutine(MoveToNewAngle (newAngle, newDist, offset));
		}
	}

	IEnumerator MoveToNewAngle(Vector3 euler, float distance, Vector3 offset)
	{
		step = 0f;
		Vector3 cameraAngle = Camera.main.transform.eulerAngles;
		float cameraDistance = Camera.main.GetComponent<PlatCam>().distance;
		Vector3 cameraOffset = Camera.main.GetComponent<PlatCam>().offSet;
		while (step < 1f)
		{
		    Camera.main.transform.eulerAngles = Vector3.Lerp(cameraAngle, euler, step);
		    Camera.main.GetComponent<PlatCam>().distance = Mathf.Lerp(cameraDistance, distance, step);
		    Camera.main.GetComponent<PlatCam>().offSet = Vector3.Lerp(cameraOffset, offset, step);
		    // transitionSeconds acts as a rate: 1 finishes in about one second and 2 in about half
		    // a second.
		    step += transitionSeconds * Time.deltaTime;
		    yield return 0; 
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.transform.tag == "Player" && resetAngleOnExit)
		{
			// No StopAllCoroutines runs here, so an entry transition still in progress keeps
			// running alongside this one.
			StartCoroutine(MoveToNewAngle (oldEuler, oldDistance, oldOffset));
		}
	}
}
