/*
 * Pins the object to a fixed screen point by converting screenX and screenY to world space every
 * frame, at the main camera's distance. That distance comes from SpaceCamera in flight or PlatCam
 * outside it.
 */
using UnityEngine;

public class sparkPos : MonoBehaviour {

    float myDistance;
	public float screenX;
	public float screenY;
    Vector3 positionSet;

	// Use this for initialization
	void Start () 
    {
		if(Singleton.flight){
        	// In flight the point shifts 45 pixels left and 30 down, applied once at Start.
        	screenX -= 45.0f;
        	screenY -= 30.0f;

		}
	}
	
	// Update is called once per frame
	void Update () {
	
        if(Singleton.flight && !Singleton.customize && Camera.main != null && Camera.main.GetComponent<SpaceCamera>() != null)
        {
            myDistance = Camera.main.GetComponent<SpaceCamera>().distance;
        }
        if (!Singleton.flight && !Singleton.customize && Camera.main != null && Camera.main.GetComponent<PlatCam>() != null)
        {
            myDistance = Camera.main.GetComponent<PlatCam>().distance;
        }
        if (Camera.main != null)
        {
            SetPosition();
        }
	}

    void SetPosition()
    {
        // myDistance keeps its last value when no matching camera is found, starting at 0.
        positionSet = Camera.main.ScreenToWorldPoint(new Vector3(screenX, screenY, myDistance));
        transform.position = positionSet;
    }
}
