/*
 * Reads last season's normal PvP outcome from the server: ranking, ranking percentage and battle
 * count.
 */
using System.IO;
using MR;

public class PKT_MR_SC_PVP_NORMAL_REWARD : MRProtocol
{
	public int lastSeasonRanking { get; set; }
	public byte lastSeasonRankingPercentage { get; set; }
	public short lastSeasonBattleCount { get; set; }

	public PKT_MR_SC_PVP_NORMAL_REWARD() : base((ushort)MR_PROTOCOL.PVP_NORMAL_REWARD) { }

	protected override ushort BodySize
	{
		get
		{
			// 11 is sid 4 + ranking 4 + percentage 1 + battle count 2.
			return 11;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		lastSeasonRanking = br.ReadInt32();
		lastSeasonRankingPercentage = br.ReadByte();
		lastSeasonBattleCount = br.ReadInt16();
	}
}
