/*
 * Parses a reply that sums up every reward collected at once: an overflow byte, then added and
 * current values for gold, cubic, social point, and three short point values with their seconds
 * counters, 43 bytes including sid.
 */
using System;
using System.IO;

public class PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD_ALL : MRProtocol
{
    public byte overflow { get; set; }
    public Int32 addGold { get; set; }
    public Int32 gold { get; set; }
    public Int32 addCubic { get; set; }
    public Int32 cubic { get; set; }
    public short addSocialPoint { get; set; }
    public short socialPoint { get; set; }
    public short ep { get; set; }
    public short addEP { get; set; }
    public short epLeftSec { get; set; }
    public short bp { get; set; }
    public short addBP { get; set; }
    public short bpLeftSec { get; set; }
    public short rp { get; set; }
    public short addRP { get; set; }
    public short rpLeftSec { get; set; }

    public PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD_ALL)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            return 4;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        overflow = br.ReadByte();
        // The order within pairs is not uniform. For gold, cubic and social point the added amount
        // comes before the total, but for ep, bp and rp the total comes first. Reordering these
        // reads would swap values without any error.
        addGold = br.ReadInt32();
        gold = br.ReadInt32();
        addCubic = br.ReadInt32();
        cubic = br.ReadInt32();
        addSocialPoint = br.ReadInt16();
        socialPoint = br.ReadInt16();
        ep = br.ReadInt16();
        addEP = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        bp = br.ReadInt16();
        addBP = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
        rp = br.ReadInt16();
        addRP = br.ReadInt16();
        rpLeftSec = br.ReadInt16();
    }
}
