/*
 * Reads received friend requests: sid, a one-byte count and up to 255 MR.FriendSimple records, in
 * order.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_LIST_REQUEST_RECEIVED : MRProtocol
{
    /// <summary>
    /// 친구가 아닌 유저
    /// </summary>
    public MR.FriendSimple[] friendListRequestReceived { get; set; }

    public PKT_MR_SC_FRIEND_LIST_REQUEST_RECEIVED() : base(21)
    {
    }
    /// <summary>
    /// 5 = 4 sid + 1 count, plus MR.FriendSimple.Size per user; zero users give 5 bytes and an
    /// empty array.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(5 + friendListRequestReceived.Length * MR.FriendSimple.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte userCount = br.ReadByte();
        friendListRequestReceived = new MR.FriendSimple[userCount];
        // Records are read back to back from one reader, so each FromStream must leave it at the
        // start of the next record.
        for (int i = 0; i < userCount; ++i)
        {
            friendListRequestReceived[i] = new MR.FriendSimple();
            friendListRequestReceived[i].FromStream(br);
        }
    }
}
