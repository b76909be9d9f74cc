/*
 * Turns a string into one image element per visible character of a Unity dynamic font, caching
 * glyph atlas pieces per character and size while playing, and regenerates affected text boxes
 * after Unity rebuilds the font texture. CreateImageElements registers the instance in a shared
 * list, hooks the rebuild callback and requests the characters, then walks the text, skipping
 * color codes, spaces and backslash-n escapes, and reuses or pools elements by index.
 * OnRebuildTexture sets a flag and clears the cache. The finally block then runs
 * RegenerateUnityTextBox, which consumes the flag and regenerates matching text boxes under three
 * named root objects.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Game;


namespace SharedEngine.UI
{
	[System.Serializable]
	public class UnityFont
	{
		public Font m_font;
		public Material m_material;

		bool m_isLoadedShader;

		/// <summary>
		/// Instances join this list on their first CreateImageElements call, so ClearAllCachedGlyph
		/// reaches only fonts that have drawn text.
		/// </summary>
		public static List<UnityFont> s_unityFontList = new List<UnityFont>();
		/// <summary>
		/// Searched linearly by character and font size, so the same character at two sizes gets
		/// two entries.
		/// </summary>
		List<CachedGlyph> m_cachedGlyph = new List<CachedGlyph>();

		/// <summary>
		/// Set by the texture rebuild callback and cleared by RegenerateUnityTextBox; while it is
		/// set, CreateImageElements builds no elements.
		/// </summary>
		private bool m_isRebuildTexture;

		public static void ClearAllCachedGlyph()
		{
			s_unityFontList.ForEach(rhs =>
			{
				rhs.ClearCachedGlyph();
			});
		}

		public static AtlasPiece CreateAtlasPieceByUnityFont(Material fontMaterial, CharacterInfo characterInfo)
		{
			AtlasPiece atlasPiece = new AtlasPiece(characterInfo.index.ToString());
			if (characterInfo.flipped == true)
				atlasPiece.flipMode = FlipMode.HalfPie;
			else
				atlasPiece.flipMode = FlipMode.XSymmetric;

			atlasPiece.vertRect.SetRect(characterInfo.vert);
			atlasPiece.uvRect.SetRect(characterInfo.uv);
			// Shifts the vertex rectangle up by half the glyph's size value, e.g. 8 units for size
			// 16.
			atlasPiece.vertRect.Translate(0f, characterInfo.size * 0.5f);
			atlasPiece.material = fontMaterial;
			atlasPiece.advance = characterInfo.width;

			return atlasPiece;
		}

		private void OnRebuildTexture()
		{
			Shared.UnityDebug.Log.Info("OnRebuildTexture..!");

			m_isRebuildTexture = true;

			//캐쉬된 글리프 정보를 모두 삭제한다.
			ClearCachedGlyph();
		}

		void LoadShader()
		{
			if (m_isLoadedShader == true)
				return;

			// Looks the shader up again by its current name, at most once per instance.
			m_material.shader = Shader.Find(m_material.shader.name);
			m_isLoadedShader = true;
		}

		void RegenerateUnityTextBox()
		{
			if (m_isRebuildTexture == false)
				return;

			m_isRebuildTexture = false;

			// UnityFont를 쓰고있는 ImageElement의 Mesh를 다시 만들어야 한다.
			GameObject scaledGUI = GameObject.Find("ScaledGUI");
			GameObject nonScaledGUI = GameObject.Find("NonScaledGUI");
			GameObject permanentGUI = GameObject.Find("PermanentGUI");

			// Passing true also collects components on inactive objects.
			UnityTextBox[] unityTextBoxScaled = scaledGUI.GetComponentsInChildren<UnityTextBox>(true);
			UnityTextBox[] unityTextBoxNonScaled = nonScaledGUI.GetComponentsInChildren<UnityTextBox>(true);
			UnityTextBox[] unityTextBoxPermanentGUI = permanentGUI.GetComponentsInChildren<UnityTextBox>(true);

			List<UnityTextBox> unityTextBoxList = new List<UnityTextBox>();
			unityTextBoxList.AddRange(unityTextBoxScaled);
			unityTextBoxList.AddRange(unityTextBoxNonScaled);
			unityTextBoxList.AddRange(unityTextBoxPermanentGUI);

			foreach (var unityTextBox in unityTextBoxList)
			{
				try
				{
					// A box is matched to this font by its compositor's name, and a failing box is
					// logged without stopping the others.
					if (unityTextBox.UIRenderer.CurrentImageCompositor.name != m_font.name)
						continue;

					unityTextBox.GenerateSelf();
					unityTextBox.RequestClip();
				}
				catch (System.Exception e)
				{
					Debug.Log("Error : " + e);
				}
			}


			ResizeTextBox[] resizeTextBoxScaled = scaledGUI.GetComponentsInChildren<ResizeTextBox>(true);
			ResizeTextBox[] resizeTextBoxNonScaled = nonScaledGUI.GetComponentsInChildren<ResizeTextBox>(true);
			ResizeTextBox[] resizeTextBoxPermanentGUI = permanentGUI.GetComponentsInChildren<ResizeTextBox>(true);


			List<ResizeTextBox> resizeTextBoxList = new List<ResizeTextBox>();
			resizeTextBoxList.AddRange(resizeTextBoxScaled);
			resizeTextBoxList.AddRange(resizeTextBoxNonScaled);
			resizeTextBoxList.AddRange(resizeTextBoxPermanentGUI);

			foreach (var resizeTextBox in resizeTextBoxList)
			{
				try
				{
					if (resizeTextBox.UIRenderer.CurrentImageCompositor.name != m_font.name)
						continue;

					resizeTextBox.GenerateSelf();
					resizeTextBox.RequestClip();
				}
				catch (System.Exception e)
				{
					Debug.Log("Error : " + e);
				}
			}
		}

		public void ClearCachedGlyph()
		{
			m_cachedGlyph.Clear();
		}

		internal void CreateImageElements(Transform parent, List<ImageElement> imageElements, string text, int fontSize)
		{
			// A callback is installed only when none is set, so an existing one is kept.
			if (m_font.textureRebuildCallback == null)
				m_font.textureRebuildCallback = new Font.FontTextureRebuildCallback(OnRebuildTexture);

			if (s_unityFontList.Contains(this) == false)
				s_unityFontList.Add(this);

			try
			{
				// Requesting comes before the flag check below, so a rebuild seen by then skips
				// building this pass.
				m_font.RequestCharactersInTexture(text, fontSize);

				if (m_isRebuildTexture == false)
				{
					LoadShader();

					int usedElementCount = 0;
					Color textColor = Color.white;

					List<CachedGlyph> cachedGlyphs = m_cachedGlyph;
					for (int i = 0; i < text.Length; ++i)
					{
						char character = text[i];
						if (character == '#')
						{
							//# 이지만 길이가 부족하면 패스
							int length = text.Length - i;
							// A color code is eight characters long; i += 7 plus the loop's
							// increment skips all eight. Shorter or invalid sequences fall through
							// and '#' is drawn as a glyph.
							if (length >= 8)
							{
								string substring = text.Substring(i, 8);
								if (ColorString.IsColorString(substring) == true)
								{
									textColor = ColorString.GetColorFromString(substring);
									i = i + 7;
									continue;
								}
							}
						}

						else if (character == ' ')
						{
							continue;
						}
						else if (character == '\\')
						{
							int length = text.Length - i;
							if (length >= 2)
							{
								string substring = text.Substring(i, 2);
								// A literal backslash followed by 'n' is skipped as two characters
								// and makes no element; a lone backslash is drawn.
								if (substring == "\\n")
								{
									++i;
									continue;
								}
							}
						}

						// Characters the font lacks take no element slot.
						if (m_font.HasCharacter(character) == false)
						{
							continue;
						}

						AtlasPiece atlasPiece = null;

						// Glyphs are cached only in play mode; outside it every character is
						// looked up again.
						if (Application.isPlaying == true)
						{
							CachedGlyph cachedGlyph = cachedGlyphs.Find(rhs => { return rhs.character == character && rhs.fontSize == fontSize; });
							if (cachedGlyph == null)
							{
								CharacterInfo characterInfo;
								m_font.GetCharacterInfo(character, out characterInfo, fontSize);

								atlasPiece = CreateAtlasPieceByUnityFont(m_font.material, characterInfo);

								cachedGlyph = new CachedGlyph(character, fontSize, atlasPiece);
								cachedGlyphs.Add(cachedGlyph);
							}

							atlasPiece = cachedGlyph.atlasPiece;
						}
						else
						{
							CharacterInfo characterInfo;
							m_font.GetCharacterInfo(character, out characterInfo, fontSize);
							atlasPiece = CreateAtlasPieceByUnityFont(m_font.material, characterInfo);
						}

						// Elements are reused by index: past the end of the list a pooled element
						// is retrieved and appended, a null slot is logged and replaced, otherwise
						// the existing mesh is regenerated.
						if (usedElementCount >= imageElements.Count)
						{
							var imageElement = AssetManager.ImageElement.Retrieve(atlasPiece, parent);
							imageElement.name = text[i].ToString();
							imageElement.SetColor(textColor);
							imageElements.Add(imageElement);
						}
						else if (null == imageElements[usedElementCount])
						{
							Shared.UnityDebug.Log.Error(string.Format("ImageElement is NULL, Index : {0}", usedElementCount));

							var imageElement = AssetManager.ImageElement.Retrieve(atlasPiece, parent);
							imageElement.name = text[i].ToString();
							imageElement.SetColor(textColor);
							imageElements[usedElementCount] = imageElement;
						}
						else
						{
							var imageElement = imageElements[usedElementCount];
							imageElement.GenerateMesh(atlasPiece);
							imageElement.name = text[i].ToString();
							imageElement.SetColor(textColor);
						}

						++usedElementCount;
					}

					// Leftover elements go back to the pool and are nulled, then removed; e.g.
					// five elements and text "a b" use two, so indices 2 to 4 are removed.
					for (int i =usedElementCount;i<imageElements.Count; i++)
					{
						imageElements[i].Restore();
						imageElements[i] = null;
					}

					imageElements.RemoveAll(rhs => { return null == rhs; });
				}
			}
			catch (System.Exception e)
			{
				// The exception is only logged; the finally block still runs.
				Debug.Log("String : " + e.ToString());
				return;
			}
			finally
			{
				// Running this in finally regenerates boxes after a rebuild even when generation
				// was skipped or threw.
				RegenerateUnityTextBox();
			}
		}
	}
}
