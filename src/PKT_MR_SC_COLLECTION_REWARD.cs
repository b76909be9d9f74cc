/*
 * Reads the reply to a collection reward claim: sid, then the collection id as a short.
 */
using System.IO;

public class PKT_MR_SC_COLLECTION_REWARD : MRProtocol
{
	public short collectionID { get; set; }

	public PKT_MR_SC_COLLECTION_REWARD() : base((ushort)MR_PROTOCOL.COLLECTION_REWARD) { }

	protected override ushort BodySize
	{
		get
		{
			return 0;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		collectionID = br.ReadInt16();
	}
}
