/*
 * Reads the server's reply to the purchase report: cubics added, new total and VIP grade and
 * points.
 */
using System.IO;
using Shared;
using MR;

public class PKT_MR_SC_PAY_NAVER : MRProtocol
{
	public int addCubic { get; set; }
	public int totalCubic { get; set; }
	public byte vipGrade { get; set; }
	public int vipPoint { get; set; }
	
	public PKT_MR_SC_PAY_NAVER() : base((ushort)MR_PROTOCOL.PAY_NAVER) { }

	protected override ushort BodySize
	{
		get
		{
			// 17 is sid 4 + addCubic 4 + totalCubic 4 + vipGrade 1 + vipPoint 4.
			return 17;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		addCubic = br.ReadInt32();
		totalCubic = br.ReadInt32();
		vipGrade = br.ReadByte();
		vipPoint = br.ReadInt32();
	}
}
