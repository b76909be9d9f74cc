/*
 * Builds the client request for normal PvP ranking data, sending a 4-byte rankUID after the sid
 * and userKey prefix.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_PVP_NORMAL_RANKING : MRProtocol_CS
{
	public int rankUID { get; set; }

	public PKT_MR_CS_PVP_NORMAL_RANKING() : base((ushort)MR_PROTOCOL.PVP_NORMAL_RANKING) { }

	protected override ushort BodySize
	{
		get
		{
			// 16 is the 4-byte rankUID plus 12 bytes for sid and userKey.
			return 16;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
		bw.Write(this.rankUID);
	}
}
