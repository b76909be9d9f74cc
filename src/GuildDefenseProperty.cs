/*
 * Describes one guild defense entry, filled by XmlSerializer from the attributes of a GuildDefense
 * element. The plain attributes map straight onto public fields. The twenty Wave1 to Wave20
 * attributes are routed into one fixed-size list, so other code can index waves by position
 * through Wave instead of naming each attribute.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using MR;

public class GuildDefenseProperty
{
    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to create instances while reading.
    /// </summary>
    public GuildDefenseProperty() { }

    /// <summary>
    /// These fields are filled by the XML attributes.
    /// </summary>
    [XmlAttribute("ID")]
    public int id;
    [XmlAttribute("NameID")]
    public int nameID;
    [XmlAttribute("Element")]
    public Element element;
    [XmlAttribute("BGM")]
    public string bgm;
    [XmlAttribute("Icon")]
    public string icon;
    [XmlAttribute("Scene")]
    public string scene;
    [XmlAttribute("ItemType")]
    public ItemType itemType;
    [XmlAttribute("ItemID")]
    public int itemID;
    [XmlAttribute("ItemCount")]
    public int itemCount;
    [XmlAttribute("WaveTime")]
    public int waveTime;

    #region GroupWave
    /// <summary>
    /// Each WaveN property reads and writes list index N - 1. Wave1 uses index 0 and Wave20 uses
    /// index 19. An attribute missing from the XML leaves its slot null.
    /// </summary>
    [XmlAttribute("Wave1")]
    public string Wave1
    {
        get { return m_waveList[0]; }
        set { m_waveList[0] = value; }
    }
    [XmlAttribute("Wave2")]
    public string Wave2
    {
        get { return m_waveList[1]; }
        set { m_waveList[1] = value; }
    }
    [XmlAttribute("Wave3")]
    public string Wave3
    {
        get { return m_waveList[2]; }
        set { m_waveList[2] = value; }
    }
    [XmlAttribute("Wave4")]
    public string Wave4
    {
        get { return m_waveList[3]; }
        set { m_waveList[3] = value; }
    }
    [XmlAttribute("Wave5")]
    public string Wave5
    {
        get { return m_waveList[4]; }
        set { m_waveList[4] = value; }
    }
    [XmlAttribute("Wave6")]
    public string Wave6
    {
        get { return m_waveList[5]; }
        set { m_waveList[5] = value; }
    }
    [XmlAttribute("Wave7")]
    public string Wave7
    {
        get { return m_waveList[6]; }
        set { m_waveList[6] = value; }
    }
    [XmlAttribute("Wave8")]
    public string Wave8
    {
        get { return m_waveList[7]; }
        set { m_waveList[7] = value; }
    }
    [XmlAttribute("Wave9")]
    public string Wave9
    {
        get { return m_waveList[8]; }
        set { m_waveList[8] = value; }
    }
    [XmlAttribute("Wave10")]
    public string Wave10
    {
        get { return m_waveList[9]; }
        set { m_waveList[9] = value; }
    }
    [XmlAttribute("Wave11")]
    public string Wave11
    {
        get { return m_waveList[10]; }
        set { m_waveList[10] = value; }
    }
    [XmlAttribute("Wave12")]
    public string Wave12
    {
        get { return m_waveList[11]; }
        set { m_waveList[11] = value; }
    }
    [XmlAttribute("Wave13")]
    public string Wave13
    {
        get { return m_waveList[12]; }
        set { m_waveList[12] = value; }
    }
    [XmlAttribute("Wave14")]
    public string Wave14
    {
        get { return m_waveList[13]; }
        set { m_waveList[13] = value; }
    }
    [XmlAttribute("Wave15")]
    public string Wave15
    {
        get { return m_waveList[14]; }
        set { m_waveList[14] = value; }
    }
    [XmlAttribute("Wave16")]
    public string Wave16
    {
        get { return m_waveList[15]; }
        set { m_waveList[15] = value; }
    }
    [XmlAttribute("Wave17")]
    public string Wave17
    {
        get { return m_waveList[16]; }
        set { m_waveList[16] = value; }
    }
    [XmlAttribute("Wave18")]
    public string Wave18
    {
        get { return m_waveList[17]; }
        set { m_waveList[17] = value; }
    }
    [XmlAttribute("Wave19")]
    public string Wave19
    {
        get { return m_waveList[18]; }
        set { m_waveList[18] = value; }
    }
    [XmlAttribute("Wave20")]
    public string Wave20
    {
        get { return m_waveList[19]; }
        set { m_waveList[19] = value; }
    }

    /// <summary>
    /// Returns the backing list itself, not a copy. It always holds twenty entries, and writes made
    /// through it show up in the matching WaveN property.
    /// </summary>
    public List<string> Wave { get { return m_waveList; } }
    #endregion

    /// <summary>
    /// The list is pre-sized with twenty null entries, so indexes 0 to 19 are valid before the
    /// serializer sets any wave. Without this, the first setter would throw an index error.
    /// </summary>
    private List<string> m_waveList = new List<string>(new string[20]);
}
