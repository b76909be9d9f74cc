/*
 * Moves an object across the XZ plane at height zero, either along a set direction or toward a set
 * target, and clamps it to the bounds of a shared box collider. LateUpdate builds each frame's
 * offset, applies it through MoveOffset and ends target travel on arrival. The MoveRotator found
 * in Awake turns the object toward each new direction.
 */
using UnityEngine;
using Shared;
using SharedEngine;
using SharedEngine.Game;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Move/MoveControllerPlaneNormal")]
	[RequireComponent(typeof(MoveRotator))]
	public sealed class MoveControllerPlane : MoveController
	{
		/// <summary>
		/// Must be assigned before any non-zero move, because MoveOffset clamps against its bounds.
		/// </summary>
		public static BoxCollider s_movablePlane;

		bool m_isMoveToTargetPosition;

		public override Vector3 Direction			{ get { return m_direction;	}	set { m_direction = value; Vector3 direction = m_direction; direction.y = 0f; if(Vector3.zero != direction && m_isRotateToDirection) m_moveRotator.TargetRotation = Quaternion.LookRotation(direction); } }
		/// <summary>
		/// A target at the current position gives a zero direction, so nothing moves.
		/// </summary>
		public override Vector3 TargetPosition		{ get { return m_targetPosition; } set { m_isMoveToTargetPosition = true; m_targetPosition = value; m_targetPosition.y = 0f; Vector3 position = transform.position; position.y = 0f; Vector3 direction = m_targetPosition - position; Vector3 normalizedDirection = direction.normalized; Direction = normalizedDirection; } }
		public bool IsMoveToTargetPosition			{ get { return m_isMoveToTargetPosition; } }

		internal override void StartMoveEvent()   { }
		internal override void StopMoveEvent()    { }

		public override bool Raycast(Vector3 newPosition, ref Vector3 result)
		{
			result = newPosition;
			return false;
		}

		protected override void MoveOffset()
		{
			if(Vector3.zero == m_moveOffset) return;
			Vector3 position = transform.position + m_moveOffset;

			position.x = Mathf.Clamp(position.x, s_movablePlane.bounds.min.x, s_movablePlane.bounds.max.x);
			position.z = Mathf.Clamp(position.z, s_movablePlane.bounds.min.z, s_movablePlane.bounds.max.z);
			position.y = 0f;
			transform.position = position;
			m_moveOffset = Vector3.zero;
		}

		public void Awake()
		{
			m_moveRotator = GetComponent<MoveRotator>();
		}

		public void LateUpdate()
		{
			if(m_pauseTime > 0.0f)
			{
				m_pauseTime -= Time.deltaTime;
				return;
			}

			Vector3 moveOffset = Vector3.zero;
			if(Vector3.zero != m_direction)
			{
				// Speed grows by the stored force. With speed 5, force 0 and a 0.1 s frame, the
				// offset is 0.5 and the force becomes 5, so next frame the speed is 5.5.
				float moveSpeed = m_speed + m_force.x * Time.deltaTime;
				moveOffset = m_direction * moveSpeed * Time.deltaTime;
				m_force.x = moveSpeed;
			}
			AddMoveOffset(moveOffset);
			MoveOffset();

			if(m_isMoveToTargetPosition)
			{
				Vector3 position = transform.position;
				position.y = 0f;
				Vector3 direction = m_targetPosition - position;
				Vector3 normalizedDirection = direction.normalized;
				// Reaching or passing the target flips or zeroes the direction to it, so travel
				// stops.
				if(normalizedDirection != m_direction)
				{
					m_isMoveToTargetPosition = false;
					Direction = Vector3.zero;
				}
			}
		}
	}
}
