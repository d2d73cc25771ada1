// Stand-in for NGUI's UITweener (the UI library is not available here): the base of the tweens; while enabled it moves a factor from 0 to 1 (or back) over duration seconds of real time, so it also runs while the game is paused, then stops and sends callWhenFinished to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {

	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	[SerializeField] float mFactor = 0f;
	[SerializeField] bool mForward = true;
	float mLastTime;

	// Applies the tween at factor (0 = from, 1 = to).
	protected abstract void Sample (float factor);

	void OnEnable () {
		mLastTime = Time.realtimeSinceStartup;
	}

	void Update () {
		float now = Time.realtimeSinceStartup;
		float delta = now - mLastTime;
		mLastTime = now;

		float step = (duration > 0f) ? delta / duration : 1f;
		mFactor += mForward ? step : -step;
		bool finished = false;
		if (mFactor >= 1f) {
			mFactor = 1f;
			finished = mForward;
		} else if (mFactor <= 0f) {
			mFactor = 0f;
			finished = !mForward;
		}
		Sample(mFactor);

		if (finished) {
			// Disabled first, so that a receiver may play it again.
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Runs the tween toward to (forward) or back toward from, from where it is now.
	public void Play (bool forward) {
		mForward = forward;
		enabled = true;
	}

	// Puts the tween back at the start of its direction.
	public void Reset () {
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}
}
