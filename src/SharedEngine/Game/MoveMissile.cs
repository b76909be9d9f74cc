/*
 * Flies a missile-like trigger forward each frame at a speed that grows by a fixed acceleration,
 * steering toward a target picked at random among objects with the trigger's target tag. Update
 * handles targeting: while there is no target it searches once per search period, and it drops a
 * target whose BelongTo has become null. LateUpdate then moves the object, turning gradually
 * toward the target or, without one, keeping the heading set by ResetMove. ResetMove reads
 * m_trigger, which Awake assigns, so Awake must run first.
 */
using Shared;
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/Trigger/Move/MoveMissile")]
	public sealed class MoveMissile : TriggerMove
	{
        private SectorObject m_target = null;
        public float m_periodicSearchTime = 1.0f;
        public float m_startSpeed = 0.0f;
        public float m_accelator = 0.0f;
        public StartDirection m_startDirection = StartDirection.Up;
        private float m_elapsedTime = 0.0f;
        private float m_speed = 0.0f;
        private Vector3 m_targetPosition = Vector3.zero;
        private Quaternion m_rotation = Quaternion.identity;

        public float StartSpeed { get { return m_startSpeed; } set { m_startSpeed = value; } }

        public float Accelator { get { return m_accelator; } set { m_accelator = value; } }

        public StartDirection StartDirection { get { return m_startDirection; } set { m_startDirection = value; } }

        /// <summary>
        /// Clearing the target makes Update begin searching again, and the first heading comes from
        /// the owner's axes when the trigger has an owner, otherwise from the missile's own axes.
        /// </summary>
        public override void ResetMove()
        {
            m_target = null;
            m_speed = m_startSpeed;

            Transform usingTransform = transform;

            if (null != m_trigger.Owner)
            {
                usingTransform = m_trigger.Owner.transform;
            }

            switch (m_startDirection)
            {
                case StartDirection.Up:
                    m_rotation = Quaternion.LookRotation(usingTransform.transform.up);
                    break;
                case StartDirection.Down:
                    m_rotation = Quaternion.LookRotation(-usingTransform.transform.up);
                    break;
                case StartDirection.Forward:
                    m_rotation = Quaternion.LookRotation(usingTransform.transform.forward);
                    break;
                case StartDirection.Back:
                    m_rotation = Quaternion.LookRotation(-usingTransform.transform.forward);
                    break;
                case StartDirection.Random:
                    m_rotation = Quaternion.LookRotation(Random.insideUnitSphere);
                    break;
            }
        }

        public void Awake()
        {
            m_trigger = GetComponent<Trigger>();
        }

        public void Update()
        {
            // 타겟팅 대상이 없다면 본다.
            if (null == m_target)
            {
                // With the default period of 1.0, a search runs once the collected time passes one
                // second. Time does not grow while a target is held, so after a target is lost the
                // next search waits a full period.
                m_elapsedTime += Time.deltaTime;

                // 본다.
                if (m_periodicSearchTime < m_elapsedTime)
                {
                    m_elapsedTime = 0.0f;

                    SectorObject target = SectorManager.InternalInstance.GetRandomObjectWithTag(m_trigger.GetTargetTag());

                    if (null != target)
                    {
                        m_target = target;
                    }
                }
            }
            // 타겟팅 대상이 있다.
            else
            {
                // 타겟팅 대상이 파기됐다. -> 새로운 타겟팅
                if (null == m_target.BelongTo)
                {
                    m_target = null;
                }
            }
        }

        public void LateUpdate()
        {
            // Speed changes linearly with time whether or not there is a target: a start speed of
            // 2 and an acceleration of 3 give 5 after one second.
            m_speed += m_accelator * Time.deltaTime;

            // 타겟팅 할 것이 있다면 씬을 옮겨다니는 문제 때문에 프레임 끝에서 연산..
            if (null != m_target)
            {
                // 태그별로 충돌체의 위치를 타겟팅할 위치로 갱신
                if (null != m_target.collider)
                {
                    // Aiming at the closest point of the collider's bounds steers toward the near
                    // side of a large target rather than its pivot.
                    m_targetPosition = m_target.collider.ClosestPointOnBounds(transform.position);
                }
                else
                {
                    m_targetPosition = m_target.transform.position;
                }

                // 타겟팅 위치와 현재 위치와의 방향
                var currentToTarget = m_targetPosition - transform.position;

                // 타겟팅 방향
                var targetForward = currentToTarget.normalized;

                // 타겟팅 방향의 로테이션
                var targetRotation = Vector3.zero == targetForward ? Quaternion.identity : Quaternion.LookRotation(targetForward);

                // 현재 회전 방향에서 급격하게 로테이션이 틀어지지 않도록 보간.
                var currentToTargetRotation = Quaternion.Slerp(m_rotation, targetRotation, Time.deltaTime);

                // Slerp uses the frame time as its fraction, so at 60 frames per second each frame
                // closes about one sixtieth of the remaining angle. A result whose Euler angles
                // are all zero is not written, and the transform keeps its previous rotation.
                if (Vector3.zero != currentToTargetRotation.eulerAngles)
                {
                    transform.rotation = currentToTargetRotation;
                }

                // Storing the actual rotation makes the next frame's Slerp start from where the
                // missile really points.
                m_rotation = transform.rotation;

                // 이동..
                transform.position = transform.position + transform.forward * m_speed * Time.deltaTime;
            }
            // 타겟팅 할 것이 없다면 대충 가자..
            else
            {
                // Without a target the heading stays the one ResetMove chose.
                transform.rotation = m_rotation;

                // 이동..
                transform.position = transform.position + transform.forward * m_speed * Time.deltaTime;
            }
        }
    }
}
