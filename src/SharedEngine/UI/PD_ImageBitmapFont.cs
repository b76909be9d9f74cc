/*
 * Renders text boxes with a pre-baked bitmap font. GetRenderInfo resolves the font size, using the
 * box's m_fontSize or m_defaultFontSize when that is zero. It then reuses the cached atlas piece
 * list for that size and text, or builds one with GenerateAtlasPieces and caches it, and hands the
 * pieces to the quads. SetRect lays those quads out through PD_TextSorter, passing false as the
 * final argument for PD_ResizeTextBox and true otherwise. GenerateAtlasPieces walks the text,
 * skips characters that produce no glyph (skip, space, line feed and color sequences), and looks
 * up each remaining character in cachedFont. Shaders of includedMaterial are re-resolved once, on
 * first glyph lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared.UnityDebug;


namespace SharedEngine.UI
{
    public sealed class PD_ImageBitmapFont : PD_ImageBase
	{
        /// <summary>
        /// One generated piece list per text and size pair. Nothing in this class removes entries,
        /// so every distinct string shown adds one.
        /// </summary>
        private class TextCache
        {
            public string text;
            public int size;
            public List<AtlasPiece> atlasPieces = new List<AtlasPiece>();
        }

		public string fontName = "";
        public List<Material> includedMaterial = new List<Material>();

        public PD_CachedFont cachedFont;

        public int m_defaultFontSize;

        /// <summary>
        /// Set after the first LoadShader, so later calls return at once.
        /// </summary>
        private bool isLoadedShader;

        private List<TextCache> m_textCaches = new List<TextCache>();


        public override void Initialize( params object[] parameters )
        {
        }

        public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            PD_BaseTextBox _baseTextBox = uiElement as PD_BaseTextBox;
            // Example: an m_fontSize of 0 with m_defaultFontSize 24 gives 24, and an m_fontSize of
            // 18 stays 18.
            int _fontSize = _baseTextBox.m_fontSize == 0 ? m_defaultFontSize : _baseTextBox.m_fontSize;

            List<AtlasPiece> _atlasPieces = null;

            // A cache hit needs both the size and the built text to match; the search is linear
            // over all cached entries.
            TextCache _textCache = m_textCaches.Find((rhs) => { return rhs.size == _fontSize && rhs.text == _baseTextBox.m_buildedText;});
            if(null == _textCache)
            {
                _atlasPieces = GenerateAtlasPieces(_baseTextBox.m_buildedText, _fontSize);

                _textCache = new TextCache();
                _textCache.size = _fontSize;
                _textCache.text = _baseTextBox.m_buildedText;
                _textCache.atlasPieces = _atlasPieces;

                m_textCaches.Add(_textCache);
            }
            else
            {
                // On a hit, the same list instance is handed to the quads again, with no copy.
                _atlasPieces = _textCache.atlasPieces;
            }

            imageQuads.SetAtlasPieces(_atlasPieces);
        }

        public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            // With no vertices there is nothing to lay out, for example when every character was
            // skipped.
            if(0 == imageQuads.VertexCount)
            {
                Log.Info("(ImageBitmapFont) imageQuads Quad Count가 0입니다.");
                return;
            }

            if(uiElement is PD_ResizeTextBox)
            {
                PD_BaseTextBox _baseTextBox = uiElement as PD_BaseTextBox;
                int _fontSize = _baseTextBox.m_fontSize == 0 ? m_defaultFontSize : _baseTextBox.m_fontSize;
                PD_TextSorter.Sort(imageQuads, _baseTextBox.m_buildedText, _baseTextBox.m_scale, _fontSize, _baseTextBox.m_textAlign, rect, false);
            }
            else
            {
                PD_BaseTextBox _baseTextBox = uiElement as PD_BaseTextBox;
                int _fontSize = _baseTextBox.m_fontSize == 0 ? m_defaultFontSize : _baseTextBox.m_fontSize;
                PD_TextSorter.Sort(imageQuads, _baseTextBox.m_buildedText, _baseTextBox.m_scale, _fontSize, _baseTextBox.m_textAlign, rect, true);
            }
        }

        private List<AtlasPiece> GenerateAtlasPieces(string text, int size)
        {
            List<AtlasPiece> _pieceList = new List<AtlasPiece>();

            for (int i = 0; i < text.Length; i++)
            {
                char _character = text[i];

                // String.Format()에 의한 ,가 들어와 있을 확률이 있어서 걸러줌.
                if(PD_TextSorter.IsSkip(_character) || PD_TextSorter.IsSpace(_character))
                {
                    continue;
                }

                if (PD_TextSorter.IsLineFeed(text, i))
                {
                    // A line feed covers two characters. The extra i++ plus the loop increment
                    // resume at index i + 2.
                    i++;
                    continue;
                }
                
                string _colorStr;
                if (PD_TextSorter.IsColor(text, i, out _colorStr))
                {
                    // A color sequence is jumped over: i += 7 plus the loop increment resume at
                    // index i + 8.
                    i += 7;
                    continue;
                }

                // Called per glyph, but it does real work only once.
                LoadShader();

                AtlasPiece _atlasPiece = null;
                cachedFont.RetrieveAtlasPiece(_character, size, out _atlasPiece);

                // An unresolved character is warned about and dropped, so the piece list can be
                // shorter than the visible characters.
                if (null == _atlasPiece)
                {
                    Log.Warning("Invalid Letter..! : " + _character + " Index : " + i);
                    continue;
                }

                _pieceList.Add(_atlasPiece);
            }

            return _pieceList;
        }

        private void LoadShader()
        {
            if(isLoadedShader) { return; }

            // includedMaterial에 등록된 머테리얼에 대한 쉐이더를 리로드 시킴.
            foreach (Material _material in includedMaterial)
            {
                // Looks up each material's shader again by its own name and reassigns the result
                // to the material.
                _material.shader = Shader.Find(_material.shader.name);
            }

            isLoadedShader = true;
        }
	}
}
