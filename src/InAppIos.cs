/*
 * Declares an XML-serializable receipt record whose public fields map to attributes of an
 * IosReceipt element, plus an InAppIos class that has no members.
 */
using System.Xml.Serialization;
using System.IO;

using UnityEngine;

using Shared;
using Shared.Data;
using Shared.Helper;
using MR;
using SharedEngine.UI;

[XmlRoot("IosReceipt")]
public class IosReceipt
{
    [XmlAttribute("ProductID")]
    public string productID = "";
    [XmlAttribute("ReceiptCode")]
    public string receiptCode = "";
    [XmlAttribute("ItemCount")]
    public int itemCount = 0;
    [XmlAttribute("CubicPriceID")]
    public byte cubicPriceID = 0;
    [XmlAttribute("Path")]
    public string path = "";
}

public class InAppIos
{
}
