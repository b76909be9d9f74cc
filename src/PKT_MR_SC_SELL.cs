/*
 * Reads a sale result: the sold item's type, UID and ID, then sellGold and gold, as 23 bytes in a
 * fixed order.
 */
using System;
using System.IO;

public class PKT_MR_SC_SELL : MRProtocol
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }

    public int sellGold { get; set; }
    public int gold { get; set; }

    public PKT_MR_SC_SELL() : base(12)
    {
    }
    /// <summary>
    /// 23 = 4 sid + 1 type + 8 UID + 2 ID + 4 sellGold + 4 gold, matching the reads below one for
    /// one.
    /// </summary>
    protected override ushort BodySize
    { get { return 23; } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32(); ;
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        itemID = br.ReadInt16();

        sellGold = br.ReadInt32();
        gold = br.ReadInt32();
    }
}
