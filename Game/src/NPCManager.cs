/*
 * Picks which NPC to bring back after a mission scene, then spawns a copy of it. prepNPC matches
 * sceneName against each NPC's AllInteractions.missionScene and stores the match in returnNPC and
 * Singleton.lastNPC. SpawnNPC then clones returnNPC.
 */
using UnityEngine;

public class NPCManager : MonoBehaviour {
	
	public GameObject[] allNPCs;
	public GameObject returnNPC;
	public bool spawnOnReturn = false;
	public bool actualNPC = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Runs only while actualNPC is false and sets it back to true, so each reset of that flag
	/// allows one pass. The first match wins; with no match, lastNPC is cleared and spawnOnReturn
	/// is turned off.
	/// </summary>
	public void prepNPC(string sceneName) {
		print ("Prepping NPC NOW !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		if (!actualNPC) {
			actualNPC = true;
			foreach(GameObject interact in allNPCs) {
				AllInteractions IAScript = interact.GetComponent<AllInteractions>();
				if (IAScript.missionScene == sceneName) {
					Singleton.lastNPC = interact.name;
					returnNPC = interact;
					spawnOnReturn = true;
					return;
				}
			}
			Singleton.lastNPC = null;
			spawnOnReturn = false;
		}
	}
	
	/// <summary>
	/// Needs returnNPC from prepNPC; the copy is marked oneShot, and spawnOnReturn is cleared so
	/// the spawn happens once.
	/// </summary>
	public GameObject SpawnNPC(Vector3 postion) {
		print ("spawning NPC");
		GameObject newNPC = Instantiate(returnNPC, postion, Quaternion.identity) as GameObject;
		AllInteractions IAScript = newNPC.GetComponent<AllInteractions>();
		IAScript.oneShot = true;
		spawnOnReturn = false;
		
		return newNPC;
	}
}
