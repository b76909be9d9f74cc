/*
 * Reads the reply to a gem socket purchase: sid, the item, the gem and buy types and a remaining
 * value, 19 bytes in a fixed order.
 */
using System;
using System.IO;

public class PKT_MR_SC_BUY_GEM_SOCKET : MRProtocol
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }

    public MR.GemType gemType { get; set; }
    public MR.BuyType buyType { get; set; }
    public int remainingValue { get; set; }
    public PKT_MR_SC_BUY_GEM_SOCKET() : base(15)
    {
    }
    protected override ushort BodySize
    { get { return 19; } }
    /// <summary>
    /// The reads consume 4 + 1 + 8 + 1 + 1 + 4 = 19 bytes, matching BodySize; enum fields are cast
    /// from single bytes without range checks.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();

        gemType = (MR.GemType)br.ReadByte();
        buyType = (MR.BuyType)br.ReadByte();
        remainingValue = br.ReadInt32();
    }
}
