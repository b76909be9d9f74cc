// Stand-in for the game engine's Rect: an axis-aligned rectangle given by position and size.
namespace UnityEngine
{
    public struct Rect
    {
        /// <summary>
        /// Unity's x, y, width and height are public.
        /// </summary>
        internal float m_x;
        internal float m_y;
        internal float m_width;
        internal float m_height;

        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public float xMin { get { return m_x; } }
        public float yMin { get { return m_y; } }
        public float xMax { get { return m_x + m_width; } }
        public float yMax { get { return m_y + m_height; } }

        public override string ToString()
        {
            return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
        }
    }
}
