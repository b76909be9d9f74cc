/*
 * Holds colosseum settings loaded by XML deserialization and answers static lookups of scene name
 * and BGM by Element. Setting Datas on any deserialized instance replaces the shared static list
 * that both lookups search.
 */
using MR;
using Shared;
using Shared.UnityDebug;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ColosseumProperty 
{
    [XmlAttribute("Element")]
    public Element element;
    [XmlAttribute("Scene")]
    public string sceneName;
    [XmlAttribute("BGM")]
    public string bgm;
}

public class ColosseumTable
{
    /// <summary>
    /// Shared by every instance and starts empty, so a lookup made before loading fails at the
    /// s_datas[0] fallback rather than on a null list.
    /// </summary>
    private static List<ColosseumProperty> s_datas = new List<ColosseumProperty>();

    [XmlArray("Colosseums"), XmlArrayItem("Colosseum")]
    public ColosseumProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<ColosseumProperty>(value); }
    }

    public static string GetSceneName(Element element)
    {
        ColosseumProperty property = s_datas.Find(rhs => rhs.element == element);
        Log.Error(null != property , "콜로세움 속성 {0} 이 이상한데요..?" , element);

        // An element with no matching row falls back to the first row, so the table needs at least
        // one entry.
        if (property == null)
            return s_datas[0].sceneName;

        return property.sceneName;
    }

    public static string GetBGM(Element element)
    {
        ColosseumProperty property = s_datas.Find(rhs => rhs.element == element);
        Log.Error(null != property, "콜로세움 속성 {0} 이 이상한데요..?", element);

        if (property == null)
            return s_datas[0].bgm;

        return property.bgm;
    }
}
