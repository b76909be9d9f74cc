// Stand-in for the game engine's Transform: the parent/child hierarchy and local/world position, rotation and scale (composed TRS).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        // ---- hierarchy --------------------------------------------------------------------

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set { Scene.SetParent(this, value, true); }
        }

        internal void SetParentRaw(Transform newParent)
        {
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (newParent != null)
                newParent.m_children.Add(this);
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count)
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            return m_children[index];
        }

        /// <summary>Finds a direct child by name, or walks an "a/b" path of child names.</summary>
        public Transform Find(string name)
        {
            if (name == null)
                return null;
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (!child.m_destroyed && child.m_gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        // ---- local values -----------------------------------------------------------------

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value.Normalized(); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        // ---- world values -----------------------------------------------------------------

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set
            {
                Quaternion q = value.Normalized();
                m_localRotation = m_parent == null ? q : (Quaternion.Inverse(m_parent.rotation) * q).Normalized();
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_parent == null)
                    return m_localScale;
                return Vector3.Scale(m_parent.lossyScale, m_localScale);
            }
        }

        internal void SetLossyScale(Vector3 worldScale)
        {
            if (m_parent == null)
            {
                m_localScale = worldScale;
                return;
            }
            Vector3 p = m_parent.lossyScale;
            m_localScale = new Vector3(
                p.x == 0f ? 0f : worldScale.x / p.x,
                p.y == 0f ? 0f : worldScale.y / p.y,
                p.z == 0f ? 0f : worldScale.z / p.z);
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>Setting it turns the object by the smallest rotation that points its X axis that way.</summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        /// <summary>Setting it turns the object by the smallest rotation that points its Y axis that way.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent == null ? local : Matrix4x4.Multiply(m_parent.localToWorldMatrix, local);
            }
        }

        // ---- operations -------------------------------------------------------------------

        /// <summary>Rotates by the Euler angles (degrees) about the object's own axes.</summary>
        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        /// <summary>
        /// This is internal in this stub, while Unity makes InverseTransformPoint public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
            Vector3 q = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(
                m_localScale.x == 0f ? 0f : q.x / m_localScale.x,
                m_localScale.y == 0f ? 0f : q.y / m_localScale.y,
                m_localScale.z == 0f ? 0f : q.z / m_localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }
}
