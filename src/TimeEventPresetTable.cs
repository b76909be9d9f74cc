/*
 * Defines the XML shapes for time-event presets and a static table loaded from them.
 * Deserialization sets Datas, which replaces the static list. GetProperty then searches that list
 * by ID. It throws if called before loading. When no event has the ID, it passes the failed check
 * to Log.Error and returns null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared.UnityDebug;

[System.Serializable]
public class TimeEventStage
{
    [XmlAttribute("ID")]
    public int id = 0;
}

[System.Serializable]
public class TimeEventPresetProperty
{
    /// <summary>
    /// These attributes are filled by XML loading.
    /// </summary>
    [XmlAttribute("ID")]
    public int id = 0;

    [XmlAttribute("Type")]
    public TimeEventPresetType eventType;

    [XmlElement("Stage")]
    public TimeEventStage[] Stages
    {
        // Returns a new array on each read, so changes to it do not reach m_stages.
        get { return m_stages.ToArray(); }
        set { m_stages = new List<TimeEventStage>(value); }
    }

    [XmlAttribute("TitleNameID")]
    public int titleNameID = 0;

    [XmlAttribute("LobbyEffect")]
    public string lobbyEffectName = null;

    private List<TimeEventStage> m_stages = new List<TimeEventStage>();
}

[XmlRoot("TimeEventPresetTable")]
public class TimeEventPresetTable
{
    private static List<TimeEventPresetProperty> s_datas;

    [XmlElement("Event")]
    public TimeEventPresetProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<TimeEventPresetProperty>(value); }
    }

    public static TimeEventPresetProperty GetProperty(int id)
    {
        // If IDs repeat, the first matching entry in list order is returned.
        var retVal = s_datas.Find(rhs => rhs.id == id);
        Log.Error(null != retVal, string.Format("TimeEventPreset 정보가 존재하지 않습니다. ID : {0}", id));
        return retVal;
    }
}
