// Stand-in for the game engine's audio: clips and sources exist, and no sound is played.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_volume = 1f;
        AudioClip m_clip;
        bool m_loop;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public void Play()
        {
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }
}
