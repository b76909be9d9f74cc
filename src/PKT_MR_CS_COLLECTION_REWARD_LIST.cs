/*
 * Requests the list of claimed collection rewards, sending only sid and userKey as a 12-byte body.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_COLLECTION_REWARD_LIST : MRProtocol_CS
{
	public PKT_MR_CS_COLLECTION_REWARD_LIST() : base((ushort)MR_PROTOCOL.COLLECTION_REWARD_LIST) { }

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
