/*
 * Requests the composition list under number 18, with a 12-byte body of only sid and userKey.
 */
using System.IO;

public class PKT_MR_CS_COMPOSITION_LIST : MRProtocol_CS
{
    public PKT_MR_CS_COMPOSITION_LIST() : base(18)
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
