using UnityEngine;

namespace SharedEngine.Cameras
{

	[AddComponentMenu( "CalsaNex/Camera/PlatformerCameraScroll" )]

	public sealed class PlatformerCamera : MonoBehaviour
	{
		public Transform m_target;

		public float m_springiness = 4f;
		public float m_distance = 30.0f;
		public Vector3 m_offset = Vector3.zero;
		public Vector3 m_targetPosition = Vector3.zero;
		public BoxCollider cameraBounds;

		public Transform Target { get { return m_target; } set { m_target = value; } }
		public Vector3 TargetPosition { get { return m_targetPosition; } set { m_targetPosition = value; } }
		public BoxCollider Bounds { get { return cameraBounds; } set { cameraBounds = value; } }
		public float Distance { get { return m_distance; } set { m_distance = value; } }

		private Transform myTransform;

		// 타겟을 한번에 셋팅해 줍니다.
		public void SetTargetAtOnce( Transform target )
		{
			Target = target;

			// Snaps the camera straight to the clamped goal instead of easing; myTransform is set
			// in Start, so this must not run before Start.
			myTransform.position = GetGoalPosition();
		}

		/// <summary>
		/// Goal is the target, or the stored position when there is no target, pulled back along
		/// the camera's forward axis by m_distance.
		/// </summary>
		private Vector3 GetGoalPosition()
		{
			Vector3 goalPosition = Vector3.zero;
			if( null == m_target ) {
				goalPosition = m_targetPosition - myTransform.forward * m_distance;
			}
			else {
				goalPosition = m_target.position - myTransform.forward * m_distance;
			}

			// bound 범위안으로 움직이도록 합니다.
			// camera 는 object 위치에서 controlligness 와 distance 값을 이용하여 이동되므로 object 위치에서 계산하여 이동시키려고 합니다.
			// object 가 Bound 양끝에 있을 때의 camera 의 rect view 를 각각 구해서 Bound 양끝을 넘지 않도록 조정하려고 합니다.
			if( null != cameraBounds ) {
				Vector3 beforePosition = myTransform.position;
				// The camera is moved to the goal for a moment so the viewport corners are
				// measured from there, and then moved back.
				myTransform.position = goalPosition;
				Vector3 clostParentWorldPosition = cameraBounds.ClosestPointOnBounds( myTransform.position ); //z축 뷰의 창 크기를 계산하기 위해 필요합니다.
				float distanceFromParentToCamera = clostParentWorldPosition.z - myTransform.position.z; // 부모에서 카메라의 z값

				// Viewport 에 비치는 world point 를 구합니다.
				// camera 가 어떤 지점에 있든 간에 z축으로 부모 object 와 멀어진 CameraDistance 만큼만큼 z축으로 떨어져 있다고 가정하고 월드상의 viewport 크기를 구합니다.
				// 현재 camera 의 예상 위치에서 Viewport의 Rect.
				Vector3 VpBottomLeftPosition = camera.ViewportToWorldPoint( new Vector3( 0, 0, distanceFromParentToCamera ) );
				Vector3 VpTopRightPosition = camera.ViewportToWorldPoint( new Vector3( 1, 1, distanceFromParentToCamera ) );
				myTransform.position = beforePosition; //다시 옮기기 전의 본디 위치로 돌립니다.

				// camera 가 카메라 boundary 의 끝을 넘지 않게 합니다.
				float xDist = cameraBounds.bounds.min.x - VpBottomLeftPosition.x;
				float xDist2 = cameraBounds.bounds.max.x - VpTopRightPosition.x;

				// The left edge is checked first; the right edge is corrected only when the left
				// one fits. If the bounds are narrower than the view, the left edge wins.
				if( 0 < xDist ) {
					goalPosition.x += xDist;
				}
				else {
					if( 0 >= xDist2 ) {
						goalPosition.x += xDist2;
					}
				}

				float yDist = cameraBounds.bounds.max.y - VpTopRightPosition.y;
				float yDist2 = cameraBounds.bounds.min.y - VpBottomLeftPosition.y;
				// The top edge is checked first, and the bottom edge is corrected only when the
				// top one fits.
				if( 0 > yDist ) {
					goalPosition.y += yDist;
				}
				else {
					if( 0 < yDist2 ) {
						goalPosition.y += yDist2;
					}
				}
			}

			return goalPosition;
		}

		public void Start()
		{
			myTransform = transform;
			m_targetPosition = myTransform.position;
		}

		public void LateUpdate()
		{
			Vector3 newPosition = GetGoalPosition() + m_offset;

			// 타겟과 이동한 포지션에서 lerp.
			newPosition = Vector3.Lerp( myTransform.position, newPosition, Time.deltaTime * m_springiness );

			// 최종 포지션 적용.
			myTransform.position = newPosition;
		}
	}
}
