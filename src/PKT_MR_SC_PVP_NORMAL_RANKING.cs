/*
 * Parses a ranking page into rankingInfoList. Each PVPRankingInfo is created and then filled by
 * FromStream, so the entries are consumed in stream order.
 */
using System.IO;
using MR;

/// <summary>
/// Ranking page, sent as a one-byte count and fixed-size entries.
/// </summary>
public class PKT_MR_SC_PVP_NORMAL_RANKING : MRProtocol
{
	public PVPRankingInfo[] rankingInfoList { get; set; }

	public PKT_MR_SC_PVP_NORMAL_RANKING() : base((ushort)MR_PROTOCOL.PVP_NORMAL_RANKING) { }

	protected override ushort BodySize
	{
		get
		{
			// The 5 is sid plus the count byte. For example, 10 entries give 5 + 10 ×
			// PVPRankingInfo.Size.
			return (ushort)(5 + PVPRankingInfo.Size * rankingInfoList.Length);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		byte count = br.ReadByte();
		rankingInfoList = new PVPRankingInfo[count];

		for (int i = 0; i < count; i++)
		{
			rankingInfoList[i] = new PVPRankingInfo();
			rankingInfoList[i].FromStream(br);
		}
	}
}
