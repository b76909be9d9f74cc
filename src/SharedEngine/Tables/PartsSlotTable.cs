/*
 * Holds the parts slots loaded from XML in one static list that every instance and the static
 * lookups share. Deserializing a table through the PartsSlots setter replaces the whole list.
 * GetPartsSlots then filters it by slot name, and Clear empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SharedEngine.Tables
{
    /// <summary>
    /// One slot of a parts set: the kind of slot and the bone its parts hang on.
    /// </summary>
    public class PartsSlotProperty
    {
        [XmlAttribute("Name")]
        public string name = "";
        [XmlAttribute("SlotType")]
        public SlotType slotType = SlotType.Invalid;
        [XmlAttribute("Bone")]
        public string bone = "";
    }

    [XmlRoot("PartsSlotTable")]
	public class PartsSlotTable 
	{
        [XmlArray("PartsSlots"), XmlArrayItem("PartsSlot")]
        public PartsSlotProperty[] PartsSlots
        {
            get { return s_table.ToArray(); }
            // Because the list is static, the most recently deserialized table replaces the data
            // of every earlier one.
            set { s_table = new List<PartsSlotProperty>(value); }
        }

        /// <summary>
        /// This returns a new array, which is empty when no slot has the name. When several slots
        /// share the name, all of them are returned in list order.
        /// </summary>
        public static PartsSlotProperty[] GetPartsSlots(string name)
		{
			return s_table.FindAll ((PartsSlotProperty rhs) => {
				return rhs.name == name;
			}).ToArray ();
		}

        public static void Clear()
        {
            s_table.Clear();
        }

        private static List<PartsSlotProperty> s_table = new List<PartsSlotProperty>();

	}
}
