// Stand-in for the game engine's legacy Animation: clips have a length and events (a clip is read
// from a JSON file: { "$type": "AnimationClip", "length": s, "wrapMode": "Loop", "events":
// [ { "time": s, "functionName": "Trigger", "stringParameter": "…" } ] }; the inspector's m_clip
// plays whenever the object becomes active); a played clip's time runs once a frame (after the
// scripts' Update) at its state's speed, each event it passes is sent to the object
// (SendMessage), and a clip that does not loop stops at its end. Nothing is posed.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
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

    /// <summary>A function the clip calls on its object at a time.</summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
    }

    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip m_clip;
        internal float m_time;
        internal bool m_playing;
        float m_weight;
        float m_speed = 1f;

        internal AnimationState(AnimationClip clip)
        {
            m_clip = clip;
        }

        /// <summary>The clip's length in seconds.</summary>
        public float length
        {
            get { return m_clip != null ? m_clip.length : 0f; }
        }

        public float time
        {
            get { return m_time; }
            set { m_time = value; }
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

        public bool enabled
        {
            get { return m_playing; }
            set { m_playing = value; }
        }
    }

    public sealed class AnimationClip : Object
    {
        float m_length;
        WrapMode m_wrapMode = WrapMode.Default;
        internal List<AnimationEvent> m_events = new List<AnimationEvent>();

        internal AnimationClip()
        {
        }

        public float length
        {
            get { return m_length; }
        }

        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_events.Add(evt);
            m_events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>A clip from its JSON file; null when the JSON names another type.</summary>
        internal static AnimationClip Read(byte[] bytes, bool typed)
        {
            JsonObject json = Prefab.Parse(bytes);
            if (json == null)
                return null;
            JsonNode type;
            bool named = json.TryGetPropertyValue("$type", out type) && type is JsonValue && type.GetValue<string>() == "AnimationClip";
            if (!named && !(typed && type == null))
                return null;
            AnimationClip clip = new AnimationClip();
            JsonNode node;
            if (json.TryGetPropertyValue("length", out node) && node != null)
                clip.m_length = node.GetValue<float>();
            if (json.TryGetPropertyValue("wrapMode", out node) && node != null)
                clip.m_wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), node.GetValue<string>());
            if (json.TryGetPropertyValue("events", out node) && node is JsonArray)
            {
                foreach (JsonNode e in (JsonArray)node)
                {
                    JsonObject o = e as JsonObject;
                    if (o == null)
                        continue;
                    AnimationEvent evt = new AnimationEvent();
                    JsonNode v;
                    if (o.TryGetPropertyValue("time", out v) && v != null) evt.time = v.GetValue<float>();
                    if (o.TryGetPropertyValue("functionName", out v) && v != null) evt.functionName = v.GetValue<string>();
                    if (o.TryGetPropertyValue("stringParameter", out v) && v != null) evt.stringParameter = v.GetValue<string>();
                    if (o.TryGetPropertyValue("floatParameter", out v) && v != null) evt.floatParameter = v.GetValue<float>();
                    if (o.TryGetPropertyValue("intParameter", out v) && v != null) evt.intParameter = v.GetValue<int>();
                    clip.AddEvent(evt);
                }
            }
            return clip;
        }
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        /// <summary>The inspector's default clip: it plays whenever the object becomes active.</summary>
        AnimationClip m_clip = null;
        AnimationCullingType m_cullingType = AnimationCullingType.AlwaysAnimate;

        public AnimationCullingType cullingType
        {
            get { return m_cullingType; }
            set { m_cullingType = value; }
        }

        /// <summary>True while a clip plays.</summary>
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_states.Values)
                {
                    if (state.m_playing)
                        return true;
                }
                return false;
            }
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null || newName == null)
                return;
            m_clips[newName] = clip;
            m_states.Remove(newName);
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
            AnimationClip clip = GetClip(name);
            if (clip == null)
                return null;
            AnimationState state;
            if (!m_states.TryGetValue(name, out state))
                m_states[name] = state = new AnimationState(clip);
            return state;
        }

        /// <summary>Starts the clip from its beginning at full weight; the others stop.</summary>
        AnimationState Start(string name)
        {
            AnimationState state = State(name);
            if (state == null)
                return null;
            foreach (AnimationState other in m_states.Values)
            {
                other.m_playing = false;
                other.weight = 0f;
            }
            state.m_time = 0f;
            state.m_playing = true;
            state.weight = 1f;
            return state;
        }

        /// <summary>Plays the first clip.</summary>
        public bool Play()
        {
            // Takes the first name in the dictionary rather than the default clip, unlike Unity,
            // which plays the default clip.
            foreach (string name in m_clips.Keys)
                return Start(name) != null;
            return false;
        }

        public bool Play(PlayMode mode)
        {
            // The mode is ignored: every other state stops, as with StopAll in Unity.
            return Play();
        }

        public bool Play(string animation)
        {
            return Start(animation) != null;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        /// <summary>PlayNow: the clip starts at once.</summary>
        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return Start(animation);
        }

        /// <summary>No blending here: the clip starts at once at full weight.</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            return Start(animation);
        }

        /// <summary>
        /// Stopping keeps each state's time, unlike Unity, where Stop also rewinds the animation.
        /// </summary>
        public void Stop()
        {
            foreach (AnimationState state in m_states.Values)
                state.m_playing = false;
        }

        public void Rewind()
        {
            foreach (AnimationState state in m_states.Values)
                state.m_time = 0f;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which applies the current states at once.
        /// </summary>
        public void Sample()
        {
        }

        /// <summary>One frame: the playing clip's time runs on, and each event it passes is sent.</summary>
        void Step(float deltaTime)
        {
            foreach (AnimationState state in new List<AnimationState>(m_states.Values))
            {
                if (!state.m_playing)
                    continue;
                AnimationClip clip = state.m_clip;
                float from = state.m_time;
                float to = from + deltaTime * state.speed;
                // ClampForever stops at the end here, while Unity keeps it playing on its last
                // frame; PingPong restarts from the beginning instead of running backwards.
                bool loop = clip.wrapMode == WrapMode.Loop || clip.wrapMode == WrapMode.PingPong;
                foreach (AnimationEvent evt in clip.m_events.ToArray())
                {
                    bool passed = (evt.time > from || (from == 0f && evt.time == 0f)) && evt.time <= to;
                    if (passed)
                        Send(evt);
                    if (!state.m_playing || m_destroyed || !m_enabled)
                        return;
                }
                state.m_time = to;
                if (to >= clip.length)
                {
                    if (loop && clip.length > 0f)
                        state.m_time = to % clip.length;
                    else
                    {
                        state.m_time = clip.length;
                        state.m_playing = false;
                    }
                }
            }
        }

        internal override void Enabled()
        {
            if (m_clip == null)
                return;
            AddClip(m_clip, m_clip.name);
            Play(m_clip.name);
        }

        void Send(AnimationEvent evt)
        {
            if (string.IsNullOrEmpty(evt.functionName))
                return;
            // The argument is picked by which field is set, not by the receiving method's
            // signature as Unity does.
            object value = evt.stringParameter;
            if (string.IsNullOrEmpty(evt.stringParameter))
                value = evt.floatParameter != 0f ? (object)evt.floatParameter : evt.intParameter;
            Messages.SendMessage(gameObject, evt.functionName, value, true, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Runs every enabled Animation on an active object (the engine does it once a frame, after Update).</summary>
        internal static void StepAll(float deltaTime)
        {
            foreach (Object o in Scene.FindObjectsOfType(typeof(Animation), false))
            {
                Animation animation = (Animation)o;
                if (animation.m_enabled && !animation.m_destroyed)
                    animation.Step(deltaTime);
            }
        }

        internal override void AfterClone()
        {
            m_clips = new Dictionary<string, AnimationClip>(m_clips);
            m_states = new Dictionary<string, AnimationState>();
        }
    }
}
