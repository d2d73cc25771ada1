using UnityEngine;

/// <summary>
/// Scrolls the credits by moveSpeed units a second (set and stopped by the menus).
/// </summary>
public class CreditScroller : MonoBehaviour {

	public Vector3 moveSpeed;

	void Update () {
		transform.position += moveSpeed * Time.deltaTime;
	}
}
