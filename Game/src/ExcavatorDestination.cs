/*
 * Moves the excavator to excPosition at startup when test is set or when the first ground quest
 * flag is true.
 */
using UnityEngine;

public class ExcavatorDestination : MonoBehaviour {
	public bool test;
	public GameObject excavator;
	public Transform excPosition;


	// Use this for initialization
	void Start () {
		if(test) {
			MoveExcavator();
		}
		print(Singleton.groundQuests[0]);
		if(Singleton.groundQuests[0]) {
			MoveExcavator();
		}
	}

	void OpenGates() {

	}

	void MoveExcavator () {
		excavator.transform.position = excPosition.position;
	}
}
