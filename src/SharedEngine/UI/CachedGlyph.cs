namespace SharedEngine.UI
{
    /// <summary>
    /// Cache key is the pair of character and font size, so one character at two sizes makes two
    /// entries.
    /// </summary>
    [System.Serializable]
    public class CachedGlyph
    {
        public int character;
        public int fontSize;
        public AtlasPiece atlasPiece;

        private CachedGlyph() { }
        public CachedGlyph(char character, int fontSize, AtlasPiece atlasPiece)
        {
            this.character = character;
            this.fontSize = fontSize;
            this.atlasPiece = atlasPiece;
        }
    }
}
