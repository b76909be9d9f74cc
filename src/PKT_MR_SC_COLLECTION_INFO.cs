/*
 * Reads three collections from the server: all three character blocks first, then all three
 * cardmon blocks.
 */
using System.IO;
using MR;

public class PKT_MR_SC_COLLECTION_INFO : MRProtocol
{
	public Collection collection { get; set; }
	public Collection collection25 { get; set; }
	public Collection collection40 { get; set; }

	public PKT_MR_SC_COLLECTION_INFO() : base((ushort)MR_PROTOCOL.COLLECTION_INFO) { }

	protected override ushort BodySize
	{
		get
		{
			// 334 is the 4-byte sid plus three 40-byte character blocks and three 70-byte cardmon
			// blocks: 4 + 120 + 210.
			return 334;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		collection = new Collection();
		collection25 = new Collection();
		collection40 = new Collection();

		collection.character = br.ReadBytes(10 * 4);
		// The stream is grouped by field, not by collection, so these reads must stay interleaved
		// in this order.
		collection25.character = br.ReadBytes(10 * 4);
		collection40.character = br.ReadBytes(10 * 4);

		collection.cardmon = br.ReadBytes(10 * 7);
		collection25.cardmon = br.ReadBytes(10 * 7);
		collection40.cardmon = br.ReadBytes(10 * 7);
	}
}
