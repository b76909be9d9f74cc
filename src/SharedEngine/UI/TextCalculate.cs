namespace SharedEngine.UI
{
    using System.Collections.Generic;

    /// <summary>
    /// Measures laid-out text against its box, reading the glyph widths from the text's image
    /// elements (one element per visible glyph, as the fonts make them).
    /// </summary>
    public static class TextCalculate
    {
        /// <summary>
        /// Index in text of the first character that does not fit in the first lineCount lines of
        /// the rect, or -1 when the whole text fits. Lines wrap at the rect's width as in
        /// TextSorter; colour codes take no room, a space half the font size.
        /// </summary>
        public static int GetClippedStringIndex(string text, TextAlignType alignType, List<ImageElement> imageElements,
            float scale, int size, UIRect rect, int lineCount)
        {
            int line = 1;
            int elementIndex = 0;
            float x = 0.0f;

            for (int idx = 0; idx < text.Length; ++idx)
            {
                string color;
                if (TextSorter.IsColor(text, idx, out color))
                {
                    idx += color.Length - 1;
                    continue;
                }

                if (TextSorter.IsLineFeed(text, idx))
                {
                    ++line;
                    x = 0.0f;
                    if (line > lineCount)
                        return idx;

                    ++idx;
                    continue;
                }

                char character = text[idx];
                if (TextSorter.IsSkip(character))
                    continue;

                float advance = size * 0.5f * scale;
                if (false == TextSorter.IsSpace(character))
                {
                    advance = elementIndex < imageElements.Count ? imageElements[elementIndex].Advance : 0.0f;
                    ++elementIndex;
                }

                if (x + advance > rect.Width)
                {
                    ++line;
                    x = 0.0f;
                    if (line > lineCount)
                        return idx;
                }

                x += advance;
            }

            return -1;
        }
    }
}
