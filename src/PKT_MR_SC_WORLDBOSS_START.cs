/*
 * Parses the reply to a world-boss start request: a flag, the boss key and ID, and two gold
 * amounts, read in fixed order after sid.
 */
using System;

/// <summary>
/// The reply body is 4 + 1 + 8 + 2 + 4 + 4 = 23 bytes.
/// </summary>
public class PKT_MR_SC_WORLDBOSS_START : MRProtocol
{
    public byte noboss { get; set; }
    public Int64 worldBossKey { get; set; }
    public Int16 bossID { get; set; }
    public Int32 useGold { get; set; }
    public Int32 totalGold { get; set; }

    public PKT_MR_SC_WORLDBOSS_START() : base((ushort)MR_PROTOCOL.WORLDBOSS_START)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        // Every field is read unconditionally, whatever this byte holds.
        noboss = br.ReadByte();
        // The key is 8 bytes, read at body offset 5, after sid and the flag.
        worldBossKey = br.ReadInt64();
        bossID = br.ReadInt16();
        useGold = br.ReadInt32();
        totalGold = br.ReadInt32();
    }
}
