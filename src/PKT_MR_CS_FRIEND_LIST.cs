/*
 * Requests the friend list under number 20, with a 12-byte body of sid and userKey.
 */
using System.IO;

public class PKT_MR_CS_FRIEND_LIST : MRProtocol_CS
{
    public PKT_MR_CS_FRIEND_LIST() : base(20)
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
