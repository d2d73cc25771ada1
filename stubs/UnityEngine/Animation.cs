// Stand-in for the Unity engine's legacy Animation, AnimationState and AnimationClip (engine not available
// here): nothing is sampled; a state's time runs by deltaTime * speed and a clip plays for its length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 5
	}

	public enum AnimationPlayMode
	{
		Stop = 0,
		Queue = 1
	}

	public class AnimationClip : Object
	{
		float clipLength;
		// Once (or Default) stops at the end; Loop, PingPong and ClampForever play on.
		public WrapMode wrapMode;

		// Clips are assets: the host makes them (there are no animation files here).
		public AnimationClip (string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		// Seconds.
		public float length {
			get { return clipLength; }
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal string stateName;
		internal bool playing;
		float stateTime;
		float stateSpeed = 1f;

		AnimationState ()
		{
		}

		internal AnimationState (AnimationClip clip, string name)
		{
			this.clip = clip;
			stateName = name;
		}

		public string name {
			get { return stateName; }
		}

		// Seconds into the clip.
		public float time {
			get { return stateTime; }
			set { stateTime = value; }
		}

		// 1 is normal, 0 holds, negative plays backwards.
		public float speed {
			get { return stateSpeed; }
			set { stateSpeed = value; }
		}

		public float length {
			get { return clip != null ? clip.length : 0f; }
		}

		// Whether the clip plays on past its end.
		internal bool PlaysOn {
			get {
				WrapMode w = clip != null ? clip.wrapMode : WrapMode.Default;
				return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever;
			}
		}

		internal void Begin ()
		{
			stateTime = 0f;
			playing = true;
		}

		internal void End ()
		{
			stateTime = 0f;
			playing = false;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip defaultClip;
		// In the order the clips were added, as the enumerator gives them.
		List<AnimationState> states = new List<AnimationState> ();
		// Names waiting for every playing state to finish (QueueMode.CompleteOthers).
		List<string> queued = new List<string> ();

		// The default clip, played by Play() and on Start.
		public AnimationClip clip {
			get { return defaultClip; }
			set {
				defaultClip = value;
				if (value != null && this [value.name] == null)
					AddClip (value, value.name);
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states)
					if (s.playing)
						return true;
				return false;
			}
		}

		public AnimationState this [string name] {
			get {
				foreach (AnimationState s in states)
					if (s.stateName == name)
						return s;
				return null;
			}
		}

		// Adds a clip under a name (a state of that name gets the new clip).
		public void AddClip (AnimationClip clip, string newName)
		{
			AnimationState s = this [newName];
			if (s != null)
				s.clip = clip;
			else
				states.Add (new AnimationState (clip, newName));
		}

		public int GetClipCount ()
		{
			return states.Count;
		}

		public bool IsPlaying (string name)
		{
			AnimationState s = this [name];
			return s != null && s.playing;
		}

		public bool Play ()
		{
			if (defaultClip == null)
				return false;
			return Play (defaultClip.name, AnimationPlayMode.Stop);
		}

		public bool Play (string animation)
		{
			return Play (animation, AnimationPlayMode.Stop);
		}

		// Stop: the other clips stop; Queue: starts once the playing ones have finished; Mix: plays
		// beside them. A clip already playing goes on from where it is.
		public bool Play (string animation, AnimationPlayMode mode)
		{
			AnimationState s = Find (animation);
			if (s == null)
				return false;
			if (mode == AnimationPlayMode.Queue) {
				PlayQueued (animation, QueueMode.CompleteOthers);
				return true;
			}
			if (mode == AnimationPlayMode.Stop) {
				queued.Clear ();
				foreach (AnimationState o in states)
					if (o != s && o.playing)
						o.End ();
			}
			s.playing = true;
			return true;
		}

		// CompleteOthers: starts from the beginning once every playing clip has finished (at once if
		// none plays); PlayNow: starts from the beginning now.
		public AnimationState PlayQueued (string animation, QueueMode queue)
		{
			AnimationState s = Find (animation);
			if (s == null)
				return null;
			if (queue == QueueMode.PlayNow || !isPlaying)
				s.Begin ();
			else
				queued.Add (animation);
			return s;
		}

		public void Rewind ()
		{
			foreach (AnimationState s in states)
				s.time = 0f;
		}

		public IEnumerator GetEnumerator ()
		{
			return new List<AnimationState> (states).GetEnumerator ();
		}

		AnimationState Find (string animation)
		{
			AnimationState s = this [animation];
			if (s == null)
				Debug.LogWarning ("The animation state " + animation + " could not be played because it couldn't be found!");
			return s;
		}

		// The default clip plays by itself.
		void Start ()
		{
			if (defaultClip != null && !isPlaying)
				Play ();
		}

		void Update ()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in states) {
				if (!s.playing)
					continue;
				s.time += dt * s.speed;
				if (s.PlaysOn)
					continue;
				if ((s.speed > 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))
					s.End ();
			}
			if (queued.Count > 0 && !isPlaying) {
				AnimationState next = this [queued [0]];
				queued.RemoveAt (0);
				if (next != null)
					next.Begin ();
			}
		}
	}
}
