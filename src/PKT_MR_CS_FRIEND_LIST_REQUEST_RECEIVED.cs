/*
 * Requests received friend requests with a 12-byte body of sid and userKey; the reply class also
 * uses number 21.
 */
using System.IO;

public class PKT_MR_CS_FRIEND_LIST_REQUEST_RECEIVED : MRProtocol_CS
{
    public PKT_MR_CS_FRIEND_LIST_REQUEST_RECEIVED() : base(21)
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
