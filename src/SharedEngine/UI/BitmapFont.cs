/*
 * Builds label text from a bitmap font stored as nested glyph caches: BitmapFont holds one
 * CachedFont per font index, each grouping CachedGlyphs by font size, each listing the CachedGlyph
 * and atlas piece for a character. CreateTextMesh walks the text, skips line breaks, spaces,
 * literal backslash-n and colour codes that change the current colour, and fills the caller's
 * ImageElement list with one element per drawable character, reusing existing ones and taking new
 * ones from AssetManager. Leftover elements are restored and removed. Material shaders are
 * re-resolved by name once before the first lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Game;

namespace SharedEngine.UI
{
	[System.Serializable]
	public class CachedGlyphs
	{
		public int FontSize
		{
			get { return fontSize; }
		}
		
		private CachedGlyphs() {}
		
		public CachedGlyphs( int fontSize )
		{
			this.fontSize = fontSize;
		}
		
		public void AddCachedGlyph( CachedGlyph cachedGlyph )
		{
			cachedGlyphList.Add( cachedGlyph );
		}
		
		/// <summary>
		/// Linear search; returns null when the character is not cached for this size.
		/// </summary>
		public CachedGlyph GetCachedGlyph( char character )
		{
			CachedGlyph cg = cachedGlyphList.Find( 
				delegate( CachedGlyph rhs ) 
				{
					return rhs.character == character;
				}
			);
			
			return cg;
		}
		
		public int fontSize;
		public List<CachedGlyph> cachedGlyphList = new List<CachedGlyph>();
	}
	
	[System.Serializable]
	public class CachedFont
	{	
		private CachedFont() {}
		
		public CachedFont( int fontIndex )
		{
			this.fontIndex = fontIndex;
		}
		
		public void AddCachedGlyph( CachedGlyph cachedGlyph )
		{
			// Glyphs are bucketed by their own fontSize; a bucket is created with the first glyph
			// of a new size.
			CachedGlyphs cachedGlyphs = cachedGlyphsList.Find( 
				delegate( CachedGlyphs rhs ) 
				{
					return rhs.FontSize == cachedGlyph.fontSize;
				}
			);
			
			if( null == cachedGlyphs )
			{
				cachedGlyphs = new CachedGlyphs( cachedGlyph.fontSize );
				cachedGlyphsList.Add( cachedGlyphs );
			}
			
			cachedGlyphs.AddCachedGlyph( cachedGlyph );
		}
		
		public void RetrieveAtlasPiece( char character, int fontSize, out AtlasPiece atlasPiece )
		{
			// The size must match exactly; no nearby size is tried.
			CachedGlyphs cachedGlyphs = cachedGlyphsList.Find( 
				delegate( CachedGlyphs rhs ) 
				{
					return rhs.FontSize == fontSize;
				}
			);
			
			Shared.UnityDebug.Log.Error( null != cachedGlyphs, string.Format("CacheGlyphs Error FontSize : {0}  Character : {1}", fontSize, character) );
			
			CachedGlyph cachedGlyph = cachedGlyphs.GetCachedGlyph(character);

			// A character missing at this size is logged and replaced by the 'ㅁ' glyph of the same
			// size.
			Shared.UnityDebug.Log.Error( null != cachedGlyph, string.Format("Character Not Found FontSize : {0}  Character : {1}", fontSize, character) );

			// 없다면 'ㅁ'
			if(cachedGlyph == null)
				cachedGlyph = cachedGlyphs.GetCachedGlyph('ㅁ');
			
			atlasPiece = cachedGlyph.atlasPiece;
		}
		
		public int fontIndex;
		public List<CachedGlyphs> cachedGlyphsList = new List<CachedGlyphs>();
	}
	

	public sealed class BitmapFont : ScriptableObject 
	{
		public string FontName
		{
			get { return fontName; }
			set { fontName = value; }
		}
		
		private void LoadShader()
		{
			// Runs once per instance; each material's shader is replaced by what Shader.Find
			// returns for its current name.
			if(isLoadedShader)
				return;
			
			foreach(Material material in includedMaterial)
			{
				material.shader = Shader.Find(material.shader.name);
			}

			isLoadedShader = true;
		}
		
		//
		// imageElements에 보관을 하지만, 해당 함수를 사용하는 것은 어디까지나 Label 이다.
		// 그러므로, Label을 수정하는 방식을 팔요로 한다.
		// 
		public void CreateTextMesh( Transform parent, string text, 
			int fontIndex, int size, float scale, List<ImageElement> imageElements ) 
		{
			// A colour code applies to every following character until the next code.
			Color currentColor = Color.white;
			// Number of elements filled so far, and so the index of the next one to fill.
			int count = 0;
			
			// * 해당 루프는 Index를 증가하여 문자 하나를 분리하여 처리한다.
			for(int i=0; i<text.Length; ++i)
			{
				char ch = text[i];
				
				switch(ch)
				{
				// Line breaks and nulls draw nothing and use no element.
				case '\n': continue;
				case '\r': continue;
				case '\0': continue;
                }
				
				// color
				if(ch == '#')
				{
					// A '#' with at least 8 characters from it is tested as a colour code; if
					// accepted, i += 7 plus the loop's ++i skips all 8, so a code at index 3
					// resumes at index 11.
					int remain = text.Length - i;
					if(remain >= 8)
					{
						string colorText = text.Substring(i, 8);
						
						if(ColorString.IsColorString(colorText))
						{
							currentColor = ColorString.GetColorFromString(colorText);

							i += 7;
							continue;
						}
					}
				}
				
				// Spaces use no element either.
				if(ch == ' ') 
				{
					continue;
				}
				
				//
				// line feed
				// 
				if(ch == '\\' && i + 1 < text.Length)
				{
					// The two characters backslash and n are skipped as a line feed instead of
					// being drawn.
					string two = text.Substring(i, 2);
					
					if(two == "\\n")
					{
						++i;
						continue;
					}
				}
				
				//
				// Normal Char
				// Label의 Element를 제작한다.
				//

				// get atlas piece
				AtlasPiece atlasPiece = RetrieveAtlasPiece(ch, fontIndex, size);
				
				// A character without an atlas piece is skipped with a warning and uses no
				// element.
				if(null == atlasPiece)
				{
					Shared.UnityDebug.Log.Warning("Invalid Letter..! : " + ch + " Index : " + i);
					continue;
				}

				// imageElements 범위가 3~4라고 할때
				// count가 4이상이라면 새로이 할당한다.
				if(count >= imageElements.Count)
				{
					// The list is shorter than needed, so a new element is taken from AssetManager
					// and appended.
					ImageElement ie = SharedEngine.Game.AssetManager.ImageElement.Retrieve(atlasPiece, parent);
					ie.name = text[i].ToString();
					
					ie.SetColor(currentColor);
					imageElements.Add(ie);
				}
				else
				{
					if(null == imageElements[count])
					{
						Shared.UnityDebug.Log.Error(string.Format("ImageElement is NULL, Index : {0}", count));

						ImageElement ie = SharedEngine.Game.AssetManager.ImageElement.Retrieve(atlasPiece, parent);
						ie.name = text[i].ToString();
						
						ie.SetColor(currentColor);
						imageElements[count] = ie;
					}
					else
					{
						// 중복되서 사용할 수 있으므로 이때는 Mesh만 조절하도록 한다.
						ImageElement ie = imageElements[count];
						// An existing element is reused by regenerating its mesh for the new
						// piece.
						ie.GenerateMesh(atlasPiece);
						
						ie.name = text[i].ToString();
						ie.SetColor(currentColor);
					}					
				}

				++count;
			}
			
			// 남겨진 엘리먼트들을 초기화 시킨다.
			for(int i=count; i<imageElements.Count; ++i)
			{
				// Example: five elements and three drawn characters restore and null elements 3
				// and 4; RemoveAll then drops them, leaving three.
				imageElements[i].Restore();
				imageElements[i] = null;
			}

			imageElements.RemoveAll(
				delegate (ImageElement rhs) 
				{
					return null == rhs;
				});
		}

		private AtlasPiece RetrieveAtlasPiece( char character, int fontIndex, int fontSize )
		{
			LoadShader();

			// fontIndex indexes cachedFonts directly and must be in range.
			CachedFont cachedFont = cachedFonts[fontIndex];
			
			AtlasPiece atlasPiece = null;
			cachedFont.RetrieveAtlasPiece( character, fontSize, out atlasPiece );
			
			return atlasPiece;
		}
		
		public string fontName = "";
		
		// FontIndex로 얻어낸다!
		public List<Material> includedMaterial = new List<Material>();
		public CachedFont[] cachedFonts; // 자체 재질 사용..
		
		/// <summary>
		/// Set after the first LoadShader call.
		/// </summary>
		private bool isLoadedShader = false;
	}
}
