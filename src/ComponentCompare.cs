using System;
using UnityEngine;
public class ComponentCompare
{
	/// <summary>
	/// 컴포넌트 이름으로 정렬
	/// </summary>
	/// <returns>이름의 비교 결과입니다.</returns>
	/// <param name="lhs">Lhs.</param>
	/// <param name="rhs">Rhs.</param>
	public static int CompareComponentByName<T>( T lhs, T rhs ) where T : MonoBehaviour
	{
		return lhs.name.CompareTo( rhs.name );
	}
}
