using UnityEngine;

/// <summary>
/// Moves a spawned prop (or the final sheet) toward -x at movementSpeed units a second, tinted
/// newColor. A colour with no alpha is not set, and the prop keeps its own.
/// </summary>
public class assetMover : MonoBehaviour {

	public Color newColor;
	public float movementSpeed;

	// Start, not Awake: SpawnScript sets newColor right after Instantiate.
	void Start () {
		if (newColor.a > 0) {
			foreach (Renderer part in GetComponentsInChildren<Renderer>()) {
				part.material.color = newColor;
			}
		}
	}

	void Update () {
		transform.position += Vector3.left * movementSpeed * Time.deltaTime;
	}
}
