/*
 * Moves a Rigidbody as a trigger move. ResetMove clears its velocity, applies the gravity setting
 * and launches it with the start velocity turned into world space. FixedUpdate pushes it every
 * physics step with a force, also turned into world space, and reads the force anew each step.
 */
using SharedEngine.States;
using UnityEngine;

namespace SharedEngine.Game
{
	[RequireComponent(typeof(Rigidbody))]
	[AddComponentMenu("CalsaNex/Trigger/Move/MovePhysics")]
	public sealed class MovePhysics : TriggerMove
	{
		public Vector3 m_startVelocity = Vector3.zero;
		public bool m_useGravity = true;
		public Vector3 m_force = Vector3.zero;

		public override void ResetMove()
		{
			rigidbody.useGravity = m_useGravity;
			rigidbody.velocity = Vector3.zero;

			Vector3 startSpeed = transform.TransformDirection(m_startVelocity);
			rigidbody.velocity = startSpeed;
		}

		public Vector3 StartVelocity { set { m_startVelocity = value; } }
		public Vector3 Force { set { m_force = value; } }
		public bool UseGravity { set { m_useGravity = value; } }

		public void Update()
		{

		}

		public void FixedUpdate()
		{
			if (Vector3.zero != m_force)
			{
				Vector3 direction = transform.TransformDirection(m_force);
				rigidbody.AddForce(direction);
			}
		}


	}

}
