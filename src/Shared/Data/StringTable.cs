/*
 * Keeps one process-wide table of StringProperty entries and looks up their Korean text by id or
 * by name. The instance property StringList reads and replaces the static list, so deserializing
 * any StringTable loads the global table. Lookups use List.Find, so with duplicate ids or names
 * the first entry wins; a miss is logged through Log.Error and returns null. Most lookups resolve
 * each stored parameter through StringMap.GetString and pass the results to String.Format as the
 * text's placeholders.
 */
using System;
using System.Collections.Generic;
using Shared.UnityDebug;
using System.Xml.Serialization;

namespace Shared.Data
{
    [XmlRoot("StringTable")]
    public class StringTable
    {
        [XmlArray("Strings")]
        [XmlArrayItem("String")]
        public StringProperty[] StringList
        {
            // Returns a copy, so changing the array does not change the table.
            get { return s_properties.ToArray(); }
            // Replaces the whole table with a copy of the given entries.
            set { s_properties = new List<StringProperty>(value); }
        }

        public static List<StringProperty> s_properties = new List<StringProperty>();

        public static StringProperty GetProperty(int id, out string text, out int fontIndex, out int fontSize)
        {
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.id == id));

            // Outputs are set before the lookup so they hold empty text and zeros when the id is
            // missing.
            text = "";
            fontIndex = 0;
            fontSize = 0;

            if (null == property)
            {
                Log.Error(String.Format("There isn't property of id " + id + " in StringTable..!"));
                return null;
            }

            text = property.Korean;
            fontSize = property.KoreanFontSize;
            fontIndex = property.KoreanFont;
            
            
            try
            {
                if (0 != property.Parameters.Count)
                {
                    List<object> parameters = new List<object>();

                    property.Parameters.ForEach((string rhs) =>
                    {
                        parameters.Add(StringMap.GetString(rhs));
                    });
                    // Parameters fill placeholders in order: text "{0} x{1}" with parameters
                    // resolving to "Gold" and "3" gives "Gold x3".
                    text = String.Format(text, parameters.ToArray());
                }
            }
            catch
            {
                // Any failure while resolving or formatting, such as a placeholder index beyond
                // the parameter count, replaces the text with this message; the property is still
                // returned.
                text = String.Format("ID : {0} String Build Exception", id);
            }

            return property;
        }

        public static StringProperty GetPropertyNoParam(int id, ref string text)
        {
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.id == id));

            if (null == property)
            {
                Log.Error(String.Format("There isn't property of id " + id + " in StringTable..!"));
                return null;
            }

            // Raw Korean text, with any placeholders left unfilled.
            text = property.Korean;
           

            return property;
        }

        public static StringProperty GetProperty(int id, ref string text)
        {
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.id == id));

            if (null == property)
            {
                // On a miss, text keeps whatever value the caller passed in.
                Log.Error(String.Format("There isn't property of id " + id + " in StringTable..!"));
                return null;
            }

            text = property.Korean;

            try
            {
                if (0 != property.Parameters.Count)
                {
                    List<object> parameters = new List<object>();

                    property.Parameters.ForEach((string rhs) =>
                    {
                        parameters.Add(StringMap.GetString(rhs));
                    });
                    text = String.Format(text, parameters.ToArray());
                }
            }
            catch
            {
                text = String.Format("ID : {0} String Build Exception", id);
            }
            return property;
        }

        public static StringProperty GetProperty(string name, ref string text, ref int fontIndex)
        {
            // Names are compared with ordinal, case-sensitive string equality.
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.name == name));

            if (null == property)
            {
                Log.Error(String.Format("There isn't property of name " + name + " in StingTable..!"));
                return null;
            }

            text = property.Korean;
            fontIndex = property.KoreanFont;
            
            try
            {
                if (0 != property.Parameters.Count)
                {
                    List<object> parameters = new List<object>();

                    property.Parameters.ForEach((rhs) =>
                    {
                        parameters.Add(StringMap.GetString(rhs));
                    });
                    text = String.Format(text, parameters.ToArray());
                }
            }
            catch
            {
                text = String.Format("Name : {0} String Build Exception", name);
            }

            return property;
        }

        public static StringProperty GetProperty(int id)
        {
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.id == id));

            if (null == property)
            {
                Log.Error(String.Format("There isn't property of id " + id + " in StringTable..!"));

                return null;
            }
            return property;
        }
        public static bool IsExistedParameter(int id)
        {
            
            StringProperty property = s_properties.Find((StringProperty rhs) => (rhs.id == id));
            // Only logs a missing id; the next line returns false for it.
            Log.Error(null != property, String.Format("There isn't property of id " + id + " in StringTable..!"));

            // Both an unknown id and an entry with no non-empty parameters return false.
            if (null == property || 0 == property.Parameters.Count)
                return false;


            return true;
        }

        public static void Clear()
        {
            // Empties the shared table for every user of StringTable.
            s_properties.Clear();
        }
    }
} // Shared.Data
