/*
 * Holds the guild skill level rows in one static list that serves every instance. XML
 * deserialization fills the list through the Datas setter, which replaces the list each time.
 * GetProperty then looks rows up by level, so a table must be loaded before any lookup.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.UnityDebug;

public class GuildSkillLevelProperty
{
    [XmlAttribute("Level")]              public int level;
    [XmlAttribute("RequiredGuildLevel")] public int requiredLevel;
    [XmlAttribute("CostGold")]           public int cost;
    [XmlAttribute("Status")]             public int addStatus;
    [XmlAttribute("LevelTextImage")]     public string image = "";
}

[XmlRoot("GuildSkillLevelTable")]
public class GuildSkillLevelTable
{
    /// <summary>
    /// Static, so rows loaded through any deserialized instance are what the static GetProperty
    /// searches.
    /// </summary>
    private static List<GuildSkillLevelProperty> s_datas;

    [XmlArray("GuildSkillLevels"), XmlArrayItem("GuildSkillLevel")]
    public GuildSkillLevelProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<GuildSkillLevelProperty>(value); }
    }

    /// <summary>
    /// Returns the first row whose level equals currentSkillLevel. List.Find returns null when
    /// there is no match, and that null reaches the caller after the Log.Error call.
    /// </summary>
    public static GuildSkillLevelProperty GetProperty(int currentSkillLevel)
    {
        GuildSkillLevelProperty findData = s_datas.Find((GuildSkillLevelProperty rhs) =>
                    {
                        return rhs.level == currentSkillLevel;
                    }
                );
        Log.Error(null != findData, string.Format("찾으려고 하는 GuildSkillLevel Data가 존재하지 않습니다. Level : {0}", currentSkillLevel));

        return findData;
    }
}
