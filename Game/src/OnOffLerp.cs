using UnityEngine;

/// <summary>
/// Slides its object (local position) between offPosition and onPosition, easing lerpSpeed of the
/// way each second. It starts heading for offPosition.
/// </summary>
public class OnOffLerp : MonoBehaviour {

	public Vector3 offPosition;
	public Vector3 onPosition;
	public float lerpSpeed;

	private bool isOn;

	public void ChangePosition (bool on) {
		isOn = on;
	}

	void Update () {
		Vector3 goal = isOn ? onPosition : offPosition;
		transform.localPosition = Vector3.Lerp(transform.localPosition, goal, lerpSpeed * Time.deltaTime);
	}
}
