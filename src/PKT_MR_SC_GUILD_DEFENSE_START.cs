/*
 * Parses a battle-start reply in fixed order: an outcome byte, a 64-bit battleKey, a battleCount
 * byte, useGold and totalGold, 22 bytes including sid; unknown outcome bytes stay raw.
 */
using System;
using System.IO;

public class PKT_MR_SC_GUILD_DEFENSE_START : MRProtocol
{
    public MR.GuildDefenseStart result { get; set; }
    public long battleKey { get; set; }
    public byte battleCount { get; set; }
    public int useGold { get; set; }

    public int totalGold { get; set; }

    public PKT_MR_SC_GUILD_DEFENSE_START()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_START)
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
        result = (MR.GuildDefenseStart)br.ReadByte();
        battleKey = br.ReadInt64();
        battleCount = br.ReadByte();
        useGold = br.ReadInt32();
        totalGold = br.ReadInt32();
    }
}
