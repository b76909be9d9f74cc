// Stand-in for the game engine's Time: a frame clock advanced by EnginePlayer.Step in fixed steps of 1/30 s (scaled by timeScale; the real-time clock unscaled).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameTime = 1f / 30f;

        internal static float s_time;
        internal static float s_deltaTime;
        internal static int s_frameCount;
        internal static float s_levelLoadTime;
        static float s_timeScale = 1f;
        static float s_realtime;

        /// <summary>Game time in seconds at the start of this frame (sum of the scaled frame times).</summary>
        public static float time
        {
            get { return s_time; }
        }

        public static float deltaTime
        {
            get { return s_deltaTime; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        /// <summary>Real seconds since the player started or was last reset: as on a phone, each frame's unscaled time (1/30 s) adds up, whatever timeScale is.</summary>
        public static float realtimeSinceStartup
        {
            get { return s_realtime; }
        }

        public static int frameCount
        {
            get { return s_frameCount; }
        }

        public static float timeSinceLevelLoad
        {
            get { return s_time - s_levelLoadTime; }
        }

        internal static void Advance()
        {
            s_deltaTime = FrameTime * s_timeScale;
            s_time += s_deltaTime;
            s_realtime += FrameTime;
            s_frameCount++;
        }

        internal static void Reset()
        {
            s_time = 0f;
            s_deltaTime = 0f;
            s_frameCount = 0;
            s_levelLoadTime = 0f;
            s_timeScale = 1f;
            s_realtime = 0f;
        }
    }
}
