/*
 * Moves a GameObject through move events. Each event's end point comes either from a local
 * direction times distance or from a weighted point toward a target. That point is passed through
 * MoveController.Raycast, whose hit point becomes the destination. The offset is then covered over
 * the event's lifeTime by per-frame offsets sent to MoveController. Setting MoveEvent starts one
 * move; setting MoveEventList starts element 0, and PrepareNext advances through the rest as each
 * move finishes. Awake must run before either setter, since both use the cached transform and
 * components.
 */
using UnityEngine;

using System;


namespace SharedEngine.Game
{
    [RequireComponent(typeof(MoveRotator))]
    [AddComponentMenu("CalsaNex/Move/TargetMoveController")]
    public sealed class TargetMoveController : MonoBehaviour
    {
        public MoveEvent                            m_moveEvent;
        public MoveEventList                        m_moveEventList;

        Vector3             m_currentDelta          = Vector3.zero;
        Vector3             m_previousDelta         = Vector3.zero;
        Vector3             m_delta                 = Vector3.zero;

        MoveRotator         m_moveRotator           = null;
        MoveController      m_moveController        = null;
        /// <summary>
        /// Index of the list element PrepareNext starts next; it is 1 after the list setter because
        /// element 0 starts immediately.
        /// </summary>
        int                 m_nextIndex             = 0;
        float               m_currentAccumulateTime = 0.0f;
        float				m_pauseTime				= 0.0f;

        /// <summary>
        /// While false, both setters ignore assignments and the current move keeps running.
        /// </summary>
        bool                m_isEnable              = true;
        Transform           m_myTransform           = null;

        public bool IsEnableController
        {
            set
            {
                m_isEnable = value;
            }
        }

        public MoveEventList MoveEventList
        {
            set
            {
                if (false == m_isEnable)
                {
                    return;
                }

                m_moveEventList = value;
                // The assigned list must hold at least one element.
                this.MoveEvent = m_moveEventList.moveEventList[0];
                m_nextIndex = 1;

                m_moveController.StartMoveEvent();
            }
        }

        public MoveEvent MoveEvent
        {
            get
            {
                return m_moveEvent;
            }
            set
            {
                if (false == m_isEnable)
                {
                    return;
                }

                // A null event is stored without touching the deltas; Update then disables the
                // component on its next frame.
                if (null == value)
                {
                    m_moveEvent = value;
                    return;
                }
                enabled = true;
                m_previousDelta = Vector3.zero;
                m_currentDelta = Vector3.zero;
                m_delta = Vector3.zero;

                m_moveEvent = value;

                Vector3 endPosition = m_myTransform.position;
                
                // Direction is local; MultiplyVector rotates and scales it into world space,
                // ignoring translation.
                if (null == m_moveEvent.target)
                {
                    Matrix4x4 matrix = m_myTransform.localToWorldMatrix;
                    Vector3 direction = matrix.MultiplyVector(m_moveEvent.direction);
                    Vector3 delta = direction * m_moveEvent.distance;

                    endPosition += delta;
                }
                else
                {
                    // End point is target minus (target - self) * weight, so weight 0 lands on the
                    // target and 1 stays put: self (0,0,0), target (10,0,0), weight 0.2 gives
                    // (8,0,0).
                    Vector3 distance = m_moveEvent.target.transform.position - transform.position;
                    Vector3 tempPosition = m_moveEvent.target.transform.position - distance * m_moveEvent.weight;

                    endPosition = tempPosition;
                }

                Vector3 hitPoint = Vector3.zero;
                m_moveController.Raycast(endPosition, ref hitPoint);

                m_currentAccumulateTime = 0;
                // Full world offset for this event; Update hands it out a frame at a time.
                m_delta = hitPoint - m_myTransform.position;

                // Skips rotation for a zero offset, which LookRotation cannot face.
                if( m_delta != Vector3.zero && m_moveEvent.isRotateDirection ) {
                    m_moveRotator.TargetRotation = Quaternion.LookRotation(m_delta);
                }

                m_moveController.StartMoveEvent();
            }
        }

        void PrepareNext()
        {
            if (null == m_moveEventList)
            {
                m_moveController.StopMoveEvent();
                return;
            }

            // Past the last element the list is dropped and movement stops.
            if (m_moveEventList.moveEventList.Count <= m_nextIndex)
            {
                m_moveEventList = null;
                m_nextIndex = 0;
                m_moveController.StopMoveEvent();
                return;
            }

            this.MoveEvent = m_moveEventList.moveEventList[m_nextIndex];
            // Incremented after the setter so a nested PrepareNext sees the current index.
            ++m_nextIndex;
        }

        public void Pause(float pauseTime) {
			m_pauseTime = pauseTime;
		}

        public void Awake()
        {
            m_myTransform = transform;
            m_moveRotator = GetComponent<MoveRotator>();
            m_moveController = GetComponent<MoveController>();
        }

        public void Update()
        {
            // No time accumulates while paused, so the move resumes where it stopped.
            if( 0.0f < m_pauseTime ) {
				m_pauseTime -= Time.deltaTime;
				return;
			}

            if (null == m_moveEvent)
            {
                enabled = false;
                return;
            }

            m_currentAccumulateTime += Time.deltaTime;

            // The curve maps normalized time to progress: with lifeTime 2, after 0.5 s it is
            // evaluated at 0.25.
            float ratio = m_moveEvent.moveCurve.Evaluate(m_currentAccumulateTime / m_moveEvent.lifeTime);

            // Only this frame's increment is sent, so the offsets summed so far equal m_delta *
            // ratio.
            m_previousDelta = m_currentDelta;
            m_currentDelta = Vector3.Lerp(Vector3.zero, m_delta, ratio);

            Vector3 deltaMove = m_currentDelta - m_previousDelta;

            m_moveController.AddMoveOffset(deltaMove);

            // Completion depends on the curve reaching 1, not on time passing lifeTime; a curve
            // that stays below 1 never finishes.
            if (ratio >= 1.0f)
            {
                m_previousDelta = Vector3.zero;
                m_currentDelta = Vector3.zero;
                m_delta = Vector3.zero;
                m_currentAccumulateTime = 0;

                enabled = false;
                if (m_moveEvent.isAutoDestroy)
                {
                    Destroy(m_moveEvent);
                }
                // Cleared before PrepareNext so the next event starts from a fresh state; its
                // setter re-enables the component.
                m_moveEvent = null;

                PrepareNext();
            }
        }
    }
}
