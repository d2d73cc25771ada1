// The host's side of the physics stand-in (its own API, not the engine's): the fixed-step hook that
// moves bodies and sends contact messages, and the reset between tests.
namespace UnityEngine
{
	public static partial class EngineHost
	{
		static partial void PhysicsStep ()
		{
			Physics.Simulate (Time.fixedDeltaTime);
		}

		/// <summary>Gravity back to (0, -9.81, 0); no pair of colliders is touching.</summary>
		static partial void ResetPhysics ()
		{
			Physics.Reset ();
		}
	}
}
