/*
 * Requests last season's PvP result, sending sid and userKey as a bare 12-byte body.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_PVP_NORMAL_REWARD : MRProtocol_CS
{
	public PKT_MR_CS_PVP_NORMAL_REWARD() : base((ushort)MR_PROTOCOL.PVP_NORMAL_REWARD) { }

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
