/*
 * Reads a friend request reply: sid, a one-byte result and, only on Success, the user's
 * MR.FriendSimple record.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_REQUEST : MRProtocol
{
    public MR.FriendRequestResult result { get; set; }
    public MR.FriendSimple friendInfo { get; set; }

    public PKT_MR_SC_FRIEND_REQUEST() : base(27)
    {
    }
    protected override ushort BodySize
    { get { return (ushort)(5 + MR.FriendSimple.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.FriendRequestResult)br.ReadByte();
        // For any other result nothing more is read and friendInfo keeps its prior value, which is
        // null on a new instance; BodySize still reports the success size.
        if (result == MR.FriendRequestResult.Success)
        {
            friendInfo = new MR.FriendSimple();
            friendInfo.FromStream(br);
        }
    }
}
