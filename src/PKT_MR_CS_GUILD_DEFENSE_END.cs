/*
 * Serializes sid, userKey, battleKey, season and score in the same order that the 28-byte BodySize
 * counts them, so adding a field needs both a write and a matching size term.
 */
using System;
using System.IO;

public class PKT_MR_CS_GUILD_DEFENSE_END : MRProtocol_CS
{
    public long battleKey { get; set; }
    public int season { get; set; }
    public int score { get; set; }

    public PKT_MR_CS_GUILD_DEFENSE_END()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_END)
    {
    }

    protected override UInt16 BodySize 
    {
        get
        {
            // 4 + 8 + 8 + 4 + 4 = 28 bytes: sid, userKey, battleKey, season, score.
            return sizeof(UInt32) + sizeof(long) + sizeof(long) + sizeof(int) + sizeof(int);
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(battleKey);
        bw.Write(season);
        bw.Write(score);
    }
}
