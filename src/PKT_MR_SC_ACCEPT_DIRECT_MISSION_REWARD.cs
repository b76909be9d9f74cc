/*
 * Parses a reply about a single granted reward: the item received, the resulting gold, cubic and
 * social point values, and three short point values, each paired with a seconds counter.
 * DerializeBody reads 41 bytes in fixed wire order, with no userKey after sid. BodySize returns 0,
 * since this class defines no SerializeBody.
 */
using System;
using System.IO;

public class PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD : MRProtocol
{
    public MR.ItemType itemType { get; set; }
    public Int64 itemUID { get; set; }
    public Int16 itemID { get; set; }
    public Int32 itemCount { get; set; }
    public Int32 gold { get; set; }
    public Int32 cubic { get; set; }
    public short socialPoint { get; set; }
    public short ep { get; set; }
    public short epLeftSec { get; set; }
    public short bp { get; set; }
    public short bpLeftSec { get; set; }
    public short rp { get; set; }
    public short rpLeftSec { get; set; }

    public PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD)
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
        // The type byte is cast without any range check, so an unknown value is kept as a raw
        // number.
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        itemID = br.ReadInt16();
        itemCount = br.ReadInt32();
        gold = br.ReadInt32();
        cubic = br.ReadInt32();
        socialPoint = br.ReadInt16();
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        bp = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
        rp = br.ReadInt16();
        rpLeftSec = br.ReadInt16();
    }
}
