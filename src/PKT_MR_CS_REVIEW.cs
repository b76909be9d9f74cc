/*
 * Client request under the REVIEW protocol id with a fixed 12-byte body of sid and userKey.
 * PKT_MR_SC_REVIEW parses the matching reply.
 */
using System.IO;

public class PKT_MR_CS_REVIEW : MRProtocol_CS
{
    public PKT_MR_CS_REVIEW()
        : base((ushort)MR_PROTOCOL.REVIEW)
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
