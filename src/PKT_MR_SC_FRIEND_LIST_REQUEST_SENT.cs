/*
 * Reads sent friend requests: sid, a one-byte count and up to 255 MR.FriendSimple records, in
 * order.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_LIST_REQUEST_SENT : MRProtocol
{
    /// <summary>
    /// 친구가 아닌 유저
    /// </summary>
    public MR.FriendSimple[] friendListRequestSent { get; set; }

    public PKT_MR_SC_FRIEND_LIST_REQUEST_SENT() : base(22)
    {
    }
    /// <summary>
    /// 5 = 4 sid + 1 count, plus MR.FriendSimple.Size per user; three users give 5 + 3 *
    /// MR.FriendSimple.Size.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(5 + friendListRequestSent.Length * MR.FriendSimple.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte userCount = br.ReadByte();
        friendListRequestSent = new MR.FriendSimple[userCount];

        // Records are read back to back from one reader, so each FromStream must leave it at the
        // start of the next record.
        for (int i = 0; i < userCount; ++i)
        {
            friendListRequestSent[i] = new MR.FriendSimple();
            friendListRequestSent[i].FromStream(br);
        }
    }
}
