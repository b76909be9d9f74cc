using System.Collections.Generic;
using Shared.Data;

namespace SharedEngine.Game
{
	/// Class <c>DynamicProperty</c> models a dynamic container.
	///<summary>
	/// This container allocates data dynamically.
	///</summary>	
	public class DynamicProperty
	{			
		/// <summary>
		/// Reading an unknown name adds it with value 0, so a read also grows the map and never
		/// throws.
		/// </summary>
		public int
		this [string propertyName]
		{	get
			{
				if( false == m_propertyMap.ContainsKey( propertyName ) )
				{
					m_propertyMap.Add( propertyName, new DataSource<int>(0) );
				}
				
				return ( m_propertyMap[propertyName].Data );
			}
			
			set
			{
				if( false == m_propertyMap.ContainsKey( propertyName ) )
				{
					m_propertyMap.Add( propertyName, new DataSource<int>(0) );
				}
				
				m_propertyMap[propertyName].Data = value;
			}
		}
		
		/// <summary>
		/// Each value is kept as a DataSource so other code can observe individual properties.
		/// </summary>
		private Dictionary<string, DataSource<int>>		m_propertyMap = new Dictionary<string, DataSource<int>>();	// 배열처럼 사용하기 위해
	}
}
