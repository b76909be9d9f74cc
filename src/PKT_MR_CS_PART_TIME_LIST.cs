/*
 * Asks for the part-time list; the body carries only the sid and userKey, so its size is a fixed
 * 12 bytes.
 */
using System.IO;

public class PKT_MR_CS_PART_TIME_LIST : MRProtocol_CS
{
    public PKT_MR_CS_PART_TIME_LIST()
        : base((ushort)MR_PROTOCOL.PART_TIME_LIST)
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
