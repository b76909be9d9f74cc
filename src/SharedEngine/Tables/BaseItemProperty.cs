/*
 * Describes the rows of an item table that XmlSerializer reads, where each public field maps to an
 * XML attribute of the same row. ItemPartsProperty adds up to five part names and a default
 * effect. Its five Parts setters all append to one shared list, so the getters return parts in the
 * order they arrived, not by attribute name. PartsArray returns that list as a copy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MR;

namespace SharedEngine.Tables
{ 
    [System.Serializable]
    public class BaseItemProperty
    { 
        [XmlAttribute("ID")]
        public int  id;

        [XmlAttribute("Name")]
        public string name;

        [XmlAttribute("NameID")]
        public int  nameID;

        [XmlAttribute("DescID")]
        public int  descID;

        [XmlAttribute("StackCount")]
        public int stackCount;

        [XmlAttribute("Icon")]
        public string icon = "";

        [XmlAttribute("Gold")]
        public int    buyPrice;

        [XmlAttribute("Cubic")]
        public int cubic;

        [XmlAttribute("SellGold")]
        public int    sellPrice;

        [XmlAttribute("ItemType")]
        public ItemType itemType;

        [XmlAttribute("ItemScript")]
        public string itemScript = "";
    }
     
    /// <summary>
    /// Parts1 to Parts5 are views onto partsList and have no storage of their own. An attribute
    /// holding an empty string is dropped, so if Parts1 is empty and Parts2 is "a", Parts1 then
    /// reads "a" and Parts2 reads empty.
    /// </summary>
    public class ItemPartsProperty : BaseItemProperty
    {
        [XmlAttribute("Parts1")]
        public string Parts1
        {
            get
            {
                if (partsList.Count > 0)
                {
                    return partsList[0];
                }
                return "";
            }
            // Appends instead of storing at slot 0, so setting the same property twice adds two
            // entries.
            set
            {
                if(value.Length == 0)
                {
                    return;
                }
                partsList.Add(value);
            }
        }

        [XmlAttribute("Parts2")]
        public string Parts2
        {
            get
            {
                if (partsList.Count > 1)
                {
                    return partsList[1];
                }
                return "";
            }
            set
            {
                if (value.Length == 0)
                {
                    return;
                }
                partsList.Add(value);
            }
        }

        [XmlAttribute("Parts3")]
        public string Parts3
        {
            get
            {
                if (partsList.Count > 2)
                {
                    return partsList[2];
                }
                return "";
            }
            set
            {
                if (value.Length == 0)
                {
                    return;
                }
                partsList.Add(value);
            }
        }

        [XmlAttribute("Parts4")]
        public string Parts4
        {
            get
            {
                if (partsList.Count > 3)
                {
                    return partsList[3];
                }
                return "";
            }
            set
            {
                if (value.Length == 0)
                {
                    return;
                }
                partsList.Add(value);
            }
        }

        [XmlAttribute("Parts5")]
        public string Parts5
        {
            get
            {
                if (partsList.Count > 4)
                {
                    return partsList[4];
                }
                return "";
            }
            set
            {
                if (value.Length == 0)
                {
                    return;
                }
                partsList.Add(value);
            }
        }

        /// <summary>
        /// Filled by the Parts setters in call order, so its length is the number of non-empty
        /// parts set so far, and nothing caps it at five.
        /// </summary>
        private List<string> partsList = new List<string>();
        /// <summary>
        /// Not serialized, and each read builds a new array, so changes to the result never reach
        /// partsList.
        /// </summary>
        [XmlIgnore]
        public string[] PartsArray { get { return partsList.ToArray(); } }

        [XmlAttribute("DefaultEffect")]
        public string defaultEffect = "";

    }


}
