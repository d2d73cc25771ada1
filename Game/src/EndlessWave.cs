/*
 * Holds the endless-mode formation list and pushes it to the EndlessWaveDirector on "WaveControl".
 * LoadFormation builds the marker objects for one formation: it flattens the formation's positions
 * into one array, then instantiates maxAmount markers in that order. Each marker gets the
 * importance at the same index and is parented under this object. The gizmos draw the formation
 * box and an outline slightly wider than the camera view.
 */
using UnityEngine;
using System.Collections.Generic;  
public class EndlessWave : MonoBehaviour {
	private float boxSizeY = 1600f;
	private float boxSizeX = 1600f;
	private int ships;
	private string currentName;
	
	public List<FormationData> formationDataList;
		
	
	void OnDrawGizmos()
	{
        Camera cam = Camera.main;
        Vector3 nPos0 = cam.ScreenToWorldPoint(new Vector3(-100, 1, 700)); 
        Vector3 nPos1 = cam.ScreenToWorldPoint(new Vector3(-100, Screen.height-1, 700));
        Vector3 nPos2 = cam.ScreenToWorldPoint(new Vector3(Screen.width+100, Screen.height-1, 700));
        Vector3 nPos3 = cam.ScreenToWorldPoint(new Vector3(Screen.width+100, 1, 700));
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(transform.position, new Vector3(boxSizeX, boxSizeY, 1));
        Gizmos.color = Color.red;
        Gizmos.DrawLine(nPos0, nPos1);
        Gizmos.DrawLine(nPos1, nPos2);
        Gizmos.DrawLine(nPos2, nPos3);
        Gizmos.DrawLine(nPos3, nPos0);
	}
	
	public void UpdateDirector()
	{
		var directorObj = GameObject.Find("WaveControl");
		EndlessWaveDirector director = directorObj.GetComponent<EndlessWaveDirector>();
		director.formations = formationDataList;
	}
	
	/// <summary>
	/// The order is top, then bottom, then right, so index i in LoadFormation runs through every
	/// top position before any bottom one.
	/// </summary>
	private Vector3[] PositionSmasher(int dPos){
	List<Vector3> tempPos = new List<Vector3>();
	tempPos.AddRange(formationDataList[dPos].topPositions);
	tempPos.AddRange(formationDataList[dPos].botPositions);
	tempPos.AddRange(formationDataList[dPos].rightPositions);
	Vector3[] tListArray = tempPos.ToArray();
	return tListArray;
	}
	
	public void LoadFormation(int dPos, GameObject marker){
		GameObject instantiatedMarker;
		Vector3[] posList = PositionSmasher(dPos);
		int[] importanceList = formationDataList[dPos].importances;
		
		
	
		EndlessMarker script;
		
		// maxAmount may not exceed the combined position count or the length of importances, or
		// the indexing throws.
		for(int i=0;i<formationDataList[dPos].maxAmount;i++){
			instantiatedMarker = Instantiate(marker, posList[i],Quaternion.identity) as GameObject;
			script = instantiatedMarker.GetComponent<EndlessMarker>();
			script.importance = importanceList[i];
			instantiatedMarker.transform.parent = transform;
		}
	}
}
