// Stand-in for the game engine's AnimationCurve: keys with tangents, evaluated by cubic Hermite interpolation between them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationCurve
    {
        struct Key
        {
            public float time;
            public float value;
            public float inTangent;
            public float outTangent;
        }

        readonly List<Key> m_keys = new List<Key>();
        /// <summary>
        /// Pre-wrap stays Once here, unlike Unity, where preWrapMode can be set.
        /// </summary>
        WrapMode m_preWrapMode = WrapMode.Once;
        WrapMode m_postWrapMode = WrapMode.Once;

        public AnimationCurve()
        {
        }

        /// <summary>What Evaluate does after the last key: Once/Default hold the last value, Loop repeats, PingPong goes back and forth.</summary>
        public WrapMode postWrapMode
        {
            get { return m_postWrapMode; }
            set { m_postWrapMode = value; }
        }

        /// <summary>
        /// A key at a time already taken is inserted before the existing one, whereas Unity's
        /// AddKey adds nothing and returns -1.
        /// </summary>
        void AddKey(float time, float value, float inTangent, float outTangent)
        {
            Key k = new Key { time = time, value = value, inTangent = inTangent, outTangent = outTangent };
            int i = 0;
            while (i < m_keys.Count && m_keys[i].time < time)
                ++i;
            m_keys.Insert(i, k);
        }

        /// <summary>From (timeStart, valueStart) to (timeEnd, valueEnd) with flat ends (a smooth S).</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart, 0f, 0f);
            curve.AddKey(timeEnd, valueEnd, 0f, 0f);
            return curve;
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(timeStart, valueStart, 0f, slope);
            curve.AddKey(timeEnd, valueEnd, slope, 0f);
            return curve;
        }

        /// <summary>The curve's value at the time (0 with no keys).</summary>
        public float Evaluate(float time)
        {
            int n = m_keys.Count;
            if (n == 0)
                return 0f;
            if (n == 1)
                return m_keys[0].value;
            float start = m_keys[0].time;
            float end = m_keys[n - 1].time;
            float length = end - start;
            if (time > end)
                time = Wrap(time, start, length, m_postWrapMode, end);
            else if (time < start)
                time = Wrap(time, start, length, m_preWrapMode, start);

            for (int i = 0; i < n - 1; ++i)
            {
                Key a = m_keys[i];
                Key b = m_keys[i + 1];
                if (time > b.time)
                    continue;
                float dt = b.time - a.time;
                if (dt <= 0f)
                    return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t;
                float t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f;
                float h10 = t3 - 2f * t2 + t;
                float h01 = -2f * t3 + 3f * t2;
                float h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return m_keys[n - 1].value;
        }

        static float Wrap(float time, float start, float length, WrapMode mode, float clampTo)
        {
            if (length <= 0f)
                return clampTo;
            if (mode == WrapMode.Loop)
            {
                float t = (time - start) % length;
                if (t < 0f)
                    t += length;
                return start + t;
            }
            if (mode == WrapMode.PingPong)
            {
                float t = (time - start) % (2f * length);
                if (t < 0f)
                    t += 2f * length;
                return start + (t <= length ? t : 2f * length - t);
            }
            return clampTo;
        }
    }
}
