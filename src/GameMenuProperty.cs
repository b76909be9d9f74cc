/*
 * XML-mapped menu entry holding a login mode, a menu type, a text image and one flag for each
 * region attribute: Korea, Global, Taiwan and China.
 */
using System.Xml.Serialization;

public class GameMenuProperty
{
    [XmlAttribute("LoginMode")]
    public LoginMode loginMode;

    [XmlAttribute("MenuType")]
    public GameMenuType menuType;

    [XmlAttribute("TextImage")]

    public string textImage;

    [XmlAttribute("Korea")]
    public bool isIncludeKorea;

    [XmlAttribute("Global")]
    public bool isIncludeGlobal;

    [XmlAttribute("Taiwan")]
    public bool isIncludeTaiwan;

    [XmlAttribute("China")]
    public bool isIncludeChina;
}
