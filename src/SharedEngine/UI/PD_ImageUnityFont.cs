/*
 * Draws text with a Unity dynamic Font. GetRenderInfo reads the text box's built text and font
 * size, GenerateAtlasPieces turns each drawable character or inline image tag into an AtlasPiece,
 * and the pieces go into the quads. SetRect hands layout to PD_TextSorter. In play mode glyph
 * pieces are cached per character and size. When Unity rebuilds the font texture, the registered
 * callback sets a flag and clears that cache. The next generation pass then regenerates every
 * matching text box under the three GUI roots and returns null, so its own quads stay unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace SharedEngine.UI
{
    public sealed class PD_ImageUnityFont : PD_ImageBase
    {
        /// <summary>
        /// Keyed by character and font size. It is cleared on texture rebuild because a rebuild
        /// moves glyphs and leaves older UV rects pointing at wrong texels.
        /// </summary>
        private List<CachedGlyph> m_cachedGlyph = new List<CachedGlyph>(); // 가지고 있는 글리프(폰트) 정보
        public Font m_font;
        public Material m_material = null;

        /// <summary>
        /// Once true it stays true, so the shader is looked up again at most once per instance.
        /// </summary>
        private bool m_isLoadedShader;      // 쉐이더로드가 끝났나
        /// <summary>
        /// Set by OnRebuildTexture and cleared at the start of RegenerateUnityTextBox.
        /// </summary>
        private bool m_isRebuildTexture;    // 텍스처가 리빌드 되었나

        #region 유니티폰트 뽑는 함수들
        //유니티 폰트에서 비트맵아틀라스로 넘겨주기
        public static AtlasPiece CreateAtlasPieceByUnityFont(Material fontMaterial, CharacterInfo characterInfo)
        {
            // The piece is named by the glyph's character code as a decimal string; for 'A' that
            // is "65".
            AtlasPiece atlasPiece = new AtlasPiece(characterInfo.index.ToString());
            
            // Flipped glyphs get FlipMode.HalfPie and all others get FlipMode.XSymmetric.
            if (characterInfo.flipped)
            {
                atlasPiece.flipMode = FlipMode.HalfPie;
            }
            else
            {
                atlasPiece.flipMode = FlipMode.XSymmetric;
            }         
            atlasPiece.vertRect.SetRect(characterInfo.vert);
            atlasPiece.uvRect.SetRect(characterInfo.uv);
            // The vertex rect moves by half the font size on the second axis; at size 20 it shifts
            // by 10.
            atlasPiece.vertRect.Translate(0f, characterInfo.size / 2f);
            
            atlasPiece.material = fontMaterial;
            // The advance comes from the glyph width and spaces this glyph from the next.
            atlasPiece.advance = characterInfo.width;

            return atlasPiece;
        }
        #endregion

        /// <summary>
        /// Nothing to set up: the font and material come from serialized fields, and the glyph
        /// cache is created with the instance.
        /// </summary>
        public override void Initialize(params object[] parameters)
        {
        }

        #region 렌더 정보를 얻어올 때, (팩토리에서 빌드될 때)
        /// <summary>
        /// uiElement must be a PD_BaseTextBox (the default null cannot be used here), because the
        /// text and font size are read from it.
        /// </summary>
        public override void GetRenderInfo(PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            PD_BaseTextBox textbox = uiElement as PD_BaseTextBox;
            int fontsize = textbox.m_fontSize;
            Shared.UnityDebug.Log.Error(null != m_font, "(ImageUnityFont.GetRenderInfo) m_unityFont 값이 null이야.");

            //글씨를 아틀라스 피스로 만들어주고
            List<AtlasPiece> atlasPieces = GenerateAtlasPieces(textbox.m_buildedText, fontsize);
            // A null result means the font texture was rebuilt and the text boxes were
            // regenerated, so the quads are left as they are.
            if (null == atlasPieces) return;

            imageQuads.SetAtlasPieces(atlasPieces);
        }
        #endregion

        #region 텍스트를 재정렬 해야 할 때..!
        public override void SetRect(UIRect rect, PD_ImageQuads imageQuads, PD_UIElement uiElement = null)
        {
            // With no vertices there is nothing to place, as when the text is only spaces, tags or
            // line feeds.
            if (0 == imageQuads.VertexCount)      // 버텍스가 0개면 실행안함
                return;

            // Resize boxes are tested first and sorted with the last flag true; every other
            // element is cast to PD_UnityTextBox and sorted with false.
            if (uiElement is PD_ResizeTextBox)
            {
                PD_ResizeTextBox textbox = uiElement as PD_ResizeTextBox;
                PD_TextSorter.Sort(imageQuads, textbox.m_buildedText, textbox.m_scale, textbox.m_fontSize, textbox.m_textAlign, rect, true);
            }
            else
            {
                PD_UnityTextBox textbox = uiElement as PD_UnityTextBox;
                PD_TextSorter.Sort(imageQuads, textbox.m_buildedText, textbox.m_scale, textbox.m_fontSize, textbox.m_textAlign, rect, false);
            }
        }
        #endregion

        #region GenerateAtlasPieces (AtlasPiece 생성하기)
        internal List<AtlasPiece> GenerateAtlasPieces(string text, int size)
        {
            // The callback is attached only when the font has none, so a callback already on the
            // font is kept.
            if( null == m_font.textureRebuildCallback ) { 
                m_font.textureRebuildCallback = OnRebuildTexture; }

            List<AtlasPiece> atlasPieces = new List<AtlasPiece>();
            try
            {
                // Requesting characters can make Unity rebuild the font texture and fire
                // OnRebuildTexture, which is why the flag is tested right after.
                m_font.RequestCharactersInTexture(text, size);

                //RequestCharactersInTexture를 실행하고 텍스처 리빌드가 발생했으면 유니티 클래스 전부다 리빌드 시켜줘야 함..
                if (m_isRebuildTexture)
                {
                    // Every text box using this font is rebuilt with the new texture layout, and
                    // this pass returns null instead of pieces built from stale UVs.
                    RegenerateUnityTextBox();
                    return null;
                }
                LoadShader();

                // The index is also advanced inside the loop for multi-character tokens, so each
                // token is consumed once.
                for (int i = 0; i < text.Length; ++i)
                {
                    char ch = text[i];

                    // Skipped characters and spaces add no piece.
                    if (PD_TextSorter.IsSkip(ch))       // 앞에 이미지 인덱스 번호(@LG)가 있는 경우 자른다
                        continue;
                    else if (PD_TextSorter.IsSpace(ch))
                    {
                        continue;
                    }
                    else if (PD_TextSorter.IsLineFeed(text, i))      // 줄바꿈
                    {
                        ++i;
                        continue;
                    }
                    else
                    {
                        string hex;
                        // A color tag is eight characters: i += 7 plus the loop increment moves
                        // from i = 0 to i = 8, past the tag.
                        if (PD_TextSorter.IsColor(text, i, out hex))      // 글자 색 변경
                        {
                            i += 7;
                            continue;
                        }
                        else
                        {
                            AtlasPiece atlasPiece = null;
                            string imageName;
                            int imageIndex;
                            if (PD_TextSorter.IsImage(text, i, out imageName, out imageIndex))
                            {
                                // imageIndex as returned by IsImage is added so that the loop's
                                // ++i lands past the image tag.
                                i += imageIndex;
                                PD_ImageBase image = SharedEngine.Game.AssetManager.Image.Retrieve(imageName);
                                // The inline image uses the first piece of the named image from
                                // AssetManager.
                                atlasPiece = new AtlasPiece(imageName, image[0]);

                                // 폰트에서 똑같이 사이즈가 조정되도록 변경
                                float magnification = size / atlasPiece.vertRect.Height;  // 배율
                                float width = magnification * atlasPiece.vertRect.Width;
                                atlasPiece.vertRect.Width = width;
                                atlasPiece.vertRect.Height = size;

                                // The piece is a copy of the shared image's, so resizing it
                                // leaves every other user of that image at its own size.
                                atlasPiece.advance = size + 3;
                            }
                            else
                            {
                                // Characters the font cannot render are dropped with no piece.
                                if (false == m_font.HasCharacter(ch))
                                {
                                    continue;
                                }

                                // Only in play mode are glyphs cached; outside play mode each
                                // character is built from fresh CharacterInfo every pass.
                                if (true == Application.isPlaying)     // 플레이상태에 있으면..
                                {
                                    // The cache is searched linearly by character and size, so the
                                    // same letter at two sizes gives two entries.
                                    CachedGlyph cachedGlyph = m_cachedGlyph.Find((CachedGlyph rhs) => { return rhs.character == ch && rhs.fontSize == size; });
                                    if (null == cachedGlyph)
                                    {
                                        CharacterInfo info;
                                        m_font.GetCharacterInfo(ch, out info, size);
                                        atlasPiece = CreateAtlasPieceByUnityFont(m_material, info);
                                        cachedGlyph = new CachedGlyph(ch, size, atlasPiece);
                                        m_cachedGlyph.Add(cachedGlyph);
                                    }
                                    // Cached and newly created glyphs are both read back from the
                                    // cache entry, so repeated letters share one AtlasPiece
                                    // instance.
                                    atlasPiece = cachedGlyph.atlasPiece;
                                }
                                else      // 수정할 때
                                {
                                    CharacterInfo info;
                                    m_font.GetCharacterInfo(ch, out info, size);
                                    atlasPiece = CreateAtlasPieceByUnityFont(m_material, info);
                                }
                            }

                            // Pieces are added in text order, one per drawn glyph or image;
                            // skipped tokens leave no gaps.
                            atlasPieces.Add(atlasPiece);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and the pieces gathered so far are still returned.
                Debug.Log("String : " + e.ToString());
            }
            return atlasPieces;
        }
        #endregion

        #region font의 콜백함수
        private void OnRebuildTexture()
        {
            // Only flags the rebuild; the actual regeneration waits for the next
            // GenerateAtlasPieces call.
            m_isRebuildTexture = true;
            m_cachedGlyph.Clear();
        }
        #endregion
        
        private void LoadShader()
        {
            if( true == m_isLoadedShader )
                return;

            // 여기서부터 파괴된 쉐이더 다시 설정
            m_material.shader = Shader.Find(m_material.shader.name);

            m_isLoadedShader = true;
        }
       
        // 이름으로 폰트의 텍스쳐를 숨기면, 실패할 있꺼 같아서 모든 변경된 폰트를 검색하여 씬에 뿌린다..
        private void RegenerateUnityTextBox()
        {
            // Returns at once unless a texture rebuild is pending.
            if (false == m_isRebuildTexture)
                return;

            Debug.Log("RegenerateUnityTextBox");
            // The flag is cleared before the boxes regenerate, so passes after this one find no
            // pending rebuild.
            m_isRebuildTexture = false;

            // All three GUI roots must exist and be active: GameObject.Find skips inactive
            // objects, and a null root fails at GetComponentsInChildren.
            GameObject scaledGUI = GameObject.Find(PD_UIManager.ScaledGUI);
            GameObject nonScaledGUI = GameObject.Find(PD_UIManager.NonScaledGUI);
            GameObject permanentGUI = GameObject.Find(PD_UIManager.PermanentGUI);
            // includeInactive is true, so hidden text boxes are refreshed as well.
            PD_UnityTextBox[] scaledTextBox = scaledGUI.GetComponentsInChildren<PD_UnityTextBox>(true);
            PD_UnityTextBox[] nonScaledTextBox = nonScaledGUI.GetComponentsInChildren<PD_UnityTextBox>(true);
            PD_UnityTextBox[] permanentTextBox = permanentGUI.GetComponentsInChildren<PD_UnityTextBox>(true);

            List<PD_UnityTextBox> allbox = new List<PD_UnityTextBox>();
            allbox.AddRange(scaledTextBox);
            allbox.AddRange(nonScaledTextBox);
            allbox.AddRange(permanentTextBox);

            foreach (PD_UnityTextBox box in allbox)
            {
                try
                {
                    // Only boxes whose image name equals this font's name and that have a current
                    // image are regenerated.
                    if (box.m_imageName != m_font.name || null == box.CurrentImage)   // 다른 폰트 또는 이미지는 갱신하지 마!
                        continue;

                    // Each box has its own try, so one failing box does not stop the others.
                    box.Generate(true);
                }
                catch (Exception e)
                {
                    Debug.Log("Error : " + e);
                }
            }

            //PD_ResizeTextBox도 리셋해줘야 함
            PD_ResizeTextBox[] scaledResizeTextBox = scaledGUI.GetComponentsInChildren<PD_ResizeTextBox>(true);
            PD_ResizeTextBox[] nonScaledResizeTextBox = nonScaledGUI.GetComponentsInChildren<PD_ResizeTextBox>(true);
            PD_ResizeTextBox[] permanentResizeTextBox = permanentGUI.GetComponentsInChildren<PD_ResizeTextBox>(true);

            List<PD_ResizeTextBox> allResizeBox = new List<PD_ResizeTextBox>();
            allResizeBox.AddRange(scaledResizeTextBox);
            allResizeBox.AddRange(nonScaledResizeTextBox);
            allResizeBox.AddRange(permanentResizeTextBox);

            foreach (PD_ResizeTextBox box in allResizeBox)
            {
                if (box.IsUnityText) {
                    try
                    {
                        if (box.m_imageName != m_font.name || null == box.CurrentImage)   // 다른 폰트 또는 이미지는 갱신하지 마!
                            continue;

                        box.Generate(true);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error : " + e);
                    }
                }
            }
        }
    }
}
