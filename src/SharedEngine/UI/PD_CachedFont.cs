/*
 * A serializable glyph cache grouped by font size. PD_CachedFont holds PD_CachedGlyphs groups, and
 * each group keeps a list of glyphs searched linearly by character. AddCachedGlyph finds the group
 * whose FontSize matches the glyph's fontSize, creates and appends one if none exists, and then
 * appends the glyph. RetrieveAtlasPiece finds the group for the requested size, then the character
 * within it. When the character is missing, it falls back to that size's 'ㅁ' glyph.
 */
using Shared.UnityDebug;
using System;
using System.Collections.Generic;


namespace SharedEngine.UI
{
    [Serializable]
    public class PD_CachedGlyphs
    {
        private PD_CachedGlyphs() { }

        public int fontSize;

        public List<PD_CachedGlyph> cachedGlyphList = new List<PD_CachedGlyph>();

        public int FontSize
        {
            get
            {
                return fontSize;
            }
        }

        public PD_CachedGlyphs(int fontSize)
        {
            this.fontSize = fontSize;
        }

        public void AddCachedGlyph(PD_CachedGlyph cachedGlyph)
        {
            // Duplicates are not checked. Because GetCachedGlyph returns the first match, a glyph
            // added later for the same character is never returned.
            cachedGlyphList.Add(cachedGlyph);
        }

        public PD_CachedGlyph GetCachedGlyph(char character)
        {
            // Returns null when no glyph in this size has the character.
            PD_CachedGlyph _foundCachedGlyph = cachedGlyphList.Find((rhs) => {
                return rhs.character == character;
            });

            return _foundCachedGlyph;
        }
    }
    /// <summary>
    /// 폰트 용
    /// </summary>
    [Serializable]
    public class PD_CachedFont
    {
        public List<PD_CachedGlyphs> cachedGlyphsList = new List<PD_CachedGlyphs>();

        public void AddCachedGlyph(PD_CachedGlyph cachedGlyph)
        {
            PD_CachedGlyphs _foundCachedGlyphs = cachedGlyphsList.Find((rhs) =>
            {
                return rhs.FontSize == cachedGlyph.fontSize;
            });
            
            // Groups are created on demand, so each distinct font size gets exactly one group.
            if(null == _foundCachedGlyphs)
            {
                _foundCachedGlyphs = new PD_CachedGlyphs(cachedGlyph.fontSize);

                cachedGlyphsList.Add(_foundCachedGlyphs);
            }
            
            _foundCachedGlyphs.AddCachedGlyph(cachedGlyph);
        }

        public void RetrieveAtlasPiece(char character, int fontSize, out AtlasPiece atlasPiece)
        {
            PD_CachedGlyphs _foundCachedGlyphs = cachedGlyphsList.Find((rhs) => {
                return rhs.FontSize == fontSize;
                    });

            // The missing size group is reported through Log.Error; execution then continues to
            // the glyph lookup.
            Log.Error(null != _foundCachedGlyphs, string.Format("CacheGlyphs Error FontSize : {0}  Character : {1}", fontSize, character));

            PD_CachedGlyph _foundCachedGlyph = _foundCachedGlyphs.GetCachedGlyph(character);

            Log.Error(null != _foundCachedGlyph, string.Format("Character Not Found FontSize : {0}  Character : {1}",fontSize,character));

            // Falls back to 'ㅁ' at the same font size, so an unknown character still renders as a
            // box shape.
            if(null == _foundCachedGlyph)
            {
                // 대체 문자로 ㅁ 사용.
                _foundCachedGlyph = _foundCachedGlyphs.GetCachedGlyph('ㅁ');
            }

            // The piece is taken from the glyph found directly or from the fallback glyph.
            atlasPiece = _foundCachedGlyph.atlasPiece;
        }
    }
}
