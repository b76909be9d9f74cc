/*
 * Casts a ray each physics step from this object along a local direction and keeps the set of hit
 * objects, except the owner, as visitors: new hits are added and visitors no longer hit are
 * removed. OnUse resets a cast counter, and once it reaches the configured count the trigger
 * restores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SharedEngine.Game
{
	[AddComponentMenu("CalsaNex/Trigger/TriggerRay")]
	public sealed class TriggerRay : Trigger
	{
		public Vector3	m_direction
			= Vector3.zero;
		public float	m_distance;
		/// <summary>
		/// Number of casts before Restore runs; zero disables the limit.
		/// </summary>
		public int		m_rayCastingCount
			= 1;
						
		private int		m_rayCastedCount;

		protected override void OnUse()
		{
			// Restarts the cast count for each use.
			m_rayCastedCount = 0;
			base.OnUse();
		}

		internal override void PreAwake()
		{
		}
		internal override void PostAwake()
		{
		}

		internal Vector3 Direction
		{
			get
			{
				return m_direction;

			}
			set
			{
				m_direction		= value;
			}
		}

		internal float Distance
		{
			get
			{
				return m_distance;
			}
			set
			{
				m_distance		= value;
			}
		}

		internal int RayCastingCount
		{
			get
			{
				return m_rayCastingCount;
			}
			set
			{
				m_rayCastingCount	= value;
			}
		}

		public void FixedUpdate()
		{
			Vector3	direction
				= transform.TransformDirection(m_direction);

			RaycastHit[]	hits
				= Physics.RaycastAll(transform.position, direction, m_distance);
			Array.Sort(hits, new DistanceCompareRaycastHit(transform.position));
			m_rayCastedCount ++;
			foreach(RaycastHit hit in hits)
			{
				GameObject	hitObj
					= hit.collider.gameObject;

				if(null != Owner && Owner.gameObject == hitObj)
				{
					continue;
				}
				AddVisitor(hitObj);
			}

			//	Remove old visitor.
			List<GameObject>	removeList
				= new List<GameObject>();
			foreach(GameObject visitor in m_visitors)
			{
				// Visitors missing from this step's hits are collected and removed after the loop,
				// so m_visitors is not altered while being enumerated.
				int	ret = Array.FindIndex(
					hits,
					delegate(RaycastHit rhs)
					{
						return rhs.collider.gameObject == visitor;
					});
				if(-1 == ret)
				{
					removeList.Add(visitor);
				}
			}
			removeList.ForEach(
				delegate(GameObject rhs)
				{
					RemoveVisitor(rhs);
				});
			if(0 != m_rayCastingCount)
			{
				// With a count of 3, Restore runs on the third FixedUpdate after OnUse.
				if(m_rayCastedCount >= m_rayCastingCount)
				{
					Restore();
				}
			}
		}

		public void OnDrawGizmos()
		{
			Gizmos.color	= Color.red;
			// TransformPoint also applies the transform's scale to the end point.
			Vector3	direction
				= transform.TransformPoint(m_direction * m_distance);
			Gizmos.DrawLine(transform.position, direction);
		}
	};
};
