/*
 * Holds the state of one tracked touch. It records its finger ID, the touchables where it began,
 * ended and currently is, its begin, previous and current positions, and whether a drag has
 * started. Callers update the properties as input arrives.
 */
using UnityEngine;

using SharedEngine;
using SharedEngine.UI;

namespace SharedEngine.Input
{
	public sealed class
	TouchInfo
	{
		public int			FingerID
		{	get { return m_fingerId; }
			set { m_fingerId = value; }
		}
		
		public Touchable	BeginTouchable
		{	get { return m_beginTouchable; }
			set { m_beginTouchable = value; }
		}
		
		public Touchable	EndTouchable
		{	get { return m_endTouchable; }
			set { m_endTouchable = value; }
		}
		
		public Touchable	CurrentTouchable
		{	get { return m_currentTouchable; }
			set { m_currentTouchable = value; }
		}
		
		public Vector3		BeginPos
		{	get { return m_beginPos; }
			set { m_beginPos = value; }
		}
		
		public Vector3		PreviousPos
		{	get { return m_previousPos; }
			set { m_previousPos = value; }
		}
		
		public Vector3		CurrentPos
		{	get { return m_currentPos; }
			set { m_currentPos = value; }
		}
		
		public Vector3		DeltaPos
		{	get
			{
				// A zero previous position, as after Reset, counts as no earlier sample, so the
				// getter copies the current position into it. For example, previous (0,0,0) and
				// current (5,3,0) give a zero delta and leave previous at (5,3,0). Reading this
				// property can therefore change PreviousPos.
				if( m_previousPos == Vector3.zero )
				{
					m_previousPos = m_currentPos;
				}
				
				return ( m_currentPos - m_previousPos );
			} 
		}
		
		public bool			IsDragStart
		{	get { return m_isDragStart; }
			set { m_isDragStart = value; }
		}
		
		public void
		Reset()
		{
			// Reset leaves CurrentTouchable and IsDragStart unchanged.
			m_fingerId = -1;
			
			m_beginPos = Vector3.zero;
			m_previousPos = Vector3.zero;
			m_currentPos = Vector3.zero;
			
			m_beginTouchable = null;
			m_endTouchable = null;
		}
			
		private int			m_fingerId = -1;
		
		private Vector3		m_beginPos = Vector3.zero;
		private Vector3		m_previousPos = Vector3.zero;
		private Vector3		m_currentPos = Vector3.zero;

		private Touchable	m_beginTouchable;
		private Touchable	m_endTouchable;
		private Touchable	m_currentTouchable;

		private bool		m_isDragStart = false;
	}
}
