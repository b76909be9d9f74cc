/*
 * XML-mapped record pairing one element with integer water, fire and tree values.
 */
using System.Xml.Serialization;

public class ColosseumElement
{
    [XmlAttribute("Element")]
    public MR.Element element;

    [XmlAttribute("Water")]
    public int water;
    [XmlAttribute("Fire")]
    public int fire;
    [XmlAttribute("Tree")]
    public int tree;
}
