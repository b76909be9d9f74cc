/*
 * Asks to claim every mission reward at once. The body is only sid and userKey, 12 bytes, and
 * carries no mission id.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_ACCEPT_MISSION_REWARD_ALL : MRProtocol_CS
{
	public PKT_MR_CS_ACCEPT_MISSION_REWARD_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_MISSION_REWARD_ALL) { }

	protected override ushort BodySize
	{
		get
		{
			return 12;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
	}
}
