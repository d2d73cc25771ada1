/*
 * Makes any object carrying Ammunition that collides with this one call DestroySelf(false).
 */
using UnityEngine;

public class KillAmmo : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.GetComponent<Ammunition>())
        {
            other.gameObject.GetComponent<Ammunition>().DestroySelf(false);
        }
    }
}
