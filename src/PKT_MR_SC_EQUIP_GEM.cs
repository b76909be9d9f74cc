/*
 * Reads the result of equipping a gem: the item, a deleted gem UID, and three gem IDs for the
 * item, 27 bytes in all.
 */
using System;
using System.IO;

public class PKT_MR_SC_EQUIP_GEM : MRProtocol
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int64 deletedGemUID { get; set; }
    public Int16[] gems { get; set; }
    public PKT_MR_SC_EQUIP_GEM() : base(16)
    {
    }
    protected override ushort BodySize
    { get { return 27; } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        deletedGemUID = br.ReadInt64();

        // Exactly three Int16 slots are read, with no count byte: 4 + 1 + 8 + 8 + 3 * 2 = 27.
        gems = new Int16[3];
        for (int i = 0; i < 3; i++)
        {
            gems[i] = br.ReadInt16();
        }
    }
}
