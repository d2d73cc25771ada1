using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays every clip of its Animation one after another, in the order the Animation lists them.
/// </summary>
public class AnimationControl : MonoBehaviour {

	public void PlayAllClipsQueued () {
		// The names are read first: queuing adds states to the Animation being walked.
		List<string> clipNames = new List<string>();
		foreach (AnimationState state in animation) {
			clipNames.Add(state.name);
		}
		foreach (string clipName in clipNames) {
			animation.PlayQueued(clipName, QueueMode.CompleteOthers);
		}
	}
}
