/*
 * Marks a grid cell with a flightGridCell flag; both callbacks are empty.
 */
using UnityEngine;

public class PauseGridCell : MonoBehaviour {
	
	public bool flightGridCell;
	
	void Start () {
	}
	
	void Update () {
	}
}
