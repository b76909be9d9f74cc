/*
 * Reads the VIP reward reply as sid followed by the claimed grade byte.
 */
using System.IO;
using MR;

public class PKT_MR_SC_ACCEPT_VIP_REWARD : MRProtocol
{
	public byte rewardVipGrade { get; set; }

	public PKT_MR_SC_ACCEPT_VIP_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_VIP_REWARD) { }

	protected override ushort BodySize
	{
		get
		{
			return 5;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		// This byte is the grade the request sent in its single grade byte.
		rewardVipGrade = br.ReadByte();
	}
}
