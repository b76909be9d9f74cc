/*
 * Pins a trigger to its owner: ResetMove picks the trigger owner's transform, or this object's own
 * when there is no owner, and LateUpdate copies that position every frame.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Trigger/Move/MoveOwner")]
	public sealed class MoveOwner : TriggerMove
	{
		private Transform m_owner = null;
		private Transform m_myTransform = null;

		public override void ResetMove()
		{
			if(null != m_trigger)
			{
				if(null != m_trigger.Owner)
				{
					m_owner = m_trigger.Owner.transform;
				}
				else
				{
					m_owner = transform;
				}
			}
		}

		public void Awake()
		{
			m_trigger = GetComponent<Trigger>();
			m_myTransform = transform;
		}

		/// <summary>
		/// ResetMove must have run first; until then m_owner is null and this line throws.
		/// </summary>
		public void LateUpdate()
		{
			m_myTransform.position = m_owner.position;
		}
	}
}
