/*
 * Moves a pooled trigger toward a target each frame and passes control to its script on arrival.
 * OnInitialize places it and fills the script with owner, target and int parameters. OnUse and
 * OnRestore bracket its active life with OnBegin and OnEnd.
 */
using System;
using SharedEngine;
using UnityEngine;

namespace SharedEngine.Game
{   
    public class TargetTriggerThrown : TargetTrigger
    {   
        public float                    m_speed    = 1;   
        /// <summary>
        /// 목표와 최소 거리, 충돌되었다고 가정할 목표의 근접한 거리
        /// </summary>
        public float                    m_minDistance = 0.3f;

        internal override void OnInitialize(params object[] parameters)
        {   
            if (parameters == null)
                return;

            // Expected parameters are [0] owner, [1] target, [2] an int array for the script, and
            // an optional [3] Vector3 start point. Without [3], the owner's position is used.
            m_owner      = parameters[0] as GameObject;
            m_target     = parameters[1] as GameObject;

            //화살 발사의 경우 데이터 슬롯을 통해 임펙트, 슬래쉬 이펙트에 offset을 적용하게 함
            int[] triggerParameters = (int[])parameters[2];
            Vector3 startPos = m_owner.transform.position;
            if (parameters.Length == 4)
                startPos = (Vector3)parameters[3];

            if (m_scriptName.Length != 0) 
                m_targetScript = CreateTargetScript(m_scriptName);

            // The initial heading runs from the start point toward where this object sat before
            // being moved. A zero vector leaves the previous forward in place.
            Vector3 forward = transform.position - startPos;
            forward.Normalize();
            transform.position = startPos;
            
            if (Vector3.zero != forward)
                transform.forward = forward;     

            m_targetScript.OwnerObject   = m_owner;
            m_targetScript.TargetObject  = m_target;
            m_targetScript.Parameters    = triggerParameters;
            m_targetScript.TargetTrigger = this;
        }

        protected override void OnUse()
        {
            m_targetScript.OnBegin();
            enabled = true;
            gameObject.SetActive(true);
        }

        protected override void OnRestore()
        {
            m_targetScript.OnEnd();
            enabled = false;
            gameObject.SetActive(false);
        }

        public void Reset()
        {
        }

        /// <summary>
        /// 로직 업데이트
        /// </summary>
        public void Update()
        {
            if (null == m_target)
                return;
            
            Vector3 forward = transform.forward;
            Vector3 itemCenterPos = m_target.transform.position;

            // With a collider, the aim point is the nearest point on its bounds rather than the
            // target's pivot, so arrival is measured to the surface.
            if (null != m_target.collider)
                itemCenterPos = m_target.collider.ClosestPointOnBounds(transform.position);

            forward = itemCenterPos - transform.position;            
            forward.Normalize(); 

            if (Vector3.zero != forward)
                transform.forward = forward;

            // Speed is in units per second: m_speed 10 at deltaTime 0.02 advances 0.2 units this
            // frame.
            Vector3 moveVector = forward * m_speed * Time.deltaTime;
            transform.position += moveVector;            

            Vector3 distaceVec = transform.position - itemCenterPos; 
            float distaceValue = distaceVec.magnitude;  

            if (m_minDistance >= distaceValue)
            {
                GameObject targetObject = m_target;

                // OnDoneMove may assign a new Target through the base setter. Restore runs only
                // when the target is unchanged, so a retargeted trigger keeps moving.
                m_targetScript.OnDoneMove();
                //Loop문으로 OnDoneMove가 연속 호출 될 수 있으므로, 조건설정 
                if (targetObject == m_target)
                    Restore();
            }

            m_targetScript.OnUpdate();
        }
    }	
}
