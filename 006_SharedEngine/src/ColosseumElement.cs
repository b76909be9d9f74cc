using System.Xml.Serialization;

/// <summary>
/// One arena data row: values for each element against this element.
/// </summary>
public class ColosseumElement
{
    [XmlAttribute("Element")]
    public readonly MR.Element element;

    [XmlAttribute("Water")]
    public readonly int water;
    [XmlAttribute("Fire")]
    public readonly int fire;
    [XmlAttribute("Tree")]
    public readonly int tree;
}
