/*
 * Holds skill records that XmlSerializer reads from a "SkillTable" XML document, with lookup by
 * skill ID. Each "Skill" element becomes a SkillProperty. Its four "ParameterN" attributes go
 * through properties into one fixed array. Assigning SkillTable.Datas during deserialization
 * replaces a static list that all instances share. The static GetProperty method then searches
 * that list, so a table must be deserialized before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Shared;

// 스킬 속성
public class SkillProperty
{
    private const int MaxParameterCnt = 4;

    [XmlAttribute("ID")]              public int id;
    [XmlAttribute("Name")]            public string name;
    [XmlAttribute("NameID")]          public int nameID;
    [XmlAttribute("DescID")]          public int descID;
    [XmlAttribute("Icon")]            public string icon;
    [XmlAttribute("CoolTime")]        public float coolTime;
    [XmlAttribute("Range")]           public float range;
    [XmlAttribute("SkillType")]       public SkillType skillType;
    [XmlAttribute("StartTime")]       public float startTime;
    [XmlAttribute("Trigger")]         public string trigger;
    [XmlAttribute("TargetTrigger")]   public string targetTrigger;
    [XmlAttribute("ScriptName")]      public string scriptName;

    /// <summary>
    /// Parameter1 to Parameter4 read and write slots 0 to 3 of parameters. An attribute
    /// Parameter3="7" therefore ends up in parameters[2].
    /// </summary>
    [XmlAttribute("Parameter1")]
    public int Parameter1
    {
        get { return parameters[0]; }
        set { parameters[0] = value; }
    }
    
    [XmlAttribute("Parameter2")]
    public int Parameter2
    {
        get { return parameters[1]; }
        set { parameters[1] = value; }
    }
    
    [XmlAttribute("Parameter3")]
    public int Parameter3
    {
        get { return parameters[2]; }
        set { parameters[2] = value; }
    }
    
    [XmlAttribute("Parameter4")]
    public int Parameter4
    {
        get { return parameters[3]; }
        set { parameters[3] = value; }
    }

    /// <summary>
    /// The field initializer allocates the array in the constructor, before XmlSerializer sets any
    /// attribute. The Parameter setters can then write into it. The reference is readonly, but the
    /// elements are not.
    /// </summary>
    public readonly int[] parameters = new int[MaxParameterCnt];
    
    /// <summary>
    /// Absent effect and sound attributes keep the empty-string default instead of null.
    /// </summary>
    [XmlAttribute("Animation")]       public string animation = "";
    [XmlAttribute("CastingFX")]       public string castingFX = "";
    [XmlAttribute("CastingFX2")]      public string castingFX2 = "";
    [XmlAttribute("ApplyFX")]         public string applyFX = "";
    [XmlAttribute("CastingSFX")]      public string castingSFX = "";
    [XmlAttribute("ApplySFX")]        public string applySFX = "";
    [XmlAttribute("VoiceSFX")]        public string voiceSFX = "";
}

// 스킬 테이블 - 스킬 속성들. xml에서 불러 옴.
[XmlRootAttribute("SkillTable")]
public class SkillTable
{
    /// <summary>
    /// Static, so every SkillTable instance and GetProperty share one list. The Datas getter and
    /// GetProperty both need it to have been assigned first.
    /// </summary>
    static List<SkillProperty> s_datas;
    
    [XmlArray("Skills")]
    [XmlArrayItem("Skill")]
    public SkillProperty[] Datas
    {
        // Returns a new array each call. Resizing or reordering that array leaves the list
        // unchanged, though the SkillProperty objects are the same.
        get { return s_datas.ToArray(); }
        // Copies the deserialized array into a fresh list, replacing whatever an earlier table
        // loaded.
        set { s_datas = new List<SkillProperty>(value); }
    }

    /**
     * @brief	特定のスキルIDが存在することを検索します。
     *
     * @param	id 検索するスキルID。
     *
     * @return	Null（SkillPropertyが見つからない場合）。
     * 			スキルプロパティー。				
     */
    public static SkillProperty GetProperty(int id)
    {
        // List.Find scans in XML order and returns the first match, so with duplicate IDs the
        // earlier entry wins. It returns null when no ID matches.
        return  s_datas.Find((rhs) =>
        {
            return rhs.id == id;
        });
    }
}
