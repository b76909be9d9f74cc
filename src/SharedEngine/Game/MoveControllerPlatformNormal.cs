/*
 * Moves a platform-bound object by applying the offsets collected through AddMoveOffset once per
 * frame in LateUpdate. Its Raycast just hands back the requested position as the result. Setting
 * Direction also turns the object through the MoveRotator fetched in Awake when rotation to
 * direction is on.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/Move/MoveControllerPlatformNormal")]
    public sealed class MoveControllerPlatformNormal : MoveController
    {
        private Vector3 m_startPosition = Vector3.zero;

        public override Vector3 Direction
        {
            get { return m_direction; }
            set
            {
                m_direction = value;

                // Only the horizontal part sets the facing, so a direction of (0, 5, 0) is stored
                // but leaves the target rotation untouched, and LookRotation is never given a zero
                // vector.
                Vector3 direction = m_direction;
                direction.y = 0.0f;

                if (Vector3.zero != direction && m_isRotateToDirection)
                {
                    m_moveRotator.TargetRotation = Quaternion.LookRotation(direction);
                }
            }
        }

        public override Vector3 TargetPosition
        {
            get;
            set;
        }

        public override bool Raycast(Vector3 newPosition, ref Vector3 result)
        {
            result = newPosition;
            return true;
        }

        internal override void StartMoveEvent()
        {
            return;
        }

        internal override void StopMoveEvent()
        {
            return;
        }

        protected override void MoveOffset()
        {
            if (Vector3.zero == m_moveOffset)
            {
                return;
            }

            // The whole offset gathered during the frame is applied in one step and then cleared,
            // so adding (1,0,0) and (0,2,0) moves the object by (1,2,0).
            transform.position += m_moveOffset;
            m_moveOffset = Vector3.zero;
        }

        private void FixedZ()
        {
            Vector3 fixedZPosition = transform.position;
            fixedZPosition.z = m_startPosition.z;
            transform.position = fixedZPosition;
        }

        public void Awake()
        {
            // m_moveRotator is read only here, so Direction and the rotation methods depend on a
            // MoveRotator on the same object.
            m_moveRotator = GetComponent<MoveRotator>();
            m_startPosition = transform.position;
        }

        public void LateUpdate()
        {
            // 오프셋은 사실 CharacterControllerKey에서 사용함.
            MoveOffset();
        }
    }
}
