// Stand-in for the Unity engine's AudioClip, AudioSource and AudioListener (engine not available here): no
// sound is made; a source plays its clip for the clip's length, in real (unscaled) time times the pitch.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float clipLength;

		// Clips are assets: the host makes them (there are no sound files here).
		public AudioClip (string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		// Seconds.
		public float length {
			get { return clipLength; }
		}
	}

	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		// Master volume 0..1.
		public static float volume {
			get { return masterVolume; }
			set { masterVolume = Mathf.Clamp01 (value); }
		}

		// While true every source holds its place.
		public static bool pause { get; set; }

		internal static void ResetStatics ()
		{
			masterVolume = 1f;
			pause = false;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float sourceVolume = 1f;
		float sourcePitch = 1f;
		int sourcePriority = 128;
		// Play position: a copy made by Instantiate does not go on playing.
		[NoClone] bool playing;
		[NoClone] float position;
		[NoClone] float lastRealtime;

		public float volume {
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01 (value); }
		}

		// Playback speed; 1 is normal.
		public float pitch {
			get { return sourcePitch; }
			set { sourcePitch = value; }
		}

		// 0 is the most important, 256 the least.
		public int priority {
			get { return sourcePriority; }
			set { sourcePriority = Mathf.Clamp (value, 0, 256); }
		}

		// Play position in seconds.
		public float time {
			get { return position; }
		}

		public bool isPlaying {
			get { return playing; }
		}

		// Starts the clip from the beginning (again if it was playing).
		public void Play ()
		{
			if (clip == null)
				return;
			playing = true;
			position = 0f;
			lastRealtime = Time.realtimeSinceStartup;
		}

		public void Stop ()
		{
			playing = false;
			position = 0f;
		}

		// A disabled source, or one on an inactive object, stops.
		void OnDisable ()
		{
			Stop ();
		}

		void Update ()
		{
			float now = Time.realtimeSinceStartup;
			float elapsed = now - lastRealtime;
			lastRealtime = now;
			if (!playing || AudioListener.pause)
				return;
			if (clip == null) {
				Stop ();
				return;
			}
			position += elapsed * sourcePitch;
			if (position < clip.length)
				return;
			if (loop && clip.length > 0f)
				position = position % clip.length;
			else
				Stop ();
		}
	}
}
