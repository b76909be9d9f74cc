/*
 * Builds a request to put a new gem into an item and sends it as a fixed 34-byte body under number
 * 16.
 */
using System;
using System.IO;
public class PKT_MR_CS_EQUIP_GEM : MRProtocol_CS
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }
    public MR.GemType gemType { get; set; }
    public Int64 newGemUID { get; set; }
    public Int16 newGemID { get; set; }
    public PKT_MR_CS_EQUIP_GEM() : base(16)
    {
    }
    /// <summary>
    /// 34 = 12 for sid and userKey, 1 item type, 8 item UID, 2 item ID, 1 gem type, 8 gem UID and 2
    /// gem ID.
    /// </summary>
    protected override ushort BodySize
    { get { return 34; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write((byte)itemType);
        bw.Write(itemUID);
        bw.Write(itemID);
        bw.Write((byte)gemType);
        bw.Write(newGemUID);
        bw.Write(newGemID);
    }
}
