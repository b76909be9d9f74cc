/*
 * Flies a pooled missile from its owner toward a target GameObject, steering and speeding up each
 * frame. OnInitialize places it and sets its starting heading, and OnUse resets its speed and
 * elapsed time. Update homes in and moves it, and when it comes close enough it asks the target
 * script whether to stop. OnRestore turns off the component and its object, so Update stops
 * running.
 */
using UnityEngine;

namespace SharedEngine.Game
{
	public class TargetTriggerMissile : TargetTrigger 
	{
		#region TargetTrigger Member

		/// <summary>
		/// Initialize될 때 호출되는 함수
		/// </summary>
		/// <param name="parameters">초기화 인자</param>
		internal override void OnInitialize(params object [] parameters)
		{
			if(null == parameters)
			{
				return;
			}

			#region Parameters
			// 0 : owner GameObject	- Shoot 시전자
			// 1 : target GameObject	- Shoot 대상
			// 2 : parameters int[]		- Func에 전달될 인자들
			// 3 : position Vector3		- 현재 포지션
			#endregion

			m_owner = parameters[0] as GameObject;
			m_target = parameters[1] as GameObject;

			// Index 0 must be a GameObject and index 2 an int[]. The start position is the owner's
			// position unless a fourth argument supplies one.
			int[] Parameters = (int[])parameters[2];
			Vector3 Position = m_owner.transform.position;

			if(4 == parameters.Length)
			{
				Position = (Vector3)parameters[3];
			}

			if(0 != m_scriptName.Length)
			{
				m_targetScript = CreateTargetScript(m_scriptName);
			}

			transform.position = Position;
			m_targetScript.OwnerObject = m_owner;
			m_targetScript.TargetObject = m_target;
			m_targetScript.Parameters = Parameters;
			m_targetScript.TargetTrigger = this;

			Vector3 fromTarget = (Position - transform.position);
			fromTarget.Normalize();
			
			switch(m_startDirection)
			{
			case StartDirection.Up:
				m_rotation = Quaternion.LookRotation(m_owner.transform.up);
				break;
				
			case StartDirection.Down:
				m_rotation = Quaternion.LookRotation(-m_owner.transform.up);
				break;
				
			case StartDirection.Forward:
				m_rotation = Quaternion.LookRotation(m_owner.transform.forward);
				break;
				
			case StartDirection.Back:
				m_rotation = Quaternion.LookRotation(-m_owner.transform.forward);
				break;
				
			case StartDirection.Random:
				fromTarget = UnityEngine.Random.onUnitSphere;
				m_rotation = Quaternion.LookRotation(fromTarget);
				break;
				
			}

			// A rotation with zero Euler angles, such as the Quaternion.identity left when no case
			// matches, keeps the transform's current rotation.
			if(Vector3.zero != m_rotation.eulerAngles)
			{
                transform.rotation = m_rotation;
			}
		}

		/// <summary>
		/// Use될 때 호출되는 함수
		/// </summary>
		protected override void OnUse()
		{
			// Doing 액션을 호출한다..
			m_targetScript.OnBegin();

			enabled = true;
			gameObject.SetActive(true);

			// Speed and elapsed time restart on every use, so acceleration and the turn blend
			// begin again with each launch.
			m_speed = m_startSpeed;

			//Missile Property
			m_elapsedTime = 0.0f;
		}

		/// <summary>
		/// Restore될 때 호출되는 함수
		/// </summary>
		protected override void OnRestore()
		{
			// Done 액션 호출한다.
			m_targetScript.OnEnd();

			enabled = false;
			gameObject.SetActive(false);
		}

		#endregion

		#region Monobehavior member 
		public void Reset()
		{
		}

		/// <summary>
		/// Update 
		/// </summary>
		public void Update()
		{
			// Speed grows linearly. With a start speed of 10 and an acceleration of 10, it is 15
			// after half a second.
			m_speed += m_accelator * Time.deltaTime;

			m_elapsedTime += Time.deltaTime;

			if(null != m_target)
			{
				m_targetPosition = m_target.transform.position;

				Vector3 fromTargetPos = m_targetPosition - transform.position;

				Vector3 fromTargetDir = fromTargetPos.normalized;

				Quaternion rotateToTarget = Quaternion.LookRotation(fromTargetDir);

				// t reaches 1 after m_rotationTime seconds. Because m_rotation is overwritten with
				// the result each frame, each blend starts from the last heading rather than the
				// launch heading.
				float t = Mathf.Clamp(m_elapsedTime / m_rotationTime, 0.0f, 1.0f);

				Quaternion myRotation = Quaternion.Slerp(m_rotation, rotateToTarget, t);

				if(Vector3.zero != myRotation.eulerAngles)
				{
                    transform.rotation = myRotation;

					m_rotation = transform.rotation;
				}

				transform.position = transform.position + transform.forward * m_speed * Time.deltaTime;
			}
			else
			{
				// With no target, the missile flies straight, and the distance check below still
				// uses the last recorded target position.
				transform.position = transform.position + transform.forward * m_speed * Time.deltaTime;
			}

			Vector3 d = transform.position - m_targetPosition;

			float distance = d.magnitude;

			if(m_minDistance >= distance)
			{
				//Done 함수 체크 갖다가 target이 바꼈는지 체크한다.
				GameObject tmpTarget = m_target;

				m_targetScript.OnDoneMove();

				// OnDoneMove may change m_target. The missile is restored only if the target stays
				// the same; otherwise it keeps flying toward the new one. OnUpdate still runs
				// after this check, even on the frame of the restore.
				if(tmpTarget == m_target)
				{
					Restore();
				}
			}

			// do 함수 호출한다.

			m_targetScript.OnUpdate();
		}

		#endregion



		public float m_minDistance = 0.3f;
		public float m_accelator = 10.0f;
		public StartDirection m_startDirection = StartDirection.Random;
		public float m_rotationTime = 1.0f;
		public float m_startSpeed = 10.0f;

		Vector3 m_targetPosition = Vector3.zero;
		Quaternion m_rotation = Quaternion.identity;

		float m_speed;
		float m_elapsedTime;
	}
}
