// Stand-in for the game engine's physics: no simulation (rigidbodies hold their values), but the
// queries and trigger messages answer from the colliders on active objects and their positions.
// A ray hits the nearest sphere or box collider it enters (a ray starting inside a collider does
// not hit it); each fixed step, a trigger collider overlapping another collider, where either
// object (or a parent) has a Rigidbody, sends OnTriggerEnter, then OnTriggerStay every step, then
// OnTriggerExit when they part, to the scripts of both objects (as the engine does, disabled
// scripts too; an object that is deactivated or destroyed leaves without an exit).
using System.Collections.Generic;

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

        internal Vector3 GetPoint(float distance)
        {
            return m_origin + m_direction * distance;
        }
    }

    /// <summary>What a ray hit: the point on the collider, the collider and its distance along the ray.</summary>
    public struct RaycastHit
    {
        internal Vector3 m_point;
        internal Collider m_collider;
        internal float m_distance;

        public Vector3 point { get { return m_point; } }
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
        public float distance { get { return m_distance; } }
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2).</summary>
        const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest collider on a layer in the mask the ray enters within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                float t;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Intersect(ray, distance, out t))
                    continue;
                if (!hit || t < hitInfo.m_distance)
                {
                    hitInfo.m_collider = c;
                    hitInfo.m_distance = t;
                    hitInfo.m_point = ray.GetPoint(t);
                    hit = true;
                }
            }
            return hit;
        }

        /// <summary>Every collider the ray enters within the distance, in no particular order.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            Ray ray = new Ray(origin, direction);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float t;
                if ((DefaultRaycastLayers & (1 << c.gameObject.layer)) == 0 || !c.Intersect(ray, distance, out t))
                    continue;
                RaycastHit hit = new RaycastHit();
                hit.m_collider = c;
                hit.m_distance = t;
                hit.m_point = ray.GetPoint(t);
                hits.Add(hit);
            }
            return hits.ToArray();
        }

        /// <summary>The enabled colliders on active objects of the scene.</summary>
        static List<Collider> Colliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Scene.s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components)
                {
                    Collider collider = c as Collider;
                    if (collider != null && !collider.m_destroyed && collider.enabled)
                        colliders.Add(collider);
                }
            }
            return colliders;
        }

        // The trigger pairs (trigger collider, other collider) that touched at the last step.
        static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        /// <summary>The physics step after the scripts' FixedUpdate: the trigger messages.</summary>
        internal static void StepTriggers()
        {
            List<Collider> colliders = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> stayed = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; ++i)
            {
                Collider a = colliders[i];
                for (int j = 0; j < colliders.Count; ++j)
                {
                    Collider b = colliders[j];
                    // One pair per two colliders: the trigger first (the lower index when both are).
                    if (i == j || !a.isTrigger || (b.isTrigger && j < i) || a.gameObject == b.gameObject)
                        continue;
                    if (!HasRigidbody(a.gameObject) && !HasRigidbody(b.gameObject))
                        continue;
                    if (!a.Overlaps(b))
                        continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    touching.Add(pair);
                    (s_touching.Contains(pair) ? stayed : entered).Add(pair);
                }
            }
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> pair in s_touching)
            {
                if (!touching.Contains(pair) && Present(pair.Key) && Present(pair.Value))
                    exited.Add(pair);
            }
            s_touching.Clear();
            s_touching.UnionWith(touching);
            Send(entered, "OnTriggerEnter");
            Send(stayed, "OnTriggerStay");
            Send(exited, "OnTriggerExit");
        }

        static bool Present(Collider c)
        {
            return !c.m_destroyed && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        static bool HasRigidbody(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<Rigidbody>() != null)
                    return true;
            }
            return false;
        }

        static void Send(List<KeyValuePair<Collider, Collider>> pairs, string message)
        {
            foreach (KeyValuePair<Collider, Collider> pair in pairs)
            {
                // An earlier message of this step may have removed either.
                if (!Present(pair.Key) || !Present(pair.Value))
                    continue;
                Messages.SendMessage(pair.Key.gameObject, message, pair.Value, true, SendMessageOptions.DontRequireReceiver);
                if (Present(pair.Key) && Present(pair.Value))
                    Messages.SendMessage(pair.Value.gameObject, message, pair.Key, true, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void Reset()
        {
            s_touching.Clear();
        }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        bool m_isTrigger;

        /// <summary>A trigger sends the trigger messages instead of colliding.</summary>
        public bool isTrigger
        {
            get { return m_isTrigger; }
            set { m_isTrigger = value; }
        }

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

        /// <summary>Where the ray enters this collider within the distance (false when it starts inside).</summary>
        internal virtual bool Intersect(Ray ray, float distance, out float t)
        {
            t = 0f;
            return false;
        }

        /// <summary>The point of this collider nearest to the position (the position itself when inside).</summary>
        internal virtual Vector3 ClosestPoint(Vector3 position)
        {
            return ClosestPointOnBounds(position);
        }

        /// <summary>True when the two colliders touch: spheres by their distance, a sphere and a box by the box's nearest point, two boxes by their bounds.</summary>
        internal bool Overlaps(Collider other)
        {
            SphereCollider sphere = other as SphereCollider;
            if (sphere != null)
                return (ClosestPoint(sphere.WorldCenter) - sphere.WorldCenter).sqrMagnitude <= sphere.WorldRadius * sphere.WorldRadius;
            sphere = this as SphereCollider;
            if (sphere != null)
                return other.Overlaps(this);
            return bounds.Intersects(other.bounds);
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

        /// <summary>The slab test in the box's own space, where the ray's parameter stays the world distance.</summary>
        internal override bool Intersect(Ray ray, float distance, out float t)
        {
            t = 0f;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - m_center;
            Vector3 d = transform.InverseTransformPoint(ray.GetPoint(1f)) - m_center - o;
            Vector3 h = m_size * 0.5f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; ++i)
            {
                if (System.Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i])
                        return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            if (near > far || near < 0f || near > distance)
                return false;
            t = near;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position) - m_center;
            Vector3 h = m_size * 0.5f;
            p = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return transform.TransformPoint(p + m_center);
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

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(m_center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }

        internal override bool Intersect(Ray ray, float distance, out float t)
        {
            t = 0f;
            Vector3 m = ray.origin - WorldCenter;
            float r = WorldRadius;
            float c = Vector3.Dot(m, m) - r * r;
            if (c <= 0f)
                return false;
            float b = Vector3.Dot(m, ray.direction);
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
                return false;
            t = -b - (float)System.Math.Sqrt(disc);
            return t <= distance;
        }

        internal override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 toPosition = position - WorldCenter;
            float r = WorldRadius;
            return toPosition.sqrMagnitude <= r * r ? position : WorldCenter + toPosition.normalized * r;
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
