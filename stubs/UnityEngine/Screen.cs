// Stand-in for the game engine's Screen: a fixed 1280x720 window.
namespace UnityEngine
{
    public static class Screen
    {
        static int s_sleepTimeout = -2;

        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        /// <summary>Recorded only.</summary>
        public static int sleepTimeout
        {
            get { return s_sleepTimeout; }
            set { s_sleepTimeout = value; }
        }
    }
}
