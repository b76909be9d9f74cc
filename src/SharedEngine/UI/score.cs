/*
 * Models a compiled font table as XML. The CompiledFontTable root holds a Glyphs array of Glyph
 * elements, and each glyph is an attribute-only record of one character's codes, metrics, font and
 * image indices and bounding range. The lookups scan the glyph list by font index.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SharedEngine.UI
{
	[Serializable]
	public sealed class Glyph
	{
		[XmlAttribute( "Code" )]
		public int			m_utf32Code = 0;
		
		[XmlAttribute( "UTF8" )]
		public string		m_utf8Code;
		

		[XmlAttribute( "Advance" )]		
		public int			m_advance = 0;
		
		[XmlAttribute( "Size" )]
		public int			m_fontSize = 0;
		
		[XmlAttribute( "FontIndex" )]
		public int			m_fontIndex = 0;
		

		[XmlAttribute( "Width" )]
		public int			m_width = 0;
		
		[XmlAttribute( "Height" )]
		public int			m_height = 0;
		

		[XmlAttribute( "Left" )]
		public int			m_left = 0;
		
		[XmlAttribute( "Top" )]
		public int			m_top = 0;
		

		[XmlAttribute( "ImageIndex" )]
		public int			m_imageIndex = 0;
		
		
		[XmlAttribute( "XMin" )]
		public float		m_xMin = 0.0f;
		
		[XmlAttribute( "XMax" )]
		public float		m_xMax = 0.0f;
		
		[XmlAttribute( "YMin" )]		
		public float		m_yMin = 0.0f;
		
		[XmlAttribute( "YMax" )]
		public float		m_yMax = 0.0f;
	}	

	[Serializable]
	[XmlRoot( "CompiledFontTable" )]
	public sealed class Glyphs
	{
		/// <summary>
		/// The list itself is excluded from the XML and is serialized only through GlyphArray.
		/// </summary>
		[XmlIgnore]
		public List<Glyph>		m_glyphList = new List<Glyph>();		
		
		[XmlArray( "Glyphs" )]
		[XmlArrayItem("Glyph")]
		public Glyph[]			GlyphArray
		{
			get
			{
				// Each read builds a new array, so changes to the returned array do not reach the
				// list. The setter likewise copies the incoming array into a new list.
				return m_glyphList.ToArray();
			}
			
			set
			{
				m_glyphList = new List<Glyph>( value );
			}
		}
		
		public int
		GetLastFontIndex()
		{
			// Because the maximum starts at 0, an empty table and a table whose glyphs all use
			// font 0 both return 0; indices 0, 2 and 1 give 2.
			int			maxFontIndex = 0;
			
			foreach( Glyph glyph in m_glyphList )
			{
				maxFontIndex = Mathf.Max( maxFontIndex, glyph.m_fontIndex );
			}
			
			return ( maxFontIndex );
		}

		public List<Glyph>
		GetGlyphsByFontIndex(int fontIndex)
		{
			// Returns a new list, which is empty when no glyph uses the index.
			List<Glyph>	glyphs = m_glyphList.FindAll( rhs => ( rhs.m_fontIndex == fontIndex ) );
			
			return ( glyphs );
		}
	}
}
