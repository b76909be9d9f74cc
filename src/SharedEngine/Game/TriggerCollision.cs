/*
 * Drives a trigger from physics trigger callbacks on its collider. Until IsOverDelayTime reports
 * true, objects entering and leaving only update m_reservedVisitors; after that, they go through
 * AddVisitor and RemoveVisitor. Unity raises these callbacks only when a Rigidbody is involved,
 * which RequireComponent guarantees.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;

namespace SharedEngine.Game
{
	[AddComponentMenu("")]
	[RequireComponent(typeof(Rigidbody))]
	public abstract class TriggerCollision : Trigger
	{
		protected Collider m_collider = null;

		internal override void PreAwake()
		{
			m_triggerMove = GetComponent<TriggerMove>();
			m_collider = GetComponent<Collider>();
		}
		
		internal override void PostAwake()
		{
		}
		
		public void OnTriggerEnter(Collider collider)
		{
			if(false == IsOverDelayTime())
			{
				m_reservedVisitors.Add(collider.gameObject);
				return;
			}
			
			GameObject visitor = collider.gameObject;
			AddVisitor(visitor);
		}

		public void OnTriggerExit(Collider collider)
		{
			if(false == IsOverDelayTime())
			{
				m_reservedVisitors.Remove(collider.gameObject);
				return;
			}
			
			GameObject visitor = collider.gameObject;
			RemoveVisitor(visitor);
		}
	}
}
