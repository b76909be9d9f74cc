/*
 * Records for a compiled font, shaped for XmlSerializer. Each Glyph element stores its code point,
 * size, offsets, image index and bounds as attributes. PD_Glyphs keeps the glyphs in a list, which
 * the serializer skips, and exposes them through the GlyphArray property, which reads and writes
 * them as a Glyphs array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SharedEngine.UI
{
   [System.Serializable]
    public sealed class  PD_Glyph
    {
        [XmlAttribute("Code")]
        public int      utf32Code;

		[XmlAttribute("UTF8")]
		public string   utf8Code;

		[XmlAttribute("Advance")]
		public int      advance;

		[XmlAttribute("Size")]
		public int      fontSize;

        [XmlAttribute("Width")]
		public int      width;

		[XmlAttribute("Height")]
		public int      height;

		[XmlAttribute("Left")]
		public int      left;

		[XmlAttribute("Top")]
		public int      top;

		[XmlAttribute("ImageIndex")]
		public int      imageIndex;

		[XmlAttribute("XMin")]
		public float    xMin;

		[XmlAttribute("XMax")]
		public float    xMax;

		[XmlAttribute("YMin")]
		public float    yMin;

		[XmlAttribute("YMax")]
		public float    yMax;
        
    }

	
	[System.Serializable]
	[XmlRoot("CompiledFontTable")]
	public sealed class PD_Glyphs
	{
        /// <summary>
        /// The list is ignored so that the glyphs are written only once, through GlyphArray.
        /// </summary>
        [XmlIgnore]
	    public  List<PD_Glyph>  m_glyphList = new List<PD_Glyph>();

        [XmlArray("Glyphs"),XmlArrayItem("Glyph")]
		public      PD_Glyph[]  GlyphArray
		{
			// The getter returns a copy, so editing the returned array does not change
			// m_glyphList.
			get{ return m_glyphList.ToArray(); }
            // The setter copies the incoming array into a new list, which replaces any glyphs held
            // before.
            set{ m_glyphList = new List<PD_Glyph>(value); }
		}
	}
}
