/*
 * Holds one localized text entry as read and written by XmlSerializer. Each entry has an id, a
 * name, up to four parameter strings, and a font index, font size and text for each of four
 * languages, all mapped to XML attributes. The private fields are the storage; the public
 * properties give them attribute names. Parameters gathers the non-empty parameter strings once
 * and keeps that list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Shared.Data
{
    public sealed class StringProperty
    {
        [XmlAttribute("ID")]
        public int id = 0;
        [XmlAttribute("Name")]
        public string name = null;

        /// <summary>
        /// Start as empty strings so Parameters can read their Length when the XML omits an
        /// attribute.
        /// </summary>
        private string parameter1 = "";
        private string parameter2 = "";
        private string parameter3 = "";
        private string parameter4 = "";

        private int korFont = 0;
        private int korFontsize = 0;
        private string kor = null;

        private int engFont = 0;
        private int engFontsize = 0;
        private string eng = null;

        private int jpnFont = 0;
        private int jpnFontsize = 0;
        private string jpn = null;

        private int chnFont = 0;
        private int chnFontsize = 0;
        private string chn = null;

        /// <summary>
        /// Cache behind Parameters; null until the first read.
        /// </summary>
        private List<string> parameters = null;

        /// <summary>
        /// XmlIgnore keeps this derived list out of the serialized form.
        /// </summary>
        [XmlIgnore]
        public List<string> Parameters
        {
            get
            {
                // Built only on first access, so later changes to Parameter1-4 never reach the
                // cached list. Empty strings are skipped and the rest close up: with parameter1
                // "a", parameter2 "" and parameter3 "c" the list is ["a", "c"], so placeholder {1}
                // takes parameter3.
                if (null == parameters)
                {
                    parameters = new List<string>();

                    if (0 != parameter1.Length) parameters.Add(parameter1);
                    if (0 != parameter2.Length) parameters.Add(parameter2);
                    if (0 != parameter3.Length) parameters.Add(parameter3);
                    if (0 != parameter4.Length) parameters.Add(parameter4);
                }
                return parameters;
            }
        }
        [XmlAttribute("Parameter1")]
        public string Parameter1 { get { return parameter1; } set { parameter1 = value; } }
        [XmlAttribute("Parameter2")]
        public string Parameter2 { get { return parameter2; } set { parameter2 = value; } }
        [XmlAttribute("Parameter3")]
        public string Parameter3 { get { return parameter3; } set { parameter3 = value; } }
        [XmlAttribute("Parameter4")]
        public string Parameter4 { get { return parameter4; } set { parameter4 = value; } }

        [XmlAttribute("KoreanFont")]
        public int KoreanFont { get { return korFont; } set { korFont = value; } }
        [XmlAttribute("KoreanFontSize")]
        public int KoreanFontSize { get { return korFontsize; } set { korFontsize = value; } }
        [XmlAttribute("Korean")]
        public string Korean { get { return kor; } set { kor = value; } }

        [XmlAttribute("EnglishFont")]
        public int EnglishFont { get { return engFont; } set { engFont = value; } }
        [XmlAttribute("EnglishFontSize")]
        public int EnglishFontSize { get { return engFontsize; } set { engFontsize = value; } }
        [XmlAttribute("English")]
        public string English { get { return eng; } set { eng = value; } }

        [XmlAttribute("JapaneseFont")]
        public int JapaneseFont { get { return jpnFont; } set { jpnFont = value; } }
        [XmlAttribute("JapaneseFontSize")]
        public int JapaneseFontSize { get { return jpnFontsize; } set { jpnFontsize = value; } }
        [XmlAttribute("Japanese")]
        public string Japanese { get { return jpn; } set { jpn = value; } }

        [XmlAttribute("ChineseFont")]
        public int ChineseFont { get { return chnFont; } set { chnFont = value; } }
        [XmlAttribute("ChineseFontSize")]
        public int ChineseFontSize { get { return chnFontsize; } set { chnFontsize = value; } }
        [XmlAttribute("Chinese")]
        public string Chinese { get { return chn; } set { chn = value; } }
    }
} // Shared.Data
