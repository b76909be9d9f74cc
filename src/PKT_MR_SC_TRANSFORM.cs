/*
 * Reads a transform reply: sid, the Int64 item UID, the buy type cast from one byte, and the Int32
 * remaining value, 17 bytes in all.
 */
using System;
using System.IO;

public class PKT_MR_SC_TRANSFORM : MRProtocol
{
    public Int64 itemUID { get; set; }
    public MR.BuyType buyType { get; set; }
    public Int32 remainingValue { get; set; }

    public PKT_MR_SC_TRANSFORM() : base((ushort)MR_PROTOCOL.TRANSFORM)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        itemUID = br.ReadInt64();
        buyType = (MR.BuyType)br.ReadByte();
        remainingValue = br.ReadInt32();
    }
}
