/*
 * Orders MonoBehaviours by ascending world z position only, ignoring x and y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DistanceSorter<T> : IComparer<T> where T : MonoBehaviour
{
	public int Compare( T rhs, T lhs )
	{
		if( rhs.transform.position.z < lhs.transform.position.z ) {
			return -1;
		}
		else if( rhs.transform.position.z > lhs.transform.position.z ) {
			return 1;
		}
		return 0;
	}
}
