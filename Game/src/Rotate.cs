using UnityEngine;

/// <summary>
/// Spins its object by rotateSpeed degrees a second about each local axis while enabled.
/// </summary>
public class Rotate : MonoBehaviour {

	public Vector3 rotateSpeed;

	void Update () {
		transform.Rotate(rotateSpeed * Time.deltaTime);
	}
}
