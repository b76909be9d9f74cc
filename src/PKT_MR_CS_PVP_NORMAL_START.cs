/*
 * Starts a normal PvP match. Its reply supplies the pvpKey that the end report later sends back.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_PVP_NORMAL_START : MRProtocol_CS
{
	public PKT_MR_CS_PVP_NORMAL_START() : base((ushort)MR_PROTOCOL.PVP_NORMAL_START) { }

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
