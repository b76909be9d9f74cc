// Stand-in for the game engine's Font: a font with no glyphs (HasCharacter is false for every character).
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public bool flipped;
    }

    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        Material m_material;
        FontTextureRebuildCallback m_textureRebuildCallback;

        internal Font()
        {
        }

        public Material material
        {
            get
            {
                if (Object.IsNullLike(m_material))
                    m_material = new Material();
                return m_material;
            }
            set { m_material = value; }
        }

        /// <summary>Kept; never called, since the (empty) glyph texture is never rebuilt.</summary>
        public FontTextureRebuildCallback textureRebuildCallback
        {
            get { return m_textureRebuildCallback; }
            set { m_textureRebuildCallback = value; }
        }

        public bool HasCharacter(char c)
        {
            return false;
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
        }

        /// <summary>There are no glyphs: false, with an empty CharacterInfo.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();
            info.index = ch;
            info.size = size;
            return false;
        }
    }
}
