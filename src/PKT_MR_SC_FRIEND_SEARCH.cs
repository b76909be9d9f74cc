/*
 * Reads a friend search reply: sid, a one-byte result and, only on Success, the found user's
 * MR.FriendSimple record.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_SEARCH : MRProtocol
{
    public MR.FriendSearchResult result { get; set; }
    public MR.FriendSimple friendInfo { get; set; }

    public PKT_MR_SC_FRIEND_SEARCH() : base(25)
    {
    }
    protected override ushort BodySize
    { get { return (ushort)(5 + MR.FriendSimple.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.FriendSearchResult)br.ReadByte();

        // For any other result nothing more is read and friendInfo keeps its prior value, null on
        // a new instance; BodySize still reports the success size.
        if (result == MR.FriendSearchResult.Success)
        {
            friendInfo = new MR.FriendSimple();
            friendInfo.FromStream(br);
        }
    }
}
