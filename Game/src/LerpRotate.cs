using UnityEngine;

public class LerpRotate : MonoBehaviour 
{
	
	public float desiredRot;
    float currentRot;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Time.timeScale > 0)
        {
            // Compares the quaternion z component, not the Euler angle, against desiredRot.
            currentRot = transform.rotation.z;

            if ((Mathf.Abs(currentRot - desiredRot)) > .02f)
            {
                // Rotation step is three times the remaining gap, so it slows as it nears the
                // target.
                Vector3 temp = new Vector3(0,0,(desiredRot-currentRot)*3);
                transform.Rotate(temp);
            }
        }		
	}
}
