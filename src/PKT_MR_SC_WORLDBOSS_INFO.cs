/*
 * Reads world boss status as a fixed 33-byte body. It holds sid, the isCalcRanking byte, the
 * current and old boss IDs, remaining seconds, ranking, user count and total score. Then come the
 * battle count and its maximum as single bytes, followed by the upcoming boss ID and its start
 * seconds.
 */
using System;

public class PKT_MR_SC_WORLDBOSS_INFO : MRProtocol
{

    public byte isCalcRanking { get; set; }
    public Int16 bossID { get; set; }
    public Int16 oldBossID { get; set; }
    public Int32 remainSec { get; set; }
    public Int32 ranking { get; set; }
    public Int32 userCount { get; set; }
    public Int32 totalScore { get; set; }
    public Byte battleCount { get; set; }
    public Byte maxBattleCount { get; set; }
    public Int16 comingSoonWorldBossID { get; set; }
    public Int32 comingSoonWorldBossStartSec { get; set; }

    public PKT_MR_SC_WORLDBOSS_INFO() : base((ushort)MR_PROTOCOL.WORLDBOSS_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        // Kept as a raw byte rather than a bool, so any value from 0 to 255 comes through
        // unchanged.
        isCalcRanking = br.ReadByte();
        bossID = br.ReadInt16();
        oldBossID = br.ReadInt16();
        remainSec = br.ReadInt32();
        ranking = br.ReadInt32();
        userCount = br.ReadInt32();
        totalScore = br.ReadInt32();
        battleCount = br.ReadByte();
        maxBattleCount = br.ReadByte();
        comingSoonWorldBossID = br.ReadInt16();
        comingSoonWorldBossStartSec = br.ReadInt32();
    }
}
