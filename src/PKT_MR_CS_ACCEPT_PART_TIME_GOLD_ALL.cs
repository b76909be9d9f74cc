/*
 * Builds the client request for ACCEPT_PART_TIME_GOLD_ALL, whose body carries nothing but the sid
 * and userKey.
 */
using System.IO;

public class PKT_MR_CS_ACCEPT_PART_TIME_GOLD_ALL : MRProtocol_CS
{
    public PKT_MR_CS_ACCEPT_PART_TIME_GOLD_ALL()
        : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_GOLD_ALL)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            // Twelve bytes in all for sid and userKey, the only two fields SerializeBody writes.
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
