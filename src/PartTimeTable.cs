/*
 * Holds part-time job rows read from XML and finds them by ID through a static list that
 * deserialization replaces via Datas.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.UnityDebug;
using Shared.Data;
using SharedEngine.Game;

public class PartTimeProperty
{
    [XmlAttribute("ID")]
    public Int32 id;

    [XmlAttribute("TabNameID")]
    public Int32 tabNameID;

    [XmlAttribute("TabNameImage")]
    public string tebNameImage;

    [XmlAttribute("MapIcon")]
    public string mapIcon;

    [XmlAttribute("MapNameID")]
    public Int32 mapNameID;
}

[XmlRoot("PartTimeTable")]
public class PartTimeTable
{
    /// <summary>
    /// Starts empty, so a lookup made before loading returns null instead of failing on a null
    /// list.
    /// </summary>
    private static List<PartTimeProperty> s_datas = new List<PartTimeProperty>();

    [XmlArray("PartTimes"), XmlArrayItem("PartTime")]
    public PartTimeProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<PartTimeProperty>(value); }
    }

    /// <summary>
    /// An unknown id is passed to Log.Error and then returned as null, so callers must handle null.
    /// </summary>
    public static PartTimeProperty GetProperty(Int32 id)
    {
        PartTimeProperty property = s_datas.Find(rhs => rhs.id == id);
        Log.Error(null != property, "에 데이터가 존재하지 않습니다. ID : {0}", id);
        return property;
    }
}
