/*
 * Parses a gem-extraction reply: a result flag, the affected item with three gem slots, the gem's
 * type, ID and unique ID, a buy type and a user total, 36 bytes including sid.
 */
using System;
using System.IO;

public class PKT_MR_SC_EXTRACT_GEM : MRProtocol
{
    public bool result { get; set; }
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16[] gems { get; set; }
    public MR.GemType gemType { get; set; }
    public Int16 gemID { get; set; }
    public Int64 gemUID { get; set; }
    public MR.BuyType buyType { get; set; }
    public Int32 userTotal { get; set; }

    public PKT_MR_SC_EXTRACT_GEM() : base((ushort)MR_PROTOCOL.EXTRACT_GEM)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = br.ReadBoolean();
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        // A new three-element array is made on each parse, so the slot count is fixed at three
        // whatever the sender intends.
        gems = new short[3];
        for(int i = 0; i < 3; i++)
        {
            gems[i] = br.ReadInt16();
        }
        gemType = (MR.GemType)br.ReadByte();
        gemID = br.ReadInt16();
        gemUID = br.ReadInt64();
        buyType = (MR.BuyType)br.ReadByte();
        userTotal = br.ReadInt32();
    }
}
