/*
 * Builds the client request for the mission-type list, sending one index byte after sid and
 * userKey. The index starts at 1 unless the caller changes it.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_MiSSION_TYPE_INFO : MRProtocol_CS
{
	public byte index { get; set; }

	public PKT_MR_CS_MiSSION_TYPE_INFO() : base((ushort)MR_PROTOCOL.MISSION_TYPE_LIST)
	{
		index = 1;
	}

	protected override ushort BodySize
	{
		get
		{
			// 13 is the 1-byte index plus 12 bytes for sid and userKey.
			return 13;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
		bw.Write(this.index);
	}
}
