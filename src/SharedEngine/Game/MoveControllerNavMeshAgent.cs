/*
 * Moves an object either along a set direction or along a NavMeshAgent path to a target point;
 * Vector3.down means no target. Update turns either mode into a per-frame offset through
 * AddMoveOffset, and LateUpdate hands the total to the agent's Move. Setting Direction cancels any
 * target, and setting TargetPosition starts pathing and lets the agent rotate. Pause halts the
 * agent, and Update resumes the path when the pause time runs out.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [RequireComponent(typeof(MoveRotator))]
    [RequireComponent(typeof(NavMeshAgent))]
    [AddComponentMenu("CalsaNex/Move/NavMeshAgentController")]
    public sealed class MoveControllerNavMeshAgent : MoveController
    {
        public override Vector3 Direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                // Manual direction hands rotation to MoveRotator. Any active path is dropped and
                // velocity zeroed so the agent stops heading for the old target.
                m_navMeshAgent.updateRotation = false;

                m_direction = value;
                // Zeroing y keeps motion horizontal and makes LookRotation give an upright facing.
                m_direction.y = 0;

                if( TargetPosition != Vector3.down)
                {   
                    m_navMeshAgent.velocity = Vector3.zero;

                    if (m_navMeshAgent.enabled)
                    {
                        m_navMeshAgent.Stop();
                        m_navMeshAgent.ResetPath();
                    }

                    m_targetPosition = Vector3.down;
                }

                if (m_direction != Vector3.zero && m_isRotateToDirection)
                {
                    m_moveRotator.TargetRotation = Quaternion.LookRotation(m_direction);
                }
            }
        }

        public override Vector3 TargetPosition
        {
            get
            {
                return m_targetPosition;
            }
            set
            {
                if (value == Vector3.down)
                {
                    if (m_navMeshAgent.enabled)
                    {
                        m_navMeshAgent.ResetPath();
                    }
                    m_targetPosition = Vector3.down;

                    m_navMeshAgent.updateRotation = false;
                }
                else
                {                    
                    // A request for the current position is ignored and leaves any earlier target
                    // in place.
                    if (transform.position == value)
                    {
                        return;
                    }

                    m_navMeshAgent.speed = m_speed;

                    m_targetPosition = value;

                    Vector3 vDir = m_targetPosition - transform.position;
                    vDir.y = 0;
                    vDir.Normalize();

                    m_navMeshAgent.updateRotation = true;
                    m_navMeshAgent.SetDestination(m_targetPosition);
                }
            }
        }

        /// <summary>
        /// True while a path target is set, that is, whenever m_targetPosition is not Vector3.down.
        /// </summary>
        public bool IsMoveToTargetPosiiton
        {
            get
            {
                return (m_targetPosition == Vector3.down) ? false : true ;
            }
        }

        #region Interfaces - Move

        /// <summary>
        /// While following a path, a start-move event halts the agent and the matching stop event
        /// resumes it.
        /// </summary>
        internal override void StartMoveEvent()
        {
            if( IsMoveToTargetPosiiton )
            {
                m_navMeshAgent.Stop();
            }
        }

        internal override void StopMoveEvent()
        {
            if( IsMoveToTargetPosiiton )
            {
                m_navMeshAgent.Resume();
            }
        }

        #endregion

        public override bool Raycast(Vector3 newPosition, ref Vector3 result)
        {
            bool bResult = false;

            if (m_navMeshAgent.enabled)
            {
                NavMeshHit hit;

                bResult = m_navMeshAgent.Raycast(newPosition, out hit);
                // result is overwritten whenever the agent is enabled, even if the ray was not
                // blocked. With the agent disabled, result is left as passed and false is
                // returned.
                result = hit.position;
            }

            return bResult;
        }
        
        protected override void MoveOffset()
        { 
            if( Vector3.zero == m_moveOffset )
            {
                return;
            }
            
            if (m_navMeshAgent.enabled)
            {
                m_navMeshAgent.Move(m_moveOffset);
            }

            // The offset is cleared even when the agent is disabled, so movement gathered then is
            // dropped, not deferred.
            m_moveOffset = Vector3.zero;
        }

        public override void Pause( float pauseTime )
        {
            base.Pause(pauseTime);
            m_navMeshAgent.Stop(true);
        }
        
        private void Resume()
        {
            m_pauseTime = 0;
            m_navMeshAgent.Resume();

            if (IsMoveToTargetPosiiton)
            {
                m_navMeshAgent.SetDestination(m_targetPosition);
            }
        }

        #region Actions

        public void Awake()
        {
            m_moveRotator = GetComponent<MoveRotator>();
            m_navMeshAgent = GetComponent<NavMeshAgent>();

            // Rotation stays off until a target is set; the agent drives rotation only while
            // following a path.
            m_navMeshAgent.updateRotation = false;

            m_navMeshAgent.acceleration = 1000f;
            m_navMeshAgent.angularSpeed = 360f * 4f;
            
            m_navMeshAgent.autoBraking = true;
            m_navMeshAgent.autoRepath = true;

            m_navMeshAgent.stoppingDistance = 0.5f; ///< stop distance

            m_targetPosition = Vector3.down;
        }

        public void Update()
        {
            if( m_pauseTime > 0f )
            {
                m_pauseTime -= Time.deltaTime ;
                // Resume runs only when a target is set; otherwise the pause just lapses and the
                // agent is not resumed here.
                if( m_pauseTime <= 0 && IsMoveToTargetPosiiton )
                {
                    Resume();
                }
            }
            else
            {
                if ( IsMoveToTargetPosiiton == false )
                {
                    if( Vector3.zero != m_direction )
                    {
                        Vector3 delta = m_direction * (m_speed * Time.deltaTime);
                        AddMoveOffset(delta);
                    }
                }
                else
                {
                    if (!m_navMeshAgent.pathPending)
                    {
                        // The step toward the agent's nextPosition is applied in LateUpdate
                        // through Move.
                        Vector3 delta = m_navMeshAgent.nextPosition - transform.position;
                        AddMoveOffset(delta);
                        

                        // Arriving within m_StopDistance (0.5) clears the target, so the next
                        // frame falls back to direction mode.
                        if (m_StopDistance >= m_navMeshAgent.remainingDistance )
                        {
							m_navMeshAgent.updateRotation = false;
							m_navMeshAgent.velocity = Vector3.zero;
                            m_targetPosition = Vector3.down;
                        }
                    }
                }
            }
        }

        public void LateUpdate()
        {
            MoveOffset();
        }

        #endregion

        #region Private

        const float m_StopDistance = 0.5f ;

        private NavMeshAgent m_navMeshAgent;

        #endregion
    }
}
