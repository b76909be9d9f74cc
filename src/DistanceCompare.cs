using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders components by straight-line distance from a fixed point, nearest first.
/// </summary>
public sealed class DistanceCompare<T> : IComparer<T> where T : Component
{
	public Vector3 m_currentPosition;

	public DistanceCompare( Vector3 position )
	{
		m_currentPosition = position;
	}


	/// <summary>
	/// mode list 정렬의 비교에 쓰임, 타겟과의 거리를 기준으로 정렬
	/// </summary>
	/// <returns>The compare.</returns>
	/// <param name="lhs">Lhs.</param>
	/// <param name="rhs">Rhs.</param>
	public int Compare( T lhs, T rhs )
	{
		Vector3 toLhs = lhs.transform.position - m_currentPosition;
		// This is the actual distance, not its square; it gives the same order, but the square
		// root is computed each time.
		float toLhsSqrt = toLhs.magnitude;

		Vector3 toRhs = rhs.transform.position - m_currentPosition;
		float toRhsSqrt = toRhs.magnitude;

		if( toLhsSqrt < toRhsSqrt ) {
			return -1;
		}
		else if( toLhsSqrt > toRhsSqrt ) {
			return 1;
		}
		return 0;
	}
}
