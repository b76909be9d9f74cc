	/*
	 * Each late frame, the camera moves toward a goal point set back by m_distance along its own
	 * forward axis from the target transform, or from m_targetPosition when no transform is set.
	 * When a bounds box is assigned, GetGoalPosition briefly moves the camera to that point to
	 * measure the view's world edges, then pushes the x coordinate so the view stays inside the
	 * box. LateUpdate adds m_offset, keeps the current z and eases toward the goal. Start caches
	 * the transform that every other method uses.
	 */
	using UnityEngine;
	using SharedEngine.Game;

	// UIManager.cs 랑 함께 사용 할 수 없다. 
	namespace SharedEngine.Cameras
	{
			[AddComponentMenu("CalsaNex/Camera/LODCameraScroll")]
			public sealed class LODCameraScroll : MonoBehaviour {
				public float			m_springiness 	= 4.0f;
				public float			m_distance		= 15.0f;
				public Vector3			m_offset 		= Vector3.zero;
				
				public Transform		m_target		= null;
				public BoxCollider		m_cameraBounds	= null;
				public Vector3			m_targetPosition= Vector3.zero;
				
				public CameraShaker		m_cameraShaker	= null;
				
				public Transform Target
				{ 
					get { return m_target; } 
					set { m_target = value; }
				}
				
				public Vector3 TargetPosition
				{ 
					get { return m_targetPosition; } 
					set { m_targetPosition = value; } 
				}

				public BoxCollider Bounds
				{ 
					get { return m_cameraBounds; } 
					set { m_cameraBounds = value; }
				}
				
				public float Distance 
				{ 
					get { return m_distance; }
					set { m_distance = value; }
				}
				
				private Transform myTransform = null;
				
				public void SetTargetAtOnce(Transform target)
				{
					Target = target;
					// Places the camera on the goal at once, without the offset, the z lock or the
					// easing that LateUpdate applies.
					myTransform.position = GetGoalPosition();
				}

				private Vector3 GetGoalPosition()
				{
					Vector3 goalPosition = Vector3.zero;
					
					// update the position.
					if (null == m_target) {
						goalPosition = m_targetPosition - myTransform.forward * m_distance;
					}
					else {
						goalPosition = m_target.position - myTransform.forward * m_distance;
					}
					
					// Checks the boundary..!
					if (null != m_cameraBounds){
						// ViewportToWorldPoint reads the camera's current transform, so the camera
						// is placed at the goal for the measurement and restored afterwards.
						Vector3 prevPosition		= myTransform.position;
						
						// goalPosition will be calculated with the following codes.
						myTransform.position  		= goalPosition;		// 입력할 위치.
						
						Vector3 closetPoint 		= m_cameraBounds.ClosestPointOnBounds(myTransform.position);
						Vector3 diff				= closetPoint - myTransform.position;
						
						float 	distance			= diff.magnitude;
						
						// These are the world corners of the view at a depth equal to the distance
						// to the nearest point of the box.
						Vector3 min					= camera.ViewportToWorldPoint( new Vector3( 0, 0, distance ) );
						Vector3 max					= camera.ViewportToWorldPoint( new Vector3( 1, 1, distance ) );
						
						// Revert Position.					
						myTransform.position		= prevPosition;
						
						// Example: the box starts at x 0 and the view's left edge is at -2, so x1
						// is 2 and the goal moves 2 to the right. The left side is checked first,
						// so it wins if the view is wider than the box.
						float x1					= m_cameraBounds.bounds.min.x - min.x;
						float x2					= m_cameraBounds.bounds.max.x - max.x;
						
						if (x1 > 0) {
							goalPosition.x			+= x1;
						}
						else if (x2 < 0) {
							goalPosition.x			+= x2;
						}
					}

					return goalPosition;
				}
				
				// Shake.. ! 
				public void Shake(string shakeName)
				{
					if (null != m_cameraShaker) {
						m_cameraShaker.Shake(shakeName);
					}
				}
				
				public void Start()
				{
					myTransform		   = transform;
					// With no target transform, the goal starts at the camera's own position, set
					// back by m_distance.
					m_targetPosition   = myTransform.position;
				}
				
				public void LateUpdate()
				{
					Vector3 goalPosition = GetGoalPosition();
					
					// Offset.. !!
					goalPosition		 += m_offset;
					goalPosition.z		= this.transform.position.z;	// Z 밑 좌표를 틀리게 해놓았을 경우, 이걸 해주지 않으면 앞으로 오는 현상이 발생한다. 
					
					// The factor is deltaTime times springiness. At 0.016 times 4, or 0.064, the
					// camera covers about 6% of the remaining gap each frame. Vector3.Lerp clamps
					// factors above 1, so the camera snaps.
					goalPosition = Vector3.Lerp(myTransform.position, goalPosition, Time.deltaTime * m_springiness);
					
					myTransform.position = goalPosition;
				}
			}
	}
