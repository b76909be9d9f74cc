/*
 * Reads a reinforce result: a success flag, the item, a deleted item UID, the remaining gold and
 * the item's current reinforce level and point.
 */
using System;
using System.IO;

public class PKT_MR_SC_REINFORCE : MRProtocol
{
    public bool success { get; set; }
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int64 deletedItemUID { get; set; }
    public int remainingGold { get; set; }
    public byte curReinforceLevel { get; set; }
    public byte curReinforcePoint { get; set; }
    public PKT_MR_SC_REINFORCE() : base(13)
    {
    }
    /// <summary>
    /// 28 = 4 sid + 1 flag + 1 type + 8 + 8 for the two UIDs + 4 gold + 1 level + 1 point.
    /// </summary>
    protected override ushort BodySize
    { get { return 28; } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // ReadBoolean takes one byte, and any nonzero value is true.
        success = br.ReadBoolean();
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        deletedItemUID = br.ReadInt64();
        remainingGold = br.ReadInt32();
        curReinforceLevel = br.ReadByte();
        curReinforcePoint = br.ReadByte();
    }
}
