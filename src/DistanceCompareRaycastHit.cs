/*
 * Orders raycast hits nearest first by the distance from m_currentPosition to each hit's transform
 * position, not to hit.point, so two hits on one object always compare equal.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class DistanceCompareRaycastHit : IComparer<RaycastHit>
{
	public Vector3 m_currentPosition;

	public DistanceCompareRaycastHit( Vector3 position )
	{
		m_currentPosition = position;
	}


	/// <summary>
	/// The first argument is named rhs, but the result is still ascending: the closer first
	/// argument yields -1.
	/// </summary>
	public int Compare( RaycastHit rhs, RaycastHit lhs )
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
