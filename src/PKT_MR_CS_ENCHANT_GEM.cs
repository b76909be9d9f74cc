/*
 * Writes a gem enchant request: the target gem's UID and ID, exactly four material gems written by
 * MR.Gem.ToStream, and a gold amount.
 */
using System;
using System.IO;

public class PKT_MR_CS_ENCHANT_GEM : MRProtocol_CS
{
    public Int64 upgradeGemUID { get; set; }
    public Int16 upgradeGemID { get; set; }
    public MR.Gem[] materialGems { get; set; }
    public Int32 useGold { get; set; }

    public PKT_MR_CS_ENCHANT_GEM() : base((ushort)MR_PROTOCOL.ENCHANT_GEM)
    {
        // Fills all four slots so that SerializeBody never meets a null entry. BodySize counts
        // exactly four gems, so the array must keep that length.
        this.materialGems = new MR.Gem[4];
        for (int i = 0; i < this.materialGems.Length; ++i)
        {
            this.materialGems[i] = new MR.Gem();
        }
    }

    protected override ushort BodySize
    {
        // 12 base bytes, plus 10 for the Int64 UID and Int16 ID, plus four gems, plus 4 for the
        // Int32 gold.
        get { return (ushort)(12 + 10 + MR.Gem.Size * 4 + 4); }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(upgradeGemUID);
        bw.Write(upgradeGemID);
        for (int i = 0; i < materialGems.Length; ++i)
        {
            materialGems[i].ToStream(bw);
        }
        bw.Write(useGold);
    }
}
