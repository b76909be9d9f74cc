/*
 * Parses the review reply, which holds a sid, a success flag and a Post read from the stream.
 */
using System.IO;

public class PKT_MR_SC_REVIEW : MRProtocol
{
    public bool success { get; set; }
    public MR.Post post { get; set; }

    public PKT_MR_SC_REVIEW()
        : base((ushort)MR_PROTOCOL.REVIEW)
    {
        
    }

    protected override ushort BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
		this.sid = br.ReadUInt32();
        this.success = br.ReadBoolean();
        // The Post is read whether or not success is true, so the stream must contain its bytes in
        // both cases.
        this.post = new MR.Post();
        this.post.FromStream(br);
    }
}
