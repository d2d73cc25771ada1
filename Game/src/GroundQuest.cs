using UnityEngine;

/// <summary>
/// The dialogue an NPC speaks while it gives a ground quest (English and German).
/// </summary>
public class GroundQuest : MonoBehaviour {

	public string[] questDialogue;
	public string[] questDialogue_ger;
}
