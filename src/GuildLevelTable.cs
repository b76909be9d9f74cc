/*
 * Maps a guild's total experience to the experience range of its current level, using level rows
 * loaded from XML into a shared static list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.UnityDebug;

public class GuildLevelProperty
{
    [XmlAttribute("Lv")]
    public Int32 level;

    [XmlAttribute("TotalMinExp")]
    public Int32 totalMinExp;
}

[XmlRoot("GuildLevelTable")]
public class GuildLevelTable
{
    private static List<GuildLevelProperty> s_datas;

    [XmlArray("GuildLevels"), XmlArrayItem("GuildLevel")]
    public GuildLevelProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<GuildLevelProperty>(value); }
    }

    /// <summary>
    /// Takes the first row whose threshold exceeds totalExp as the next level, then the row one
    /// level below it, so rows must be in ascending threshold order. Example: rows 1:0, 2:100,
    /// 3:250 with totalExp 120 give min 100 and max 250. Past the last threshold both outputs are
    /// 1.
    /// </summary>
    public static void GetExp(Int32 totalExp, out Int32 min, out Int32 max)
    {
        GuildLevelProperty nextProperty = s_datas.Find(rhs => totalExp < rhs.totalMinExp);

        if (nextProperty == null)
        { 
            // MAX Lv.
            min = 1;
            max = 1;
            return;
        }

        GuildLevelProperty property = s_datas.Find(rhs => rhs.level == nextProperty.level - 1);

        Log.Error(null != property, "GuildLevelTable에 해당 Data가 없습니다. Level : {0}", nextProperty.level - 1);
        min = property.totalMinExp;
        max = nextProperty.totalMinExp;
    }
}
