/*
 * Every frame, replaces the base dialogue of a sibling AllInteractions component according to
 * Singleton.farthestInfWave. RewriteDialogue applies six thresholds in call order, so the last set
 * whose wave has been reached wins.
 */
using UnityEngine;

public class ChangeDialogue : MonoBehaviour {
	
	public string[] dialogue1;
	public string[] dialogue2;
	public string[] dialogue3;
	public string[] dialogue4;
	public string[] dialogue5;
	public string[] dialogue6;
	public string[] dialogue7;
	public string[] dialogue8;
	public string[] dialogue9;
	public string[] dialogue10;
	public string[] dialogue11;
	
	public int[] wavesForDialogue;

	void Start () {
	
	}
	
	
	void Update () {
		if(GetComponent<AllInteractions>() != null){
			RewriteDialogue();
		}
	}
	
	void SetDialogue(int wave, string[] newDialogue){
		if(Singleton.farthestInfWave >= wave){
			GetComponent<AllInteractions>().baseDialogue = newDialogue;
		}
	}
	
	/// <summary>
	/// wavesForDialogue needs at least six entries; with thresholds 1, 3, 5, 7, 9, 11 and a
	/// farthest wave of 4, dialogue2 ends up in place.
	/// </summary>
	void RewriteDialogue(){
		SetDialogue(wavesForDialogue[0], dialogue1);
		SetDialogue(wavesForDialogue[1], dialogue2);
		SetDialogue(wavesForDialogue[2], dialogue3);
		SetDialogue(wavesForDialogue[3], dialogue4);
		SetDialogue(wavesForDialogue[4], dialogue5);
		SetDialogue(wavesForDialogue[5], dialogue6);

	}
	

	
	
}
