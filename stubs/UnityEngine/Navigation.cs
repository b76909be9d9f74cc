// Stand-in for the game engine's navigation mesh: there is no mesh, so agents path nowhere; Warp and Move place the object directly.
namespace UnityEngine
{
    public struct NavMeshHit
    {
        internal Vector3 m_position;

        public Vector3 position
        {
            get { return m_position; }
        }
    }

    public static class NavMesh
    {
        /// <summary>Nothing blocks the way: false, with the hit at the target.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
        {
            hit = new NavMeshHit();
            hit.m_position = targetPosition;
            return false;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        float m_speed = 3.5f;
        float m_angularSpeed = 120f;
        float m_acceleration = 8f;
        float m_stoppingDistance;
        bool m_autoBraking = true;
        bool m_autoRepath = true;
        bool m_updatePosition = true;
        bool m_updateRotation = true;
        Vector3 m_velocity = Vector3.zero;

        public float speed { get { return m_speed; } set { m_speed = value; } }
        public float angularSpeed { get { return m_angularSpeed; } set { m_angularSpeed = value; } }
        public float acceleration { get { return m_acceleration; } set { m_acceleration = value; } }
        public float stoppingDistance { get { return m_stoppingDistance; } set { m_stoppingDistance = value; } }
        public bool autoBraking { get { return m_autoBraking; } set { m_autoBraking = value; } }
        public bool autoRepath { get { return m_autoRepath; } set { m_autoRepath = value; } }
        public bool updatePosition { get { return m_updatePosition; } set { m_updatePosition = value; } }
        public bool updateRotation { get { return m_updateRotation; } set { m_updateRotation = value; } }
        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }

        /// <summary>No path is ever being computed.</summary>
        public bool pathPending
        {
            get { return false; }
        }

        /// <summary>No path: 0.</summary>
        public float remainingDistance
        {
            get { return 0f; }
        }

        /// <summary>The object's position.</summary>
        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>No navigation mesh: no path is made; false.</summary>
        public bool SetDestination(Vector3 target)
        {
            return false;
        }

        public void ResetPath()
        {
        }

        public void Stop()
        {
            m_velocity = Vector3.zero;
        }

        public void Stop(bool stopUpdates)
        {
            m_velocity = Vector3.zero;
        }

        public void Resume()
        {
        }

        /// <summary>Places the object at the position.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        /// <summary>Moves the object by the offset.</summary>
        public void Move(Vector3 offset)
        {
            transform.position = transform.position + offset;
        }

        /// <summary>Nothing blocks the way: false, with the hit at the target.</summary>
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            return NavMesh.Raycast(transform.position, targetPosition, out hit, -1);
        }
    }
}
