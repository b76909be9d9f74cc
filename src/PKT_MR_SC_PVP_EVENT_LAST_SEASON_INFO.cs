/*
 * Reads last season results: sid, two flags, the user's ranking, signed percentage, score and
 * three Int16 counts, then the season element. A one-byte count of MR.PVPEventRankingInfo records
 * follows. The 23-byte fixed part is read in full whatever the flags hold, so the list always
 * starts at the same offset.
 */
using System;
using System.IO;

public class PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO : MRProtocol
{
    public Boolean notClosed { get; set; }
    public Boolean lastSeasonUserInfoNotExists { get; set; }
    public Int32 lastSeasonUserRanking { get; set; }
    public SByte lastSeasonUserRankingPercentage { get; set; }
    public Int32 lastSeasonUserScore { get; set; }
    public Int16 lastSeasonUserBattleCount { get; set; }
    public Int16 lastSeasonUserWinCount { get; set; }
    public Int16 lastSeasonUserLoseCount { get; set; }
    public MR.Element lastSeasonElement { get; set; }
    public MR.PVPEventRankingInfo[] lastSeasonRankingList { get; set; }

    public PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO() : base((ushort)MR_PROTOCOL.PVP_EVENT_LAST_SEASON_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        this.notClosed = br.ReadBoolean();
        this.lastSeasonUserInfoNotExists = br.ReadBoolean();
        this.lastSeasonUserRanking = br.ReadInt32();
        this.lastSeasonUserRankingPercentage = br.ReadSByte();
        this.lastSeasonUserScore = br.ReadInt32();
        this.lastSeasonUserBattleCount = br.ReadInt16();
        this.lastSeasonUserWinCount = br.ReadInt16();
        this.lastSeasonUserLoseCount = br.ReadInt16();
        this.lastSeasonElement = (MR.Element)br.ReadByte();
        // The count is a byte, so the list holds 0 to 255 entries. Each entry's width is whatever
        // its FromStream reads, so the entries must be read in order.
        byte lastSeasonRankingListLength = br.ReadByte();
        this.lastSeasonRankingList = new MR.PVPEventRankingInfo[lastSeasonRankingListLength];
        for (int i = 0; i < lastSeasonRankingListLength; ++i)
        {
            this.lastSeasonRankingList[i] = new MR.PVPEventRankingInfo();
            this.lastSeasonRankingList[i].FromStream(br);
        }
    }
}
