/*
 * Reads the reply to claiming all mission rewards. The only field parsed is the four-byte sid.
 */
using System.IO;
using MR;

public class PKT_MR_SC_ACCEPT_MISSION_REWARD_ALL : MRProtocol
{
	public PKT_MR_SC_ACCEPT_MISSION_REWARD_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_MISSION_REWARD_ALL) { }

	protected override ushort BodySize
	{
		get
		{
			return 4;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
	}
}
