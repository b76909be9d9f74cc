/*
 * Requests VIP info under VIP_LIST. The body is sid and userKey, 12 bytes.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_VIP_INFO : MRProtocol_CS
{
	public PKT_MR_CS_VIP_INFO() : base((ushort)MR_PROTOCOL.VIP_LIST) { }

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
