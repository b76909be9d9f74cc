/*
 * Requests sent friend requests with a 12-byte body of sid and userKey; the reply class also uses
 * number 22.
 */
using System.IO;

public class PKT_MR_CS_FRIEND_LIST_REQUEST_SENT : MRProtocol_CS
{
    public PKT_MR_CS_FRIEND_LIST_REQUEST_SENT() : base(22)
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
