/*
 * XML-loaded element relation table. Each row gives, for one element, an integer value against
 * each opposing element, and the static table looks rows up by element. Deserialization fills the
 * static list through the Datas setter, so lookups need that to have run first.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.Timer;
using UnityEngine;

public class ElementRelationProperty
{
    [XmlAttribute("ElementType")]
    public MR.Element element;
    #region Additional Value

    [XmlAttribute("NoElement")]
    public int noElement;
    [XmlAttribute("Water")]
    public int water;
    [XmlAttribute("Fire")]
    public int fire;
    [XmlAttribute("Tree")]
    public int tree;

    #endregion

    /// <summary>
    /// Picks the field for the target element; any element outside the four listed yields 100, the
    /// value Dungeon treats as neutral. For example, fire = 80 against a Fire target returns 80.
    /// </summary>
    public int GetAdditionalValue(MR.Element target)
    {
        int value = 100;

        switch (target)
        {
            case MR.Element.NoElement:
                value = noElement;
                break;
            case MR.Element.Water:
                value = water;
                break;
            case MR.Element.Fire:
                value = fire;
                break;
            case MR.Element.Tree:
                value = tree;
                break;
            default:
                value = 100;
                break;
        }

        return value;
    }
}


[XmlRoot("ElementRelationTable")]
public class ElementRelationTable
{
    private static List<ElementRelationProperty> s_datas;
    [XmlArray("ElementRelations")]
    [XmlArrayItem("ElementRelation")]
    public ElementRelationProperty[] Datas { get { return s_datas.ToArray(); } set { s_datas = new List<ElementRelationProperty>(value); } }

    public static ElementRelationProperty GetProperty(MR.Element origin)
    {
        return s_datas.Find(rhs => rhs.element == origin);
    }

    //src(공격자), dst(수비자) 간 추가 대미지 수치 반환
    public static int GetAddValue(MR.Element src, MR.Element dest)
    {
        // Takes the first row whose element matches src, then reads that row's value against dest.
        ElementRelationProperty prop = (GetProperty(src));

        return prop.GetAdditionalValue(dest);
    }
}
