/*
 * Reads a count-prefixed list of 2-byte collection IDs from the server into collectionIDs.
 */
using System.IO;

public class PKT_MR_SC_COLLECTION_REWARD_LIST : MRProtocol
{
	public short[] collectionIDs { get; set; }

	public PKT_MR_SC_COLLECTION_REWARD_LIST() : base((ushort)MR_PROTOCOL.COLLECTION_REWARD_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			return 0;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		// The count is a signed short. A negative value makes the array allocation below throw.
		short count = br.ReadInt16();

		this.collectionIDs = new short[count];

		for (int i = 0; i < count; i++)
		{
			this.collectionIDs[i] = br.ReadInt16();
		}
	}
}
