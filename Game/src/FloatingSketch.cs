using UnityEngine;

/// <summary>
/// A floating sketch (tag "sketch") that a sketch or idea gun takes in: the gun adds fillAmt and
/// sets captured, and the captured sketch shrinks away at shrinkSpeed a second and is removed.
/// </summary>
public class FloatingSketch : MonoBehaviour {

	public bool captured;
	public float fillAmt;
	public float shrinkSpeed;

	void Update () {
		if (captured) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, shrinkSpeed * Time.deltaTime);
			if (transform.localScale == Vector3.zero) {
				Destroy(gameObject);
			}
		}
	}
}
