/*
 * Deserializes a GuildSkillTable XML document into a static list of GuildSkillProperty records and
 * finds a record by its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

[XmlRoot("GuildSkillTable")]
public class GuildSkillTable : Object
{	
	[XmlArrayItem("GuildSkill")]
	[XmlArray("GuildSkills")]
	public GuildSkillProperty[] Datas
	{
		get { return s_datas.ToArray(); }
		set { s_datas = new List<GuildSkillProperty>(value); }
	}

    /// <summary>
    /// Starts null, so Datas must be set by deserialization before GetProperty is called, or Find
    /// throws.
    /// </summary>
    private static List<GuildSkillProperty> s_datas;

    public static GuildSkillProperty GetProperty(int skillID)
    {
        // Returns the first record whose id matches, or null when none does.
        return s_datas.Find(rhs => rhs.id == skillID);
    }
}

public class GuildSkillProperty
{
	[XmlAttribute("ID")]
	public int id;

	[XmlAttribute("Name")]
	public string name = "";

	[XmlAttribute("DescID")]
	public int descID;

	[XmlAttribute("Image")]
	public string image = "";

	[XmlAttribute("NameImage")]
	public string nameImage = "";

	[XmlAttribute("StartLevel")]
	public int startLevel;

	[XmlAttribute("MaxLevel")]
	public int maxLevel;
}
