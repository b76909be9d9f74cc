/*
 * Reads an enchant result in a fixed order: sid, a success flag, the upgraded gem, exactly four
 * material gems, the added gem ID, then two gold amounts.
 */
using System;
using System.IO;

public class PKT_MR_SC_ENCHANT_GEM : MRProtocol
{
    public bool success { get; set; }
    public MR.Gem upgradeGem { get; set; }
    public MR.Gem[] materialGem { get; set; }
    public Int16 addGemID { get; set; }
    public Int32 useGold { get; set; }
    public Int32 gold { get; set; }

    public PKT_MR_SC_ENCHANT_GEM() : base((ushort)MR_PROTOCOL.ENCHANT_GEM)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        // Any nonzero byte counts as success.
        success = br.ReadByte() != 0;

        upgradeGem = new MR.Gem();
        upgradeGem.FromStream(br);

        // Four is fixed, matching the four gems the enchant request writes; no count is read from
        // the stream.
        materialGem = new MR.Gem[4];
        for (int i = 0; i < 4; ++i)
        {
            materialGem[i] = new MR.Gem();
            materialGem[i].FromStream(br);
        }

        addGemID = br.ReadInt16();
        useGold = br.ReadInt32();
        gold = br.ReadInt32();
    }
}
