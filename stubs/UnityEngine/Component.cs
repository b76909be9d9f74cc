// Stand-in for the game engine's Component and Behaviour: a part attached to one GameObject, with the lookups and shortcut properties of its object.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        // Engine message bookkeeping (used by Scene).
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enableSent;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        /// <summary>Called on the copy made by Instantiate, before any message; engine parts un-share their state here.</summary>
        internal virtual void AfterClone()
        {
        }

        public Transform transform
        {
            get { return m_gameObject.m_transform; }
        }

        internal override string GetName()
        {
            return m_gameObject != null ? m_gameObject.name : m_name;
        }

        internal override void SetName(string value)
        {
            if (m_gameObject != null)
                m_gameObject.name = value;
            else
                m_name = value ?? "";
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.SendMessage(m_gameObject, methodName, null, false, options);
        }

        // ---- the era's shortcut properties ------------------------------------------------

        public Animation animation
        {
            get { return m_gameObject.GetComponent<Animation>(); }
        }

        public AudioSource audio
        {
            get { return m_gameObject.GetComponent<AudioSource>(); }
        }

        public Camera camera
        {
            get { return m_gameObject.GetComponent<Camera>(); }
        }

        public Collider collider
        {
            get { return m_gameObject.GetComponent<Collider>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return m_gameObject.GetComponent<ParticleSystem>(); }
        }

        public Renderer renderer
        {
            get { return m_gameObject.GetComponent<Renderer>(); }
        }

        public Rigidbody rigidbody
        {
            get { return m_gameObject.GetComponent<Rigidbody>(); }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        /// <summary>Called as OnEnable is sent; engine parts act on it here.</summary>
        internal virtual void Enabled()
        {
        }

        /// <summary>Enabled behaviours get Update calls; changing it sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return m_enabled; }
            set { Scene.SetEnabled(this, value); }
        }
    }
}
