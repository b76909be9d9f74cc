/*
 * Reads the friend list as sid, a one-byte friend count and that many MR.FriendDetailed records.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_LIST : MRProtocol
{
    public MR.FriendDetailed[] friendList { get; set; }

    public PKT_MR_SC_FRIEND_LIST() : base(20)
    {
    }
    /// <summary>
    /// 5 covers the 4-byte sid and the count byte; a count of zero gives 5 and an empty array.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(5 + friendList.Length * MR.FriendDetailed.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();

        byte friendCount = br.ReadByte();
        friendList = new MR.FriendDetailed[friendCount];
        for (int i = 0; i < friendCount; ++i)
        {
            friendList[i] = new MR.FriendDetailed();
            friendList[i].FromStream(br);
        }
    }
}
