// Stand-in for the game engine's legacy Animation: it keeps its clips and states, and nothing animates (a played clip is over at once).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
    }

    public enum PlayMode
    {
        StopSameLayer,
        StopAll,
    }

    public enum QueueMode
    {
        PlayNow,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate,
    }

    /// <summary>A handle to engine-side state; compares by reference.</summary>
    public class TrackedReference
    {
        internal TrackedReference()
        {
        }

        public static bool operator ==(TrackedReference x, TrackedReference y)
        {
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(TrackedReference x, TrackedReference y)
        {
            return !ReferenceEquals(x, y);
        }

        public override bool Equals(object o)
        {
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        float m_weight;
        float m_speed = 1f;

        internal AnimationState()
        {
        }

        /// <summary>The clip's length in seconds: 0, as the clips hold no keys.</summary>
        public float length
        {
            get { return 0f; }
        }

        public float speed
        {
            get { return m_speed; }
            set { m_speed = value; }
        }

        public float weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }
    }

    public sealed class AnimationClip : Object
    {
        internal AnimationClip()
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        AnimationCullingType m_cullingType = AnimationCullingType.AlwaysAnimate;

        public AnimationCullingType cullingType
        {
            get { return m_cullingType; }
            set { m_cullingType = value; }
        }

        /// <summary>Nothing animates: always false.</summary>
        public bool isPlaying
        {
            get { return false; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
                return;
            m_clips[newName] = clip;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip clip;
            if (name != null && m_clips.TryGetValue(name, out clip) && !clip.m_destroyed)
                return clip;
            return null;
        }

        AnimationState State(string name)
        {
            if (name == null || GetClip(name) == null)
                return null;
            AnimationState state;
            if (!m_states.TryGetValue(name, out state))
                m_states[name] = state = new AnimationState();
            state.weight = 1f;
            return state;
        }

        /// <summary>True when there is a clip to play (it is over at once).</summary>
        public bool Play()
        {
            return m_clips.Count > 0;
        }

        public bool Play(PlayMode mode)
        {
            return Play();
        }

        public bool Play(string animation)
        {
            return State(animation) != null;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        /// <summary>The state of the named clip (weight 1), or null when there is no such clip.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return State(animation);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            return State(animation);
        }

        public void Stop()
        {
        }

        public void Rewind()
        {
        }

        public void Sample()
        {
        }

        internal override void AfterClone()
        {
            m_clips = new Dictionary<string, AnimationClip>(m_clips);
            m_states = new Dictionary<string, AnimationState>();
        }
    }
}
