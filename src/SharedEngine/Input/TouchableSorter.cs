using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SharedEngine.Input
{
	//해당 클래스는 Sorting만을 목적으로 구현되어있습니다.
	//두 객체를 비교할때 큰 물체를 나중에 비교하고 그것을 리턴하도록 되어있으며
	//씬내부 컴파일 오브젝트는 비교하지 않도록 되어 있습니다.
	public class TouchableSorter : IComparer<Touchable>
	{
		//2d ui는 2d공간의 객체로 돌려 보낸다.
		//2d Object
		//오브젝트 비교 순서
		//1. 카메라와의 거리
		//2. 레이어드 depth
		
		public TouchableSorter(Camera objectCamera)
		{
			m_objectCamera = objectCamera;
		}
		
		public int Compare(Touchable rhs, Touchable lhs)
		{
			if(rhs.Type == lhs.Type && rhs.Type == TouchableType.Object)
			{
				float rhsDist = (m_objectCamera.transform.position - rhs.transform.position).magnitude;
				float lhsDist = (m_objectCamera.transform.position - lhs.transform.position).magnitude;
				
				if(rhsDist < lhsDist)
					return -1;
				else if(rhsDist > lhsDist)
					return 1;
				else
					return 0;
			}	
			else if(rhs.Type == lhs.Type && rhs.Type == TouchableType.RootUI)
			{
				//z축을 2d공간에 맞게 바꿔준다.
				if(rhs.transform.position.z < lhs.transform.position.z)
					return -1;
				else if(rhs.transform.position.z > lhs.transform.position.z)
					return 1;
				else
					return 0;
			}
			else if(rhs.Type == TouchableType.RootUI && lhs.Type == TouchableType.Object)
			{
				// Any mixed pair not UI-then-object returns 1, including other types, which can
				// give an inconsistent order.
				return -1;
			}
			else
			{
				return 1;
			}
		}
		
		private Camera m_objectCamera = null;
	}
}
