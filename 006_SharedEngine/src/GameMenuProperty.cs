using System.Xml.Serialization;

/// <summary>
/// One login menu button: the mode it belongs to, its menu type, its text image and one show flag
/// per region.
/// </summary>
public class GameMenuProperty
{
    [XmlAttribute("LoginMode")]
    public readonly LoginMode loginMode;

    [XmlAttribute("MenuType")]
    public readonly GameMenuType menuType;

    [XmlAttribute("TextImage")]

    public readonly string textImage;

    /// <summary>
    /// Each flag is read by GameMenuTable.GetProperties for one device locale.
    /// </summary>
    [XmlAttribute("Korea")]
    public readonly bool isIncludeKorea;

    [XmlAttribute("Global")]
    public readonly bool isIncludeGlobal;

    [XmlAttribute("Taiwan")]
    public readonly bool isIncludeTaiwan;

    [XmlAttribute("China")]
    public readonly bool isIncludeChina;
}
