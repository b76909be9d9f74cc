/*
 * Requests the reinforce list under number 17; the body is just sid and userKey, 12 bytes.
 */
using System.IO;

public class PKT_MR_CS_REINFORCE_LIST : MRProtocol_CS
{
    public PKT_MR_CS_REINFORCE_LIST() : base(17)
    {
    }
    protected override ushort BodySize
    { get { return (ushort)12; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}
