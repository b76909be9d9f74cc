// Stand-in for the game engine's ParticleSystem: emits nothing, so it is never alive.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float m_duration = 5f;
        bool m_loop = true;

        public float duration
        {
            get { return m_duration; }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public void Play(bool withChildren)
        {
        }

        public void Stop(bool withChildren)
        {
        }

        public void Pause(bool withChildren)
        {
        }

        public void Clear(bool withChildren)
        {
        }

        public bool IsAlive(bool withChildren)
        {
            return false;
        }
    }
}
