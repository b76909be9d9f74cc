/*
 * Turns the object toward a target rotation over m_rotationTime seconds. Setting TargetRotation
 * records the current rotation as the start, resets the timer and enables the component. Update
 * then lerps by elapsed time and disables itself on arrival, which is what marks the turn as
 * finished. ApplyAtOnce jumps to the end and StopRotation halts in place. Awake must run first,
 * because the setter and Update use the cached transform.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    /// <summary>
    /// 오브젝트 회전에 관련된 기능을 재정의한 모듈입니다.
    /// </summary>
    [AddComponentMenu("CalsaNex/Move/MoveRotator")]
    public sealed class MoveRotator : MonoBehaviour
    {
        // 회전 진행 시간.
        public float m_rotationTime     = 0.15f;

        // 회전 형태
        public RotateType m_rotateType  = RotateType.AllDirection;
        public RotateType RotateType
        {
            set { m_rotateType = value; }
        }

        public float RotationTime
        {
            set { m_rotationTime = value; }
        }

        Quaternion m_currentRotation    = Quaternion.identity;
        Quaternion m_targetRotation     = Quaternion.identity;

        // 총 누적된 시간
        float m_accumTime       = 0.0f;

        public Quaternion TargetRotation
        {
            set
            {
                // An unchanged target leaves any running turn untouched.
                if( m_myTransform.rotation == value )
                    return;

                m_currentRotation   = m_myTransform.rotation;

                m_accumTime = 0.0f;
                // Enabling the component is what makes Update run the interpolation.
                this.enabled=true;

                if( RotateType.AllDirection == m_rotateType )
                {
                    m_targetRotation    = value;
                }
                else
                {
                    m_targetRotation    = value;
                    Vector3 eulerRotation = m_targetRotation.eulerAngles;
                    // The restricted mode keeps only the target's Y and snaps it to a side. For
                    // example, Y=45 becomes 90 and Y=200 becomes 270. At exactly 0 or 180, the
                    // target becomes the current angles, so there is no turn.
                    if( 0.0f < eulerRotation.y && 180.0f > eulerRotation.y )
                        eulerRotation.y = 90.0f;
                    else if( 180.0f < eulerRotation.y && 360.0f > eulerRotation.y )
                        eulerRotation.y = 270.0f;
                    else
                        eulerRotation = m_currentRotation.eulerAngles;
                    m_targetRotation.eulerAngles = eulerRotation;
                }

                // With a zero duration, Update does nothing, so the rotation is applied here
                // instead. It is skipped when the target's Euler angles are all zero.
                if( 0.0f == m_rotationTime && Vector3.zero != m_targetRotation.eulerAngles )
                    m_myTransform.rotation = m_targetRotation;
            }
        }

        /// <summary>
        /// 곧장 이동을 적용합니다.
        /// </summary>
        public void ApplyAtOnce()
        {
            if( !this.enabled )
                return;

            // A Lerp at t=1 yields exactly m_targetRotation.
            Quaternion quat = Quaternion.Lerp( m_currentRotation, m_targetRotation, 1.0f ) ;
            m_myTransform.rotation = quat;

            this.enabled=false;
        }

        /// <summary>
        /// 회전을 멈춥니다.
        /// </summary>
        public void StopRotation()
        {
            this.enabled=false;
        }

        private Transform m_myTransform;				// 캐시용도의 Transform

        public void Awake()
        {
            m_myTransform      = transform;                    // 캐시
        }

        public void Update()
        {
            // A zero duration leaves the component enabled but idle, because the setter already
            // applied the rotation.
            if( 0.0f == m_rotationTime )
                return;

            m_accumTime += Time.deltaTime;
            // This is the clamped progress. For example, with 0.15s after 0.05s it is 0.333, and
            // after 0.2s it is capped at 1.
            float interpolationAmount    = Mathf.Min( 1.0f, m_accumTime / m_rotationTime );

            Quaternion quat = Quaternion.Lerp( m_currentRotation, m_targetRotation, interpolationAmount );
            // Intermediate results whose Euler angles are all zero are not written, though the
            // final step always is.
            if( quat.eulerAngles != Vector3.zero || 1.0f <= interpolationAmount )
                m_myTransform.rotation = quat;

            if( 1.0f <= interpolationAmount )
                this.enabled=false;
        }
    }
}
