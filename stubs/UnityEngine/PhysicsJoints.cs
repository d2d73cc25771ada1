// Stand-in for the Unity engine's HingeJoint and JointMotor (engine not available here): no joint
// solver; a hinge whose motor is on spins its Rigidbody about the hinge axis at the motor's speed.
using System;

namespace UnityEngine
{
	public struct JointMotor
	{
		/// <summary>The speed the motor drives toward, in degrees per second.</summary>
		public float targetVelocity;

		/// <summary>Most torque the motor may use (there is no inertia to spend it on here).</summary>
		public float force;

		/// <summary>When set, the motor only speeds the hinge up and never brakes it.</summary>
		public bool freeSpin;
	}

	public class HingeJoint : Component
	{
		Vector3 hingeAxis = new Vector3 (1f, 0f, 0f);
		JointMotor hingeMotor;
		bool motorOn;

		public bool useMotor {
			get { return motorOn; }
			set { motorOn = value; }
		}

		public JointMotor motor {
			get { return hingeMotor; }
			set { hingeMotor = value; }
		}

		/// <summary>Each fixed step, before bodies move: the motor sets the spin about the hinge axis to its target.</summary>
		internal void Drive ()
		{
			Rigidbody body = GetComponent<Rigidbody> ();
			float length = hingeAxis.magnitude;
			if (!motorOn || body == null || length == 0f)
				return;
			Vector3 worldAxis = transform.TransformDirection (hingeAxis / length);
			float target = (float)(hingeMotor.targetVelocity * Math.PI / 180.0);
			Vector3 spin = body.angularVelocity;
			float current = spin.x * worldAxis.x + spin.y * worldAxis.y + spin.z * worldAxis.z;
			bool faster = target >= 0f ? current > target : current < target;
			if (hingeMotor.freeSpin && faster)
				return;
			body.angularVelocity += worldAxis * (target - current);
		}
	}
}
