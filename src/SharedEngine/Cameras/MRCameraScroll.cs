/*
 * Moves the camera each LateUpdate toward a goal point: the fixed position when there is no
 * target, otherwise the target's collider-bounds center or its transform position. With a
 * BoxCollider set, the goal's x is shifted so the view's side edges stay inside that box. The goal
 * is then pulled back along forward by the distance, offset, and eased toward. The Target setter
 * caches the collider that GetGoalPosition reads each frame.
 */
using UnityEngine;

namespace SharedEngine.Cameras
{
    [AddComponentMenu("CalsaNex/Camera/MRCameraScroll")]
    public class MRCameraScroll : MonoBehaviour
    {
        Vector3 GetGoalPosition()
        {
            Vector3 ret = Vector3.zero;
            if (null == m_target)
            {
                ret = m_targetPosition;
            }
            else
            {
                if (m_isCollider)
                {
                    var bounds = m_targetCollier.bounds;
                    ret = bounds.center;
                }
                else
                {
                    ret = m_target.position;
                }
            }

            if (null != m_cameraBounds)
            {
                var cameraPosition = this.transform.position;
                // ViewportToWorldPoint works from the camera's current transform, so the camera is
                // briefly placed at the goal to measure its edges there, then restored below.
                transform.position = ret;

                float distanceFromCamera = m_cameraBounds.transform.position.z - transform.position.z;
                Vector3 cameraViewportPointMin = camera.ViewportToWorldPoint(new Vector3(0, 0, distanceFromCamera));
                Vector3 cameraViewportPointMax = camera.ViewportToWorldPoint(new Vector3(1, 0, distanceFromCamera));

                // Positive only when the left view edge lies outside the box, e.g. box min.x -10
                // and edge -12 give 2, shifting the goal 2 right; the right side yields zero or
                // less the same way.
                float leftRightCompensation = Mathf.Max(0, m_cameraBounds.bounds.min.x - cameraViewportPointMin.x);
                float rightLeftCompensation = Mathf.Min(0, m_cameraBounds.bounds.max.x - cameraViewportPointMax.x);

                transform.position = cameraPosition;
                

                ret.x += leftRightCompensation + rightLeftCompensation;
            }



            return ret;
        }



        public float m_springiness = 4.0f;
        public float m_distance = 30.0f;
        public Vector3 m_offset = Vector3.zero;

        public Transform Target
        {
            get
            {
                return m_target;
            }
            set
            {
                m_isCollider = false;

                if (null == value)
                {
                    m_target = value;
                    return;
                }

                m_target = value;

                Collider collider = value.GetComponent<Collider>();
                if (null != collider)
                {
                    m_isCollider = true;
                    m_targetCollier = collider;
                }
            }
        }

        public GameObject TargetOwner
        {
            get
            {
                return m_targetOwner;
            }
            set
            {
                m_targetOwner = value;
            }
        }

        public Vector3 TargetPosition
        {
            get
            {
                return m_targetPosition;
            }
            set
            {
                m_targetPosition = value;
            }
        }

        public BoxCollider Bounds
        {
            get
            {
                return m_cameraBounds;
            }
            set
            {
                m_cameraBounds = value;
            }
        }

        public float Distance
        {
            get
            {
                return m_distance;
            }
            set
            {
                m_distance = value;
            }
        }

        public Vector3 m_targetPosition = Vector3.zero;

        /// <summary>
        /// Setting this field directly, as the Inspector does, skips the Target setter, so
        /// m_isCollider stays false and the transform position is followed.
        /// </summary>
        public Transform m_target;
        GameObject m_targetOwner;

        public BoxCollider m_cameraBounds;

        bool m_isCollider;
        Collider m_targetCollier;

        public void Start()
        {
            m_targetPosition = this.transform.position;
        }

        public void LateUpdate()
        {
            Vector3 goalpos = GetGoalPosition();
            goalpos -= transform.forward * m_distance;
            goalpos = goalpos + m_offset;

            // Covers deltaTime × springiness of the remaining gap each frame, e.g. about 0.067 at
            // 60 fps with 4; Lerp clamps the factor to 1, so a long frame snaps to the goal.
            goalpos = Vector3.Lerp(transform.position, goalpos, Time.deltaTime * m_springiness);
            transform.position = goalpos;
        }
    }
}
