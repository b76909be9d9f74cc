/*
 * Loads cardmon level rows from XML into a static list and a per-grade index, then answers
 * experience-range and level lookups from that index. Deserialization calls the Datas setter,
 * which groups rows by grade in the order they appear and fills each row's NextExp. GetNextExp and
 * GetProperty only read s_dictionary, so both depend on that setter having run first. All state is
 * static and shared by every instance.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.Data;
using Shared.UnityDebug;

[XmlRoot("CardmonLevelTable")]
public class CardmonLevelTable
{
    private static List<LevelProperty> s_datas = null;
    private static Dictionary<int, List<LevelProperty>> s_dictionary = 
        new Dictionary<int, List<LevelProperty>>();

    [XmlArray("CardmonLevels")]
    [XmlArrayItem("CardmonLevel")]
    public LevelProperty[] Datas 
    {
        // Throws if read before any XML has been assigned, because s_datas starts null.
        get { return s_datas.ToArray(); }
        set { 
            s_datas = new List<LevelProperty>(value);
            foreach (var data in s_datas)
            {
                if (!s_dictionary.ContainsKey(data.grade))
                {
                    var list = new List<LevelProperty>();
                    s_dictionary.Add(data.grade, list);
                }
                s_dictionary[data.grade].Add(data);
            }

            foreach (var list in s_dictionary)
            {
                for (int i = 0; i < list.Value.Count; i++)
                {
                    var current = list.Value[i];
                    if (i == list.Value.Count - 1)
                        current.NextExp = 0;
                    else
                    {
                        var next = list.Value[i + 1];
                        // NextExp is the gap to the following row of the same grade, in list
                        // order, and 0 for the last row; with totalMinExp 0, 100 and 250 the rows
                        // get 100, 150 and 0.
                        current.NextExp = next.totalMinExp - current.totalMinExp;
                    }
                }
            }
        } 
    }

    public static void GetNextExp(int grade, int totalExp, out int current, out int next)
    {
        Log.Error(s_dictionary.ContainsKey(grade), "Grade : {0}에 해당하는 키가 없습니다.", grade);
        // An unknown grade still reaches this indexer and throws KeyNotFoundException, whatever
        // Log.Error does with the failed check.
        var list = s_dictionary[grade];
        // Picks the first row whose threshold exceeds totalExp: with thresholds 0, 100 and 250 and
        // totalExp 120 it finds 250, so current is 100 and next is 250. At or past the last
        // threshold both outputs are 1. A totalExp below the first threshold gives index 0, and
        // the read at index - 1 throws.
        var nextProp = list.Find(rhs => totalExp < rhs.totalMinExp);
        if (nextProp == null)
        {
            current = 1;
            next = 1;
            return;
        }
        int index = list.IndexOf(nextProp);
        current = list[index - 1].totalMinExp;
        next = nextProp.totalMinExp;
    }

    public static LevelProperty GetProperty(int grade, int level)
    {
        var list = s_dictionary[grade];
        // Returns null if no row in that grade has the requested level.
        return list.Find(rhs => rhs.level == level);
    }
}
