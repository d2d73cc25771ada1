using UnityEngine;

public class FallingApart : MonoBehaviour {
	public float minWait = 4f;
	public float maxWait = 20f;
	private float waitTime;
	private float timer;

	// Use this for initialization
	void Start () {
		waitTime = Random.Range(minWait, maxWait);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= waitTime) {
			// Gravity stays on once the delay has passed; the assignment repeats every frame after
			// that.
			gameObject.GetComponent<Rigidbody>().useGravity = true;
		}
	}
}
