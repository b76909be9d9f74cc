using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// Skill rows are held statically; the list stays null until an XML table has been deserialized.
/// </summary>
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

    private static List<GuildSkillProperty> s_datas;

    public static GuildSkillProperty GetProperty(int skillID)
    {
        // Throws before the table is loaded; afterwards returns null for an unknown id.
        return s_datas.Find(rhs => rhs.id == skillID);
    }
}

/// <summary>
/// One guild skill row; all fields are read-only after load.
/// </summary>
public class GuildSkillProperty
{
	[XmlAttribute("ID")]
	public readonly int id;

	[XmlAttribute("Name")]
	public readonly string name = "";

	[XmlAttribute("DescID")]
	public readonly int descID;

	[XmlAttribute("Image")]
	public readonly string image = "";

	[XmlAttribute("NameImage")]
	public readonly string nameImage = "";

	[XmlAttribute("StartLevel")]
	public readonly int startLevel;

	[XmlAttribute("MaxLevel")]
	public readonly int maxLevel;
}
