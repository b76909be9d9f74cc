/*
 * Reads the server's purchase reply: cubics added, the new total and the VIP grade and points, in
 * the same layout as the other payment reply.
 */
using System.IO;
using Shared;
using MR;

public class PKT_MR_SC_PAY_TSTORE : MRProtocol
{
	public int addCubic { get; set; }
	public int totalCubic { get; set; }
	public byte vipGrade { get; set; }
	public int vipPoint { get; set; }
	
	public PKT_MR_SC_PAY_TSTORE() : base((ushort)MR_PROTOCOL.PAY_TSTORE) { }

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
