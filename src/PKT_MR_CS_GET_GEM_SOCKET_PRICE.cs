/*
 * Asks for gem socket prices under number 19, with a 12-byte body of sid and userKey.
 */
using System.IO;

public class PKT_MR_CS_GET_GEM_SOCKET_PRICE : MRProtocol_CS
{
    public PKT_MR_CS_GET_GEM_SOCKET_PRICE() : base(19)
    {
    }
    protected override ushort BodySize
    { get { return 12; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}
