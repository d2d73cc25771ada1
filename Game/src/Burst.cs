using UnityEngine;

/// <summary>
/// The campaign key of the unlock cutscene: on the BurstKey animation event it bursts, leaving
/// its burst effects where it was and hiding itself (the camera may still follow its transform).
/// </summary>
public class Burst : MonoBehaviour {

	public GameObject[] burstEffects;

	public void BurstActions () {
		foreach (GameObject effect in burstEffects) {
			Instantiate(effect, transform.position, effect.transform.rotation);
		}
		foreach (Renderer part in GetComponentsInChildren<Renderer>()) {
			part.enabled = false;
		}
	}
}
