// Stand-in for 2D Toolkit's tk2dAnimatedSprite (the sprite library is not available here): a sprite that plays named animation clips and is drawn at a scale of its own (a negative x mirrors it). No clip data is loaded here, so a clip plays until another one is played.
using UnityEngine;

public class tk2dAnimatedSprite : MonoBehaviour {

	[SerializeField] Vector3 mScale = Vector3.one;
	string mClip;

	// Scale of the sprite's mesh; the transform is not touched.
	public Vector3 scale {
		get { return mScale; }
		set { mScale = value; }
	}

	// Starts the named clip.
	public void Play (string name) {
		mClip = name;
	}

	public bool IsPlaying (string name) {
		return mClip != null && mClip == name;
	}
}
