/*
 * Holds one draw row read by XmlSerializer: gold and cash cost, item type and count, and five
 * grade rates. The Grade1 to Grade5 attributes are properties over one five-slot array, so they
 * read and write its slots instead of separate fields.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Draw cost and item type. Grade1 to Grade5 map to gradeRates[0..4], so grades are 1-based in XML.
/// </summary>
public class GambleProperty
{
    [XmlAttribute("ID")] public int id;
    [XmlAttribute("Gold")] public int gold;
    [XmlAttribute("Cash")] public int cash;

    [XmlAttribute("ItemType")] public MR.ItemType itemType;
    [XmlAttribute("Count")] public int count;

    [XmlAttribute("Grade1")]
    public int Grade01 {
        get { return gradeRates[0]; }
        set { gradeRates[0] = value; }
    }
    [XmlAttribute("Grade2")]
    public int Grade02 {
        get { return gradeRates[1]; }
        set { gradeRates[1] = value; }
    }
    [XmlAttribute("Grade3")]
    public int Grade03 {
        get { return gradeRates[2]; }
        set { gradeRates[2] = value; }
    }
    [XmlAttribute("Grade4")]
    public int Grade04 {
        get { return gradeRates[3]; }
        set { gradeRates[3] = value; }
    }
    [XmlAttribute("Grade5")]
    public int Grade05 {
        get { return gradeRates[4]; }
        set { gradeRates[4] = value; }
    }

    /// <summary>
    /// Created with the object, before the serializer calls any Grade setter, so those setters
    /// always find all five slots.
    /// </summary>
    private readonly int[] gradeRates = new int[5];
}
