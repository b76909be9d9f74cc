/*
 * Reads the server's result for a finished normal PvP match: the new score, battle count and total
 * social points.
 */
using System.IO;
using MR;

public class PKT_MR_SC_PVP_NORMAL_END : MRProtocol
{
	public int score { get; set; }
	public short battleCount { get; set; }
	public short totalSocialPoint { get; set; }

	public PKT_MR_SC_PVP_NORMAL_END() : base((ushort)MR_PROTOCOL.PVP_NORMAL_END) { }

	protected override ushort BodySize
	{
		get
		{
			// 12 is sid 4 + score 4 + battleCount 2 + totalSocialPoint 2.
			return 12;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		score = br.ReadInt32();
		battleCount = br.ReadInt16();
		totalSocialPoint = br.ReadInt16();
	}
}
