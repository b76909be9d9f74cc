/*
 * Client request under CUBIC_EVENT_INFO that carries only sid and userKey in 12 bytes.
 * PKT_MR_SC_CUBIC_EVENT_INFO shares the protocol id and parses the reply.
 */
using System.IO;

public class PKT_MR_CS_CUBIC_EVENT_INFO : MRProtocol_CS
{
    public PKT_MR_CS_CUBIC_EVENT_INFO()
        : base((ushort)MR_PROTOCOL.CUBIC_EVENT_INFO)
	{
	}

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

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
