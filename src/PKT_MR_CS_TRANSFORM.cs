/*
 * Writes an item transform request: the item ID and UID, the buy type narrowed to one byte, and
 * the price. 12 + 2 + 8 + 1 + 4 gives the 27-byte BodySize.
 */
using System;
using System.IO;

public class PKT_MR_CS_TRANSFORM : MRProtocol_CS
{
    public Int16 itemID { get; set; }
    public Int64 itemUID { get; set; }
    public MR.BuyType buyType { get; set; }
    public Int32 buyPrice { get; set; }

    public PKT_MR_CS_TRANSFORM() : base((ushort)MR_PROTOCOL.TRANSFORM)
    {
    }

    protected override ushort BodySize
    {
        get { return 27; }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(itemID);
        bw.Write(itemUID);
        bw.Write((byte)buyType);
        bw.Write(buyPrice);
    }
}
