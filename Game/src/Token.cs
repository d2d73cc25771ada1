/*
 * A collectible that starts hidden, appears only on a roll of 1, and gives a token and saves when
 * an InkCollector touches it.
 */
using UnityEngine;

public class Token : MonoBehaviour {
	
	public int diceSides = 4;
	public GameObject tokenParticle = null;
	private bool canGrab = false;
	
	private Renderer render;

	// Use this for initialization
	void Start () {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			Destroy(gameObject);
		}
		render = GetComponentInChildren<Renderer>();
		collider.enabled = false;
		render.enabled = false;
		Roll();
	}
	
	void Roll ()
	{
		// Integer Random.Range excludes its maximum, so diceSides 4 yields 1 to 3, which is a
		// one-in-three chance.
		int rand = Random.Range(1,diceSides);
		print("token rolled a " + rand);
		if(rand == 1)
		{
			print("roll successful, activating token object");
			collider.enabled = true;
			render.enabled = true;
			canGrab = true;
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.transform.tag == "InkCollector" && canGrab){
			Singleton.tokens ++;
			SaveLoad.Save(Singleton.thisSaveFile);
			Instantiate(tokenParticle, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
