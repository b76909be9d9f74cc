// Stand-in for the game engine's physics: colliders and rigidbodies hold their values, and no ray ever hits anything.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin;
        Vector3 m_direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        internal Vector3 origin { get { return m_origin; } }
        internal Vector3 direction { get { return m_direction; } }
    }

    /// <summary>What a ray hit; no ray hits anything here, so every value is empty.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get { return Vector3.zero; } }
        public Collider collider { get { return null; } }
        public Transform transform { get { return null; } }
    }

    public static class Physics
    {
        /// <summary>No physics world here: nothing is hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return new RaycastHit[0];
        }
    }

    public class Collider : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        /// <summary>The world-space box around the collider (a point at the object's position here).</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_center = Vector3.zero;
        Vector3 m_size = Vector3.one;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(m_center), Vector3.Scale(m_size, transform.lossyScale)); }
        }
    }

    public class SphereCollider : Collider
    {
        Vector3 m_center = Vector3.zero;
        float m_radius = 0.5f;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float scale = System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
                float d = 2f * m_radius * scale;
                return new Bounds(transform.TransformPoint(m_center), new Vector3(d, d, d));
            }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        bool m_useGravity = true;
        Vector3 m_velocity = Vector3.zero;

        public bool useGravity
        {
            get { return m_useGravity; }
            set { m_useGravity = value; }
        }

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        /// <summary>No physics simulation here: the force is not applied.</summary>
        public void AddForce(Vector3 force)
        {
        }
    }
}
