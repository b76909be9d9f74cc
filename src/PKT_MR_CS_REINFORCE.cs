/*
 * Requests that an item be reinforced with a material item at a gold cost, under number 13, as a
 * fixed 37-byte body.
 */
using System;
using System.IO;

public class PKT_MR_CS_REINFORCE : MRProtocol_CS
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }
    public Int64 materialItemUID { get; set; }
    public Int16 materialItemID { get; set; }
    public int consumptionGold { get; set; }
    public PKT_MR_CS_REINFORCE() : base(13)
    {
    }
    /// <summary>
    /// 37 = 12 for sid and userKey + 1 type + 8 and 2 for the item + 8 and 2 for the material + 4
    /// gold.
    /// </summary>
    protected override ushort BodySize
    { get { return 37; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write((byte)itemType);
        bw.Write(itemUID);
        bw.Write(itemID);

        bw.Write(materialItemUID);
        bw.Write(materialItemID);
        bw.Write(consumptionGold);
    }
}
