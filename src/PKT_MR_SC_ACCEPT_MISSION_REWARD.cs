/*
 * Reads the mission reward reply, which carries only sid. No mission id is read back.
 */
using System.IO;
using MR;

public class PKT_MR_SC_ACCEPT_MISSION_REWARD : MRProtocol
{
	public PKT_MR_SC_ACCEPT_MISSION_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_MISSION_REWARD) { }

	protected override ushort BodySize
	{
		get
		{
			return 6;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
	}
}
