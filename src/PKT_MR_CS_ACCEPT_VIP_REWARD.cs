/*
 * Serializes sid, userKey and then the grade as one byte, giving a 13-byte body. The reply reads
 * the same grade back.
 */
using System.IO;
using Shared;

/// <summary>
/// Claims the VIP reward for one grade.
/// </summary>
public class PKT_MR_CS_ACCEPT_VIP_REWARD : MRProtocol_CS
{
	public byte rewardVipGrade { get; set; }

	public PKT_MR_CS_ACCEPT_VIP_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_VIP_REWARD) { }

	protected override ushort BodySize
	{
		get
		{
			// 13 = the 12 bytes of sid and userKey plus the grade byte.
			return 13;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);

		bw.Write(this.rewardVipGrade);
	}
}
