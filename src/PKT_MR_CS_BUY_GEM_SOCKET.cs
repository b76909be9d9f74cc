/*
 * Builds a client request to buy a gem socket for one item and writes it as a fixed 29-byte body;
 * BinaryWriter writes each number little-endian.
 */
using System;
using System.IO;
public class PKT_MR_CS_BUY_GEM_SOCKET : MRProtocol_CS
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }
    public MR.GemType gemType { get; set; }
    public MR.BuyType buyType { get; set; }
    public int buyPrice { get; set; }
    public PKT_MR_CS_BUY_GEM_SOCKET() : base(15)
    {
    }
    /// <summary>
    /// 29 = 12 for sid and userKey, 1 item type, 8 UID, 2 ID, 1 gem type, 1 buy type and 4 price;
    /// any change to the writes below must change this total.
    /// </summary>
    protected override ushort BodySize
    { get { return 29; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write((byte)itemType);
        bw.Write(itemUID);
        bw.Write(itemID);
        bw.Write((byte)gemType);
        bw.Write((byte)buyType);
        bw.Write(buyPrice);
    }
}
