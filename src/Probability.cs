/*
 * Picks a random item with a chance proportional to its integer rate. Add, Remove and Clear keep
 * m_totalRate equal to the sum of stored rates, and ThrowDice uses that sum as its upper bound.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared.UnityDebug;



public sealed class Probability
{
	private Dictionary< object, int > m_probabilityMap = new Dictionary<object,int>();

	private int m_totalRate = 0;
	
	public void Add( object item , int rate )
	{
		// Non-positive rates are ignored, so only Remove takes an item out.
		if( rate <= 0f )
			return;

		if( m_probabilityMap.ContainsKey(item) )
		{
			m_totalRate -= m_probabilityMap[item];

			m_probabilityMap[item] = rate ;

			m_totalRate += rate ;
		}
		else
		{
			m_probabilityMap.Add(item, rate);
			
			m_totalRate += rate ;	
		}
	}
	
	public void Remove( object item )
	{
		if( false == m_probabilityMap.ContainsKey(item) )
			return;

		m_probabilityMap.Remove(item);

		m_totalRate = 0;
		foreach( KeyValuePair<object, int> kvp in m_probabilityMap )
		{
			m_totalRate += kvp.Value ;
		}
	}

	public void Clear()
	{
		m_probabilityMap.Clear();
		m_totalRate = 0 ;
	}

	public T ThrowDice<T>()
	{
		// Rates A=1 and B=3 give a total of 4. A draw of 2.5 misses A's span [0,1) and lands in
		// B's [1,4). An empty map logs an error and returns default(T).
		float rand = UnityEngine.Random.Range( 0.0f , (float)m_totalRate);
		float begin= 0.0f ;

		foreach( KeyValuePair<object, int> kvp in m_probabilityMap )
		{
            if (kvp.Value == 0)
                continue;

			if( begin <= rand && rand < begin + kvp.Value )
			{
				return (T)kvp.Key;
			}

			begin += kvp.Value;
		}

		Log.Error("여기 오면안되요...!");
		return default(T) ;
	}
}
