/*
 * XML-deserialized lookup of values keyed first by a map element, then by a unit element.
 * Deserializing the table root fills a static list through the Datas setter, so the static lookups
 * work only after that has run. Each property likewise builds its own list from its ElementData
 * entries, and both Datas getters hand out a new array, not the list itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class ColosseumElementProperty
{
    public List<ColosseumElement> m_datas;

    [XmlAttribute("Element")]
    public MR.Element element;

    [XmlElement("ElementData")]
    public ColosseumElement[] Datas
    {
        set
        {
            m_datas = new List<ColosseumElement>(value);
        }

        get
        {
            return m_datas.ToArray();
        }
    }
}

[XmlRoot("ColosseumElementTable")]
public class ColosseumElementTable
{
    //
    //! static variables
    //
    static List<ColosseumElementProperty> s_datas;


    //
    //! initializing functions
    //
    [XmlArray("ColosseumElements")]
    [XmlArrayItem("ColosseumElement")]
    public ColosseumElementProperty[] Datas
    {
        set
        {
            s_datas = new List<ColosseumElementProperty>(value);
        }

        get
        {
            return s_datas.ToArray();
        }
    }


    //
    //! main functions
    //
    public static ColosseumElementProperty GetProperty(MR.Element element)
    {
        ColosseumElementProperty data = s_datas.Find(rhs => rhs.element == element);
        Shared.UnityDebug.Log.Error(null != data, string.Format("해당 Element의 맵이 존재하지 않습니다. Element : " + element));
        return data;
    }

    /// <summary>
    /// Two-step lookup: finds the property for the map element, then the first entry in it whose
    /// element matches the unit element. A missing entry is reported through the error log and null
    /// is returned.
    /// </summary>
    public static ColosseumElement GetElementData(MR.Element mapElement, MR.Element element)
    {
        ColosseumElementProperty data = GetProperty(mapElement);

        ColosseumElement findData = data.m_datas.Find(rhs => rhs.element == element);
        Shared.UnityDebug.Log.Error(null != findData, string.Format("해당 Data가 존재하지 않습니다.  MapElement : {0}   Element : {1}", mapElement, element));

        return findData;
    }
}
