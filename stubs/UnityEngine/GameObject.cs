// Stand-in for the game engine's GameObject: a named, taggable, activatable bag of components kept in the live scene list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        int m_layer;
        string m_tag = "Untagged";

        public GameObject(string name)
            : this(name, false)
        {
        }

        /// <summary>
        /// asset = true makes a template (a loaded prefab): it is not in the scene, gets no
        /// messages, and Instantiate makes live copies of it.
        /// </summary>
        internal GameObject(string name, bool asset)
        {
            m_name = name ?? "";
            m_isAsset = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset)
                Scene.Register(this);
        }

        /// <summary>Used by Instantiate: no transform yet, not registered.</summary>
        internal GameObject()
        {
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_isAsset || !m_activeSelf)
                    return false;
                Transform parent = m_transform != null ? m_transform.m_parent : null;
                return parent == null || parent.m_gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            Scene.SetActive(this, value);
        }

        public int layer
        {
            get { return m_layer; }
            // Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
            // any other value.
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any tag string is stored here, while Unity throws when the tag is not defined in the
            // project's tag list.
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, while Unity also reports an error when the tag is
            // not defined.
            return m_tag == tag;
        }

        // ---- components -------------------------------------------------------------------

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Scene.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                    result.Add((T)(object)c);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T found = GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                found = child.m_gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && c is T)
                    result.Add((T)(object)c);
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
                CollectInChildren(child.m_gameObject, includeInactive, result);
        }

        // ---- messages ---------------------------------------------------------------------

        public void SendMessage(string methodName)
        {
            Messages.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        // ---- the era's shortcut properties ------------------------------------------------

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        // ---- lookup -----------------------------------------------------------------------

        /// <summary>
        /// Finds an active GameObject by name among the live objects; "a/b" walks a path
        /// (a leading "/" means a must be a root object).
        /// </summary>
        public static GameObject Find(string name)
        {
            return Scene.Find(name);
        }
    }
}
