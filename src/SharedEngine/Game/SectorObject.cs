/*
 * Base component for objects that can belong to a Sector. Unity's Awake and Start each run a Pre
 * hook and then a Post hook that subclasses must supply, and LeaveSelf detaches the object from
 * its sector.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	public abstract class SectorObject : MonoBehaviour
	{
		#region attribute
		
		private Sector m_belongToSector = null;
		
		public Sector BelongTo
		{
			get
			{
				return m_belongToSector;
			}
			set
			{
				m_belongToSector = value;
			}
		}

		public abstract MonoBehaviour Owner
		{
			get;
		}
		
		#endregion
		
		#region Unity event
		
		public void Awake()
		{
			PreAwake();
			PostAwake();
		}
	
		public void Start()
		{
			PreStart();
			PostStart();
		}
		
		#endregion
		
		#region method
		/// <summary>
		/// Does nothing when the object has no sector; otherwise the sector removes this object
		/// first and the link is cleared afterwards, so a second call is a no-op.
		/// </summary>
		public void LeaveSelf()
		{
			if( null == m_belongToSector )
				return;
			m_belongToSector.Leave( this );
			m_belongToSector = null;
		}
		#endregion
		
		#region abstract 
		protected abstract void PreAwake();
		protected abstract void PostAwake();
		protected abstract void PreStart();
		protected abstract void PostStart();
		#endregion
	}
}
