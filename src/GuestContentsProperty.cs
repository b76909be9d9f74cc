/*
 * Holds the allowed contents and the guest lead mode, each serialized as an XML attribute.
 */
using System.Xml.Serialization;
using System.Xml;

using Shared;

public class GuestContentsProperty
{
	[XmlAttribute("AllowContents")]
	public AllowContents allowContents;
	
    [XmlAttribute("LeadMode")]
    public GuestLeadMode leadMode;
}
