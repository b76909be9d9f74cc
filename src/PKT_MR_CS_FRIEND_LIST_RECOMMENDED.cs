/*
 * Requests recommended users with a 12-byte body of sid and userKey; the reply class uses the same
 * number, 23.
 */
using System.IO;

public class PKT_MR_CS_FRIEND_LIST_RECOMMENDED : MRProtocol_CS
{
    public PKT_MR_CS_FRIEND_LIST_RECOMMENDED() : base(23)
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
