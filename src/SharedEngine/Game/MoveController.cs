using UnityEngine;

namespace SharedEngine.Game
{
    /// <summary>
    /// Empty menu path hides this abstract base from the component menu; concrete controllers add
    /// their own entries.
    /// </summary>
    [AddComponentMenu("")]
    public abstract class MoveController : MonoBehaviour
    {
        protected Vector3 m_moveOffset = Vector3.zero;
        public Vector3 m_direction = Vector3.zero;
        public Vector3 m_force = Vector3.zero;
        public bool m_isEnableGravity = true;
        public bool m_isRotateToDirection = false;
        public float m_speed = 0.0f;
        protected MoveRotator m_moveRotator = null;
        protected Vector3 m_targetPosition = Vector3.zero;
        protected float m_pauseTime = 0.0f;

        #region 속성

        ///<summary>
        /// PARAM
        /// - newDirection : 방향 벡터
        /// - y축 무시함.
        ///</summary>
        public abstract Vector3 Direction { get; set; }

        /// <summary>
        /// PARAM
        /// - newTargetPosition : 목표 위치
        /// - 목표에 도달하기 위한 x,y축 무시,
        ///</summary>
        public abstract Vector3 TargetPosition { get; set; }

        /// <summary>
        /// PARAM
        /// - newForce : 힘
        /// </summary>
        public Vector3 Force { set { m_force = value; } }
        public float ForceY { get { return m_force.y; } set { m_force.y = value; } }
        public float ForceX { get { return m_force.x; } set { m_force.x = value; } }

        /// <summary>
        /// PARAM
        /// - newSpeed : 속도
        /// </summary>
        public float Speed { get { return m_speed; } set { m_speed = value; } }

        /// <summary>
        /// PARAM
        /// - newIsLookAtDirection : 이동방향으로 회전여부
        /// </summary>
        public virtual bool IsRotateToDirection { get { return m_isRotateToDirection; } set { m_isRotateToDirection = value; } }

        /// <summary>
        /// PARAM
        /// - newIsEnableGravity : 중력 여부
        /// </summary>
        public bool IsEnableGravity
        {
            get { return m_isEnableGravity; }
            set
            {
                // Turning gravity back on clears the vertical force so velocity collected while it
                // was off does not carry over.
                if (value && !m_isEnableGravity)
                {
                    m_force.y = 0.0f;
                }

                m_isEnableGravity = value;
            }
        }

        #endregion

        #region 이벤트 함수

        /// <summary>
        /// Implementations write the resolved position into result and return whether the move is
        /// allowed.
        /// </summary>
        public abstract bool Raycast(Vector3 newPosition, ref Vector3 result);
        protected abstract void MoveOffset();
        internal abstract void StartMoveEvent();
        internal abstract void StopMoveEvent();

        #endregion

        #region 인터페이스

        /// <summary>
        /// Offsets accumulate until the concrete controller's MoveOffset consumes them, so several
        /// calls in one frame add up.
        /// </summary>
        public void AddMoveOffset(Vector3 offset)
        {
            m_moveOffset += offset;
        }

        /// <summary>
        /// 다음 프레임을 기다리지 않고 바로 로테이션에 해당하는 회전값을 적용한다.
        /// </summary>
        public void ApplyRotationAtOnce()
        {
            // Needs m_moveRotator, which the concrete controller sets in Awake; calling before
            // that throws.
            m_moveRotator.ApplyAtOnce();
        }

        /// <summary>
        /// MoveControllerKey로 로테이션을 시작한 경우 로테이션을 멈출 수 있다.
        /// </summary>
        public void StopRotation()
        {
            m_moveRotator.StopRotation();
        }

        public void SetTargetRotation(Vector3 forward)
        {
            // A zero forward vector gives LookRotation nothing to face, so callers should pass a
            // non-zero direction.
            m_moveRotator.TargetRotation = Quaternion.LookRotation(forward);
        }

        /// <summary>
        /// Only stores the duration; concrete controllers decide how it is consumed.
        /// </summary>
        public virtual void Pause(float pauseTime)
        {
            m_pauseTime = pauseTime;
        }
        #endregion
    }
}
