using UnityEngine;

namespace SharedEngine.Game
{
    /// <summary>
    /// The class handle all resource cached in the memory of phones
    /// </summary>
    [AddComponentMenu("")]
    public abstract class CachedResource: MonoBehaviour
    {
        /// <summary>
        /// New resources start in Using, and setting the property runs OnUse or OnRestore.
        /// </summary>
        private ResourceState m_resourceState = ResourceState.Using; // state of this resource

        public ResourceState ResourceState
        {
            get { return m_resourceState;  }
            private set
            {
                m_resourceState = value;
                // The callback runs on every assignment, even if the state is unchanged.
                switch( m_resourceState )
                {
                    case ResourceState.Using:   OnUse();     break;
                    case ResourceState.Waiting: OnRestore(); break;
                }
            }
        }

        /// <summary>
        /// Set by the resource manager when it builds the resource tree.
        /// </summary>
        private Transform m_resourceNode = null; // used in resource manager building resource tree.
        internal abstract void OnInitialize( params object[] parameters );

        protected internal Transform ResourceNode
        {
            get { return m_resourceNode; }
            set { m_resourceNode = value; }
        }

        protected abstract void OnUse();
        protected abstract void OnRestore();

        private bool m_isLoadedFromFile       = false; // whether the pooled object is loaded from local file.

        public
        bool IsLoadedFromFile
        {
            get { return m_isLoadedFromFile; }
            set { m_isLoadedFromFile = value; }
        }

        public void Restore()
        {
            // Putting the resource back to Waiting triggers OnRestore.
            ResourceState = ResourceState.Waiting;
        }

        public void Use()
        {
            // Marking the resource as Using triggers OnUse.
            ResourceState = ResourceState.Using;
        }
    }
}
