// Stand-in for the Unity engine's MeshFilter, Light, ParticleEmitter, ParticleSystem and TextMesh (engine
// not available here): components that keep what is set on them; no light, particle or text is drawn.
namespace UnityEngine
{
	public enum LightShadows
	{
		None = 0,
		Hard = 1
	}

	public class MeshFilter : Component
	{
		Mesh filterMesh;

		// With no mesh assigned a new empty one is made and kept, as the engine does.
		public Mesh mesh {
			get {
				if (filterMesh == null)
					filterMesh = new Mesh ();
				return filterMesh;
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public LightShadows shadows = LightShadows.None;
	}

	// The legacy particle emitter's settings; no particles are made.
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float angularVelocity;
		public Vector3 worldVelocity;
		public Vector3 rndVelocity;
	}

	// No particles are made: the system only knows whether it plays and how many it holds.
	public class ParticleSystem : Component
	{
		internal bool playing;
		internal int particleCount;

		public void Play ()
		{
			playing = true;
		}

		// Emission stops; what was emitted stays until Clear.
		public void Stop ()
		{
			playing = false;
		}

		public void Clear ()
		{
			particleCount = 0;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
