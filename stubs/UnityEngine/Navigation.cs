// Stand-in for the game engine's navigation: there is no mesh, so the whole ground is walkable and
// nothing blocks a ray; an agent given a destination moves straight toward it at its speed each
// frame (after the scripts' Update), facing where it goes, and stops within its stopping distance.
using System.Collections.Generic;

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
        bool m_hasPath;
        bool m_stopped;
        Vector3 m_destination;

        public float speed { get { return m_speed; } set { m_speed = value; } }
        public float angularSpeed { get { return m_angularSpeed; } set { m_angularSpeed = value; } }
        public float acceleration { get { return m_acceleration; } set { m_acceleration = value; } }
        public float stoppingDistance { get { return m_stoppingDistance; } set { m_stoppingDistance = value; } }
        public bool autoBraking { get { return m_autoBraking; } set { m_autoBraking = value; } }
        public bool autoRepath { get { return m_autoRepath; } set { m_autoRepath = value; } }
        public bool updatePosition { get { return m_updatePosition; } set { m_updatePosition = value; } }
        public bool updateRotation { get { return m_updateRotation; } set { m_updateRotation = value; } }
        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }

        /// <summary>A path is made at once: never pending.</summary>
        public bool pathPending
        {
            get { return false; }
        }

        public bool hasPath
        {
            get { return m_hasPath; }
        }

        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
        }

        /// <summary>The straight distance on the ground to the destination; 0 with no path.</summary>
        public float remainingDistance
        {
            get { return m_hasPath ? Flat(m_destination - transform.position).magnitude : 0f; }
        }

        /// <summary>The object's position (the agent moves the object itself).</summary>
        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>The straight way there is the path; false while the agent is disabled.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!m_enabled)
                return false;
            m_destination = target;
            m_hasPath = true;
            m_stopped = false;
            return true;
        }

        public void ResetPath()
        {
            m_hasPath = false;
            m_velocity = Vector3.zero;
        }

        public void Stop()
        {
            m_stopped = true;
            m_velocity = Vector3.zero;
        }

        public void Stop(bool stopUpdates)
        {
            Stop();
        }

        public void Resume()
        {
            m_stopped = false;
        }

        /// <summary>Places the object at the position; the path is dropped.</summary>
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_hasPath = false;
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

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        /// <summary>One frame of the agent: a step of speed × deltaTime straight toward the destination.</summary>
        void Step(float deltaTime)
        {
            if (!m_hasPath || m_stopped)
                return;
            Vector3 to = Flat(m_destination - transform.position);
            float distance = to.magnitude;
            if (distance <= Mathf.Max(m_stoppingDistance, 0.001f))
            {
                m_velocity = Vector3.zero;
                return;
            }
            Vector3 direction = to * (1f / distance);
            float step = Mathf.Min(m_speed * deltaTime, distance - m_stoppingDistance);
            if (step < 0f)
                step = 0f;
            m_velocity = direction * m_speed;
            if (m_updatePosition)
                transform.position = transform.position + direction * step;
            if (m_updateRotation)
                transform.rotation = Quaternion.LookRotation(direction);
        }

        /// <summary>Moves every enabled agent on an active object (the engine does it once a frame, after Update).</summary>
        internal static void StepAll(float deltaTime)
        {
            foreach (Object o in Scene.FindObjectsOfType(typeof(NavMeshAgent), false))
            {
                NavMeshAgent agent = (NavMeshAgent)o;
                if (agent.m_enabled)
                    agent.Step(deltaTime);
            }
        }
    }
}
