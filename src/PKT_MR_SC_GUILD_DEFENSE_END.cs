/*
 * Parses a battle-end reply: an outcome byte cast to MR.GuildDefenseEnd, then score, totalScore
 * and totalGuildScore, 17 bytes including sid. The enum cast does not validate, so unknown outcome
 * bytes come through as raw values.
 */
using System;
using System.IO;

public class PKT_MR_SC_GUILD_DEFENSE_END : MRProtocol
{
    public MR.GuildDefenseEnd result { get; set; }
    public int score { get; set; }
    public int totalScore { get; set; }
    public int totalGuildScore { get; set; }

    public PKT_MR_SC_GUILD_DEFENSE_END()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_END)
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
        result = (MR.GuildDefenseEnd)br.ReadByte();
        score = br.ReadInt32();
        totalScore = br.ReadInt32();
        totalGuildScore = br.ReadInt32();
    }
}
