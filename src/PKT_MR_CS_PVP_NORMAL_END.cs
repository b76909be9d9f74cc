/*
 * Builds the client report that ends a normal PvP match, sending the match's pvpKey and a win flag
 * after sid and userKey.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_PVP_NORMAL_END : MRProtocol_CS
{
	public long pvpKey { get; set; }
	public bool win { get; set; }

	public PKT_MR_CS_PVP_NORMAL_END() : base((ushort)MR_PROTOCOL.PVP_NORMAL_END) { }

	protected override ushort BodySize
	{
		get
		{
			// 21 is the 8-byte pvpKey and the 1-byte bool plus 12 bytes for sid and userKey.
			return 21;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
		bw.Write(this.pvpKey);
		bw.Write(this.win);
	}
}
