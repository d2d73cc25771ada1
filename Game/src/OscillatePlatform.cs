using UnityEngine;

/// <summary>
/// Moves its object back and forth about where it started (local position), oscDistance either
/// way; oscSpeed is the phase speed in radians a second. Disabling it stops it where it is.
/// </summary>
public class OscillatePlatform : MonoBehaviour {

	public float oscSpeed;
	public Vector3 oscDistance;

	private Vector3 startPos;
	private float phase;

	void Start () {
		startPos = transform.localPosition;
	}

	void Update () {
		phase += oscSpeed * Time.deltaTime;
		transform.localPosition = startPos + oscDistance * Mathf.Sin(phase);
	}
}
