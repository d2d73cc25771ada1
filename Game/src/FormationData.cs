/*
 * Holds a formation's wave range and the top, right and bottom points the wave director picks
 * enemy positions from.
 */
using UnityEngine;
using System.Collections.Generic;

public class FormationData : ScriptableObject {
	
	public int firstAppears;
	public int lastAppears;
	public string name;
	public int maxAmount;
	public List<Vector3> topPositions;
	public List<Vector3> rightPositions;
	public List<Vector3> botPositions;
	public int [] importances;
}
