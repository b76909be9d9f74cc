/*
 * Sorts GameObjects by straight-line distance from m_currentPosition, nearest first; the first
 * argument, though named rhs, is the one that returns -1 when it is closer.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// mode list 정렬의 비교에 쓰임, 타겟과의 거리를 기준으로 정렬
/// </summary>
public sealed class DistanceCompareGameObject : IComparer<GameObject>
{
	public Vector3 m_currentPosition;

	public DistanceCompareGameObject( Vector3 position )
	{
		m_currentPosition = position;
	}


	/// <summary>
	/// From the origin, an object at 3 units compared with one at 5 returns -1, and equal distances
	/// return 0.
	/// </summary>
	public int Compare( GameObject rhs, GameObject lhs )
	{
		Vector3 toLhs = rhs.transform.position - m_currentPosition;
		float toLhsSqrt = toLhs.magnitude;

		Vector3 toRhs = lhs.transform.position - m_currentPosition;
		float toRhsSqrt = toRhs.magnitude;

		if( toLhsSqrt > toRhsSqrt ) {
			return 1;
		}
		else if( toLhsSqrt < toRhsSqrt ) {
			return -1;
		}
		return 0;
	}
}
