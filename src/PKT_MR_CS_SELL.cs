/*
 * Asks to sell one item for a stated gold amount, with a fixed 27-byte body under number 12.
 */
using System;
using System.IO;

public class PKT_MR_CS_SELL : MRProtocol_CS
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }
    public int sellGold { get; set; }
    public PKT_MR_CS_SELL() : base(12)
    {
    }
    /// <summary>
    /// 27 = 12 for sid and userKey + 1 type + 8 UID + 2 ID + 4 gold.
    /// </summary>
    protected override ushort BodySize
    { get { return 27; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write((byte)itemType);
        bw.Write(itemUID);
        bw.Write(itemID);
        bw.Write(sellGold);
    }
}
