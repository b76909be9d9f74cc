/*
 * Defines the XML shape of a string table and keeps every loaded entry in one static list. When
 * XmlSerializer deserializes a PDStringTable it assigns StringList, whose setter appends to
 * s_properties, so loading several tables accumulates entries until Clear is called. Lookups scan
 * the list by id and take the first match. A missing id is logged and gives null from GetProperty
 * or an empty string from GetText and GetTextWithParam.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Shared.Data
{
    public sealed class PDStringProperty
    {
        [XmlAttribute("ID")]
        public int id;
        [XmlAttribute("Param1")]
        public string Param1 { get; set; }
        [XmlAttribute("Param2")]
        public string Param2 { get; set; }
        [XmlAttribute("Param3")]
        public string Param3 { get; set; }
        [XmlAttribute("Param4")]
        public string Param4 { get; set; }
        [XmlAttribute("Text")]
        public string Text { get; set; }

        [XmlIgnore]
        List<string> m_parameters = null;
        /// <summary>
        /// Collects the non-empty values of Param1 to Param4, in that order, on first access and
        /// caches them, so later changes to those properties are not reflected. Example: Param1
        /// "a", Param2 empty and Param3 "b" give ["a", "b"].
        /// </summary>
        [XmlIgnore]
        public List<string> Parameters
        {
            get
            {
                if (null == m_parameters)
                {
                    m_parameters = new List<string>();
                    if (!string.IsNullOrEmpty(Param1)) m_parameters.Add(Param1);
                    if (!string.IsNullOrEmpty(Param2)) m_parameters.Add(Param2);
                    if (!string.IsNullOrEmpty(Param3)) m_parameters.Add(Param3);
                    if (!string.IsNullOrEmpty(Param4)) m_parameters.Add(Param4);
                }
                return m_parameters;
            }
        }

    }

    [XmlRootAttribute("StringTable")]
    public class PDStringTable
    {
        static public List<PDStringProperty> s_properties = new List<PDStringProperty>();

        [XmlArray("Strings")]
        [XmlArrayItem("String")]
        public PDStringProperty[] StringList
        {
            // The setter appends rather than replaces, and the getter returns an array copy of the
            // shared list.
            set
            {
                s_properties.AddRange(value);
            }
            get
            {
                return s_properties.ToArray();
            }
        }


        static public PDStringProperty GetProperty(int id)
        {
            PDStringProperty property = s_properties.Find((rhs) =>
                {
                    return rhs.id == id;
                });

            if (null == property)
            {
                Shared.UnityDebug.Log.Error("There isn't property of id " + id + " in PDStringTable..!");
                return null;
            }

            return property;
        }

        static public string GetText(int id)
        {
            PDStringProperty prop = PDStringTable.GetProperty(id);
            if (null == prop)
                return string.Empty;

            return prop.Text;
        }
        static public string GetTextWithParam(int id, params object[] parameters)
        {
            PDStringProperty prop = GetProperty(id);
            if (null == prop)
                return string.Empty;

            // With no parameters the text is returned as is, so braces in it are not read as
            // placeholders; otherwise string.Format fills {0}, {1} and so on.
            if (null == parameters || 0 == parameters.Length)
                return prop.Text;

            return string.Format(prop.Text, parameters);
        }

        static public void Clear()
        {
            s_properties.Clear();
        }
    }
}
