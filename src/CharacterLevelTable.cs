/*
 * Holds the character level table, which is deserialized from XML and shared through static
 * fields. Assigning Datas during deserialization groups the rows by grade and works out each row's
 * NextExp. The static lookups then use those groups to turn total experience into level
 * thresholds.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Shared;

public class LevelProperty
{
    [XmlAttribute("Grade")]
    public int grade = 0;

    [XmlAttribute("Lv")]
    public int level = 0;

    [XmlIgnore]
    public int NextExp { get; set; }

    [XmlAttribute("TotalMinExp")]
    public int totalMinExp = 0;

    [XmlAttribute("Gold")]
    public int gold = 0;

    [XmlAttribute("Cash")]
    public int cash = 0;
}

[XmlRoot("CharacterLevelTable")]
public class CharacterLevelTable
{
    [XmlArray("CharacterLevels")]
    [XmlArrayItem("CharacterLevel")]
    public LevelProperty[] Datas
    {
        get
        {
            return s_datas.ToArray();
        }
        set
        {
            s_datas = new List<LevelProperty>(value);
            
            // Rows are added in XML order, so each grade's list is only correctly ordered if the
            // XML lists its levels by rising totalMinExp.
            foreach(var data in s_datas)
            {
                if( false == s_dictionary.ContainsKey(data.grade) )
                {
                    var propertyList = new List<LevelProperty>();
                    s_dictionary.Add(data.grade, propertyList);        
                }

                s_dictionary[data.grade].Add(data);
            }

            foreach( var pair in s_dictionary )
            {
                for( int index = 0; index < pair.Value.Count; ++index )
                {
                    LevelProperty prop = pair.Value[index];
                    // NextExp is the gap to the next row. For thresholds 0, 100 and 250, the
                    // NextExp values are 100, 150 and 0, because the last row of each grade has no
                    // next level.
                    if( index == pair.Value.Count - 1 )
                    {
                        prop.NextExp = 0;
                    }
                    else
                    {
                        prop.NextExp = pair.Value[index+1].totalMinExp - prop.totalMinExp;
                    }                
                }
            }
        }
    }

    public static void GetNextExp(int grade, int totalExp, out int current, out int next )
    {
        Shared.UnityDebug.Log.Error(s_dictionary.ContainsKey(grade), "Grade : {0}에 해당하는 키가 없습니다.", grade);
        var list = s_dictionary[grade];

        // Finds the first threshold above totalExp. With thresholds 0, 100 and 250 and totalExp
        // 150, this is 250 at index 2, so current is 100 and next is 250.
        var prop = list.Find
        (
            (rhs) =>
            {
                return totalExp < rhs.totalMinExp;
            }
        );

        if( null == prop )
        {
            // When totalExp is past every threshold, both values are 1, so the difference callers
            // compute is 0.
            current = 1;
            next = 1;
        }
        else
        {
            int currentIndex = list.IndexOf(prop);
            current = list[currentIndex-1].totalMinExp;
            next = prop.totalMinExp;
        }
    }

    /// <summary>
    /// Returns the cumulative experience needed to reach the given level; the level must exist in
    /// that grade's list.
    /// </summary>
    public static int GetTotalExp(int grade, int level)
    {
        var list = s_dictionary[grade];
        var prop = list.Find
        (
            (rhs) =>
            {
                return rhs.level == level;
            }
        );

        return prop.totalMinExp;
    }

    public static LevelProperty GetProperty(int grade, int level)
    {
        var list = s_dictionary[grade];
        var prop = list.Find
        (
            (rhs) =>
            {
                return rhs.level == level;
            }
        );

        // Null when the grade has no row with that level.
        return prop;
    }

    static List<LevelProperty> s_datas = null;
    static Dictionary<int, List<LevelProperty>> s_dictionary = new Dictionary<int, List<LevelProperty>>();
}
