/*
 * Defines paired request and reply packets: each _CS class fills public fields that its
 * SerializeBody writes, and each _SC class's DerializeBody fills its fields from a BinaryReader in
 * a fixed field order. Every SerializeBody writes the inherited sid and then userKey before its
 * own fields, and every DerializeBody reads sid first. Each constructor hands its MR_PROTOCOL code
 * to the base class, so a request and its reply share one code. BodySize sums the byte widths of
 * the fields. Nicknames travel as zero-padded blocks of NickNameLength + 1 bytes, and replies cut
 * a read block at its first zero byte.
 */
using System;
using System.IO;
using System.Text;
using Shared;

/// <summary>
/// Asks to cancel a friend request for the nickname in friendNickName; its reply is
/// PKT_MR_SC_FRIEND_REQUEST_CANCEL, built on the same protocol code.
/// </summary>
public class PKT_MR_CS_FRIEND_REQUEST_CANCEL : MRProtocol_CS
{
    public string friendNickName { get; set; }

    public PKT_MR_CS_FRIEND_REQUEST_CANCEL() : base((ushort)MR_PROTOCOL.FRIEND_REQUEST_CANCEL)
    {
    }

    protected override UInt16 BodySize {
        get {
            // 4 bytes of sid, 8 of userKey and the name block of NickNameLength + 1 bytes; with a
            // nick length of N the body is 13 + N bytes.
            return sizeof(UInt32) +
                sizeof(long) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void SerializeBody (BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        // The block starts all zero and at most NickNameLength name bytes are copied into it, so
        // its last byte always stays zero and ends the name; a 3-byte name leaves those 3 bytes
        // followed by zeros.
        byte[] b2 = new byte[MR.Variable.NickNameLength + 1];
        // GetBytes throws ArgumentNullException when friendNickName is null, so the field must be
        // set before serializing.
        byte[] b = Encoding.UTF8.GetBytes(friendNickName);
        Shared.UnityDebug.Log.Error(b.Length <= MR.Variable.NickNameLength && b.Length > 0, string.Format("4~12자 사이여야합니다", friendNickName));
        // Math.Min caps the copy so a longer name is cut to NickNameLength bytes instead of
        // overrunning the block; an empty name leaves the block all zero.
        System.Buffer.BlockCopy(b, 0, b2, 0, System.Math.Min(b.Length, MR.Variable.NickNameLength));
        bw.Write(b2);
    }
}

/// <summary>
/// Reply to the cancel request, carrying a result and, on Success only, the friend's nickname.
/// </summary>
public class PKT_MR_SC_FRIEND_REQUEST_CANCEL : MRProtocol
{
    public MR.FriendRequestCancelResult result { get; set; }
    public string friendNickName { get; set; }

    public PKT_MR_SC_FRIEND_REQUEST_CANCEL() : base((ushort)MR_PROTOCOL.FRIEND_REQUEST_CANCEL)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(MR.FriendRequestCancelResult) +
                MR.Variable.NickNameLength + 1;
        }
    }

    /// <summary>
    /// Reads sid and a one-byte result; only a Success result is followed by the name block, so on
    /// any other result no further bytes are consumed and friendNickName keeps what it held, null
    /// for a new packet.
    /// </summary>
    protected override void DerializeBody (BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.FriendRequestCancelResult)br.ReadByte();
        if (result == MR.FriendRequestCancelResult.Success) {
            // UTF-8 decoding of the full block keeps the zero padding as '\0' characters, which
            // the Split below removes; a block holding "abc" then zeros yields "abc".
            byte[] b = br.ReadBytes(MR.Variable.NickNameLength + 1);
            friendNickName = Encoding.UTF8.GetString(b);
            // Without a zero byte in the block, the whole block is the name.
            friendNickName = friendNickName.Split('\0')[0];
        }
    }
}

/// <summary>
/// Accepts the pending friend request from friendNickName; the body layout is the same as the
/// cancel request.
/// </summary>
public class PKT_MR_CS_FRIEND_ACCEPT : MRProtocol_CS
{
    public string friendNickName { get; set; }

    public PKT_MR_CS_FRIEND_ACCEPT() : base((ushort)MR_PROTOCOL.FRIEND_ACCEPT)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(long) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void SerializeBody (BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // Same packing as the cancel request: a zero-filled block, at most NickNameLength bytes
        // copied, last byte left zero.
        byte[] b2 = new byte[MR.Variable.NickNameLength + 1];
        byte[] b = Encoding.UTF8.GetBytes(friendNickName);
        Shared.UnityDebug.Log.Error(b.Length <= MR.Variable.NickNameLength && b.Length > 0, string.Format("4~12자 사이여야합니다", friendNickName));
        System.Buffer.BlockCopy(b, 0, b2, 0, System.Math.Min(b.Length, MR.Variable.NickNameLength));
        bw.Write(b2);
    }
}

/// <summary>
/// Reply to an accept: a result and, on Success, a full MR.FriendDetailed record.
/// </summary>
public class PKT_MR_SC_FRIEND_ACCEPT : MRProtocol
{
    public MR.FriendAcceptResult result { get; set; }
    public MR.FriendDetailed friendInfo { get; set; }

    public PKT_MR_SC_FRIEND_ACCEPT() : base((ushort)MR_PROTOCOL.FRIEND_ACCEPT)
    {
    }

    protected override UInt16 BodySize {
        get {
            return (UInt16)(sizeof(UInt32) +
                sizeof(MR.FriendAcceptResult) +
                MR.FriendDetailed.Size);
        }
    }

    protected override void DerializeBody (BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.FriendAcceptResult)br.ReadByte();
        // On Success a new FriendDetailed reads its own bytes from the same reader; on any other
        // result friendInfo is not assigned and stays null in a new packet, so callers must check
        // result before using it.
        if (result == MR.FriendAcceptResult.Success) {
            friendInfo = new MR.FriendDetailed();
            friendInfo.FromStream(br);
        }
    }
}


/// <summary>
/// Removes the friend named in friendNickName; body layout is sid, userKey, then the fixed name
/// block, as in the other nickname requests.
/// </summary>
public class PKT_MR_CS_FRIEND_DELETE : MRProtocol_CS
{
    public string friendNickName { get; set; }

    public PKT_MR_CS_FRIEND_DELETE() : base((ushort)MR_PROTOCOL.FRIEND_DELETE)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(long) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        byte[] b2 = new byte[MR.Variable.NickNameLength + 1];
        byte[] b = Encoding.UTF8.GetBytes(friendNickName);
        Shared.UnityDebug.Log.Error(b.Length <= MR.Variable.NickNameLength && b.Length > 0, string.Format("4~12자 사이여야합니다", friendNickName));
        System.Buffer.BlockCopy(b, 0, b2, 0, System.Math.Min(b.Length, MR.Variable.NickNameLength));
        bw.Write(b2);
    }
}

/// <summary>
/// Reply to the delete request with a result and, on Success, the deleted friend's nickname.
/// </summary>
public class PKT_MR_SC_FRIEND_DELETE : MRProtocol
{
    public MR.FriendDeleteResult result { get; set; }
    public string friendNickName { get; set; }

    public PKT_MR_SC_FRIEND_DELETE() : base((ushort)MR_PROTOCOL.FRIEND_DELETE)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(MR.FriendDeleteResult) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void DerializeBody (BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.FriendDeleteResult)br.ReadByte();
        // As in the cancel reply, the name block follows only a Success result, and the Split
        // keeps the bytes before the first zero.
        if (result == MR.FriendDeleteResult.Success) {
            byte[] b = br.ReadBytes(MR.Variable.NickNameLength + 1);
            friendNickName = Encoding.UTF8.GetString(b);
            friendNickName = friendNickName.Split('\0')[0];
        }
    }
}

/// <summary>
/// Request with no fields of its own: sid and userKey only, 4 + 8 = 12 body bytes.
/// </summary>
public class PKT_MR_CS_UPDATE_EP_BP : MRProtocol_CS
{
    public PKT_MR_CS_UPDATE_EP_BP() : base((ushort)MR_PROTOCOL.UPDATE_EP_BP)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(long);
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}

/// <summary>
/// Reply carrying ep, epLeftSec, bp and bpLeftSec, read as four Int16 after sid in that order.
/// </summary>
public class PKT_MR_SC_UPDATE_EP_BP : MRProtocol
{
    public short ep { get; set; }
    public short epLeftSec { get; set; }
    public short bp { get; set; }
    public short bpLeftSec { get; set; }

    public PKT_MR_SC_UPDATE_EP_BP() : base ((ushort)MR_PROTOCOL.UPDATE_EP_BP)
    {
    }

    protected override ushort BodySize {
        get {
            // 4 + 2 × 4 = 12 bytes.
            return sizeof(UInt32) +
                sizeof(Int16) * 4;
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        bp = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
    }
}


/// <summary>
/// Requests posts; index goes as a single byte after userKey, giving 4 + 8 + 1 = 13 body bytes.
/// </summary>
public class PKT_MR_CS_POST_INFO : MRProtocol_CS
{
    public byte index { get; set; }

    public PKT_MR_CS_POST_INFO() : base((ushort)MR_PROTOCOL.POST_INFO)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(byte));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(index);
    }
}

/// <summary>
/// Reply listing posts as a one-byte count followed by that many MR.Post records.
/// </summary>
public class PKT_MR_SC_POST_INFO : MRProtocol
{
    public MR.Post[] posts { get; set; }

    public PKT_MR_SC_POST_INFO() : base((ushort)MR_PROTOCOL.POST_INFO)
    {
    }

    /// <summary>
    /// Depends on posts.Length, so it only works after DerializeBody has set posts; before that
    /// posts is null and the getter throws NullReferenceException.
    /// </summary>
    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(byte) +
                posts.Length * MR.Post.Size);
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        // The count is a single byte, so one reply carries at most 255 posts; a count of 0 yields
        // an empty array rather than null, and each MR.Post then reads its own bytes in sequence.
        byte count = br.ReadByte();
        posts = new MR.Post[count];
        for (int i = 0; i < count; ++i) {
            MR.Post post = new MR.Post();
            post.FromStream(br);
            posts[i] = post;
        }
    }
}

/// <summary>
/// Claims one post by its postKey; 4 + 8 + 8 = 20 body bytes.
/// </summary>
public class PKT_MR_CS_ACCEPT_POST : MRProtocol_CS
{
    public long postKey { get; set; }

    public PKT_MR_CS_ACCEPT_POST() : base((ushort)MR_PROTOCOL.ACCEPT_POST)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(long));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(postKey);
    }
}

/// <summary>
/// Reply to claiming one post: the item received and the updated totals that follow it.
/// </summary>
public class PKT_MR_SC_ACCEPT_POST : MRProtocol
{
    public long postKey { get; set; }
    public MR.ItemType itemType { get; set; }
    public long itemUID { get; set; }
    public short itemID { get; set; }
    public int itemCount { get; set; }
    public int gold { get; set; }
    public int cubic { get; set; }
    public short socialPoint { get; set; }
    public short ep { get; set; }
    public short epLeftSec { get; set; }
    public short bp { get; set; }
    public short bpLeftSec { get; set; }
    public short rp { get; set; }
    public short rpLeftSec { get; set; }
    public int vipPoint { get; set; }
    public byte vipGrade { get; set; }

    public PKT_MR_SC_ACCEPT_POST() : base((ushort)MR_PROTOCOL.ACCEPT_POST)
    {
    }

    protected override ushort BodySize {
        get {
            return 0;
        }
    }

    /// <summary>
    /// Fixed layout after sid: postKey, a one-byte itemType, itemUID, itemID, itemCount, the
    /// currency fields, three value and left-seconds pairs, then vipPoint and a vipGrade byte; the
    /// reads consume 54 bytes in all, and moving any read shifts every later field.
    /// </summary>
    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        postKey = br.ReadInt64();
        itemType = (MR.ItemType)br.ReadByte();
        itemUID = br.ReadInt64();
        itemID = br.ReadInt16();
        itemCount = br.ReadInt32();
        gold = br.ReadInt32();
        cubic = br.ReadInt32();
        socialPoint = br.ReadInt16();
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        bp = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
        rp = br.ReadInt16();
        rpLeftSec = br.ReadInt16();
        vipPoint = br.ReadInt32();
        vipGrade = br.ReadByte();
    }
}

/// <summary>
/// Claims all posts at once; ignoreOverflow goes as one byte after userKey, 13 body bytes.
/// </summary>
public class PKT_MR_CS_ACCEPT_POST_ALL : MRProtocol_CS
{
    public byte ignoreOverflow { get; set; }

    public PKT_MR_CS_ACCEPT_POST_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_POST_ALL)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(byte));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(ignoreOverflow);
    }
}

/// <summary>
/// Reply to claiming all posts, giving both added amounts and new totals.
/// </summary>
public class PKT_MR_SC_ACCEPT_POST_ALL : MRProtocol
{
    public byte overflow { get; set; }
    public int addGold { get; set; }
    public int gold { get; set; }
    public int addCubic { get; set; }
    public int cubic { get; set; }
    public short addSocialPoint { get; set; }
    public short socialPoint { get; set; }
    public short ep { get; set; }
    public short addEP { get; set; }
    public short epLeftSec { get; set; }
    public short bp { get; set; }
    public short addBP { get; set; }
    public short bpLeftSec { get; set; }
    public short rp { get; set; }
    public short addRP { get; set; }
    public short rpLeftSec { get; set; }
    public int vipPoint { get; set; }
    public byte vipGrade { get; set; }

    public PKT_MR_SC_ACCEPT_POST_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_POST_ALL)
    {
    }

    protected override ushort BodySize {
        get {
            return 0;
        }
    }

    /// <summary>
    /// Reads 48 bytes in a fixed order. Gold, cubic and social point come as the added amount
    /// before the total, but ep, bp and rp come as current value, then added amount, then left
    /// seconds, so the two groups cannot be matched by position.
    /// </summary>
    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        overflow = br.ReadByte();
        addGold = br.ReadInt32();
        gold = br.ReadInt32();
        addCubic = br.ReadInt32();
        cubic = br.ReadInt32();
        addSocialPoint = br.ReadInt16();
        socialPoint = br.ReadInt16();
        ep = br.ReadInt16();
        addEP = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        bp = br.ReadInt16();
        addBP = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
        rp = br.ReadInt16();
        addRP = br.ReadInt16();
        rpLeftSec = br.ReadInt16();
        vipPoint = br.ReadInt32();
        vipGrade = br.ReadByte();
    }
}

/// <summary>
/// Request with only sid and userKey, 12 body bytes; its reply below carries nothing beyond sid.
/// </summary>
public class PKT_MR_CS_REFRESH_POST : MRProtocol_CS
{
    public PKT_MR_CS_REFRESH_POST() : base((ushort)MR_PROTOCOL.REFRESH_POST)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(long));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}

public class PKT_MR_SC_REFRESH_POST : MRProtocol
{
    public PKT_MR_SC_REFRESH_POST() : base((ushort)MR_PROTOCOL.REFRESH_POST)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32));
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
    }
}

/// <summary>
/// Asks for stage data with only sid and userKey.
/// </summary>
public class PKT_MR_CS_STAGE_INFO : MRProtocol_CS
{
    public PKT_MR_CS_STAGE_INFO() : base((ushort)MR_PROTOCOL.STAGE_INFO)
    {
    }

    protected override ushort BodySize {
        get {
            return (ushort)(sizeof(UInt32) +
                sizeof(long));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}


/// <summary>
/// Reply listing stages as a one-byte count followed by that many MR.Stage records.
/// </summary>
public class PKT_MR_SC_STAGE_INFO : MRProtocol
{
    public MR.Stage[] stages { get; set; }

    public PKT_MR_SC_STAGE_INFO() : base((ushort)MR_PROTOCOL.STAGE_INFO)
    {
    }

    protected override ushort BodySize {
        get {
            // Depends on stages.Length, so stages must be set first; it sums 4 bytes of sid and
            // MR.Stage.Size per stage.
            return (ushort)(sizeof(UInt32) +
                MR.Stage.Size * stages.Length);
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        // A count byte allows at most 255 stages; each MR.Stage reads its own bytes, in order,
        // from the same reader.
        byte count = br.ReadByte();
        stages = new MR.Stage[count];

        for (int i = 0; i < count; ++i) {
            stages[i] = new MR.Stage();
            stages[i].FromStream(br);
        }
    }
}

/// <summary>
/// Starts a stage: stageID, deckIndex, a fixed friend-name block and one Int16 cost per starting
/// item, in that order after userKey.
/// </summary>
public class PKT_MR_CS_STAGE_START : MRProtocol_CS
{
    public short stageID { get; set; }
    public byte deckIndex { get; set; }
    /// <summary>
    /// Raw name block written byte for byte by SerializeBody; the friendNickName property fills it.
    /// </summary>
    public byte[] m_friendNickName = new byte[MR.Variable.NickNameLength + 1];
    public short[] m_startingItemCost = new short[MR.Variable.StartingItemCount];

    public PKT_MR_CS_STAGE_START() : base ((ushort)MR_PROTOCOL.STAGE_START)
    {
        for (int i = 0; i < m_startingItemCost.Length; ++i) {
            m_startingItemCost[i] = 0;
        }
    }

    protected override ushort BodySize {
        get {
            // 4 + 8 + 2 + 1 + (N + 1) + 2 × C for nick length N and C starting items; with N = 12
            // and C = 3 that is 16 + 12 + 6 = 34.
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(short) +
                sizeof(byte) +
                MR.Variable.NickNameLength + 1 +
                MR.Variable.StartingItemCount * sizeof(short));
        }
    }

    public string friendNickName
    {
        // Decodes the whole block, so any zero padding stays in the returned string as '\0'
        // characters.
        get { return System.Text.Encoding.UTF8.GetString(m_friendNickName); }
        set {
            // Copies the encoded bytes to the front of the block; a name longer than the block
            // makes BlockCopy throw ArgumentException, and a null value makes GetBytes throw.
            byte[] src = System.Text.Encoding.UTF8.GetBytes(value);
            System.Buffer.BlockCopy(src, 0, m_friendNickName, 0, src.Length);
        }
    }

    public short[] startingItemCost
    {
        // Hands out the live array, so element changes a caller makes show up in the next
        // serialization; the setter stores the caller's array itself.
        get { return m_startingItemCost; }
        set { m_startingItemCost = value; }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(stageID);
        bw.Write(deckIndex);
        bw.Write(m_friendNickName);
        // Writes every element of whichever array is current, so the array's length decides how
        // many Int16 values go out.
        foreach (short cost in m_startingItemCost) {
            bw.Write(cost);
        }
    }
}

/// <summary>
/// Reply to a stage start with result, gold, stage key, rewards, friend name and the ep pair.
/// </summary>
public class PKT_MR_SC_STAGE_START : MRProtocol
{
    public MR.StageResult result { get; set; }
    public int remainingGold { get; set; }
    public long stageKey { get; set; }
    public short stageID { get; set; }
    public int rewardGold { get; set; }
    public short[] rewards { get; set; }
    public string friendNickName { get; set; }
    public short ep { get; set; }
    public short epLeftSec { get; set; }

    public PKT_MR_SC_STAGE_START () : base ((ushort)MR_PROTOCOL.STAGE_START)
    {
    }

    protected override ushort BodySize {
        get {
            // 4 + 1 + 4 + 8 + 2 + 4 + 2 × C + (N + 1) + 2 + 2 = 28 + 2C + N for C starting items
            // and nick length N.
            return (ushort)(sizeof(UInt32) +
                sizeof(byte) +
                sizeof(int) +
                sizeof(long) +
                sizeof(short) +
                sizeof(int) +
                MR.Variable.StartingItemCount * sizeof(short) +
                MR.Variable.NickNameLength + 1 +
                sizeof(short) +
                sizeof(short));
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        // Fields come in fixed order: result, remainingGold, stageKey, stageID, rewardGold,
        // exactly StartingItemCount Int16 rewards, the name block, then ep and epLeftSec.
        sid = br.ReadUInt32();
        result = (MR.StageResult)br.ReadByte();
        remainingGold = br.ReadInt32();
        stageKey = br.ReadInt64();
        stageID = br.ReadInt16();
        rewardGold = br.ReadInt32();
        rewards = new short[MR.Variable.StartingItemCount];
        for (int i = 0; i < MR.Variable.StartingItemCount; ++i) {
            rewards[i] = 0;
            rewards[i] = br.ReadInt16();
        }
        // Unlike the friend replies, the name block is read whatever the result. Without a
        // zero byte, the whole block is the name.
        byte[] b = br.ReadBytes(MR.Variable.NickNameLength + 1);
        friendNickName = Encoding.UTF8.GetString(b);
        friendNickName = friendNickName.Split('\0')[0];
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
    }
}

/// <summary>
/// Reports a finished stage: clear, stageKey, stageID, deckIndex, rewardGold and then each reward
/// as Int16, after sid and userKey.
/// </summary>
public class PKT_MR_CS_STAGE_END : MRProtocol_CS
{
    public bool clear { get; set; }
    public long stageKey { get; set; }
    public short stageID { get; set; }
    public byte deckIndex { get; set; }
    public int rewardGold { get; set; }
    public short[] rewards {
        get { return m_rewards; }
        set { m_rewards = value; }
    }
    public short[] m_rewards = new short[MR.Variable.StartingItemCount];

    public PKT_MR_CS_STAGE_END () : base ((ushort)MR_PROTOCOL.STAGE_END)
    {
    }

    protected override ushort BodySize {
        get {
            // Uses rewards.Length, so it follows whatever array is assigned; 28 + 2 × length
            // bytes, for example 34 with 3 rewards.
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(bool) +
                sizeof(long) +
                sizeof(short) +
                sizeof(byte) +
                sizeof(int) +
                (sizeof(short) * rewards.Length));
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // BinaryWriter writes a bool as one byte, 1 for true and 0 for false, matching
        // sizeof(bool) above.
        bw.Write(clear);
        bw.Write(stageKey);
        bw.Write(stageID);
        bw.Write(deckIndex);
        bw.Write(rewardGold);
        foreach (short s in m_rewards) {
            bw.Write(s);
        }
    }
}

/// <summary>
/// Reply to a finished stage: flags, ep, gold, world raidboss fields, changed and added items and
/// four Int16 lists.
/// </summary>
public class PKT_MR_SC_STAGE_END : MRProtocol
{
    public bool guildLocked { get; set; }
    public bool clear { get; set; }
    public bool firstClearReward { get; set; }
    public short stageID { get; set; }
    public short ep { get; set; }
    public short epLeftSec { get; set; }
    public int addedGold { get; set; }
    public int totalGold { get; set; }
    public MR.ChangedItem[] changedItems { get; set; }
    public MR.AddedItem[] addedItems { get; set; }
    public bool worldRaidbossOpen { get; set; }
    public int worldRaidbossUID { get; set; }
    public short worldRaidbossID { get; set; }
    public int worldRaidbossMaxHp { get; set; }
    public MR.Element worldRaidbossElement { get; set; }
    public short[] worldRaidbossExpireTime { get; set; }
    public short[] newCharacter25 { get; set; }
    public short[] newCharacter40 { get; set; }
    public short[] newCardmon25 { get; set; }
    public short[] newCardmon40 { get; set; }

    public PKT_MR_SC_STAGE_END () : base ((ushort)MR_PROTOCOL.STAGE_END)
    {
    }

    protected override ushort BodySize {
        get {
            return 0;
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        // Reads a fixed 51-byte head including sid, then six one-byte counts, then the arrays in
        // the same order as the counts.
        sid = br.ReadUInt32();
        guildLocked = br.ReadBoolean();
        clear = br.ReadBoolean();
        firstClearReward = br.ReadBoolean();
        stageID = br.ReadInt16();
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        addedGold = br.ReadInt32();
        totalGold = br.ReadInt32();
        worldRaidbossOpen = br.ReadBoolean();
        worldRaidbossUID = br.ReadInt32();
        worldRaidbossID = br.ReadInt16();
        worldRaidbossMaxHp = br.ReadInt32();
        worldRaidbossElement = (MR.Element)br.ReadByte();
        // Six Int16 values are read here every time, independent of any count.
        worldRaidbossExpireTime = new short[6];
        for (int i = 0; i < 6; ++i) {
            worldRaidbossExpireTime[i] = br.ReadInt16();
        }
        // All six counts come before any list, so every count must be read before the first list;
        // each is a byte, so no list holds more than 255 entries.
        byte changedItemCount = br.ReadByte();
        byte addedItemCount = br.ReadByte();
        byte newCharacter25Count = br.ReadByte();
        byte newCharacter40Count = br.ReadByte();
        byte newCardmon25Count = br.ReadByte();
        byte newCardmon40Count = br.ReadByte();
        // Each changed and added item reads its own bytes through FromStream, so their byte sizes
        // come from those types; a count of 0 gives an empty array.
        changedItems = new MR.ChangedItem[changedItemCount];
        for (int i = 0; i < changedItemCount; ++i) {
            changedItems[i] = new MR.ChangedItem();
            changedItems[i].FromStream(br);
        }
        addedItems = new MR.AddedItem[addedItemCount];
        for (int i = 0; i < addedItemCount; ++i) {
            addedItems[i] = new MR.AddedItem();
            addedItems[i].FromStream(br);
        }
        // The four lists are plain Int16 runs; counts of 2, 1, 0 and 0 consume 2 × 3 = 6 more
        // bytes.
        newCharacter25 = new short[newCharacter25Count];
        for (int i = 0; i < newCharacter25Count; i++) {
            newCharacter25[i] = br.ReadInt16();
        }
        newCharacter40 = new short[newCharacter40Count];
        for (int i = 0; i < newCharacter40Count; i++) {
            newCharacter40[i] = br.ReadInt16();
        }
        newCardmon25 = new short[newCardmon25Count];
        for (int i = 0; i < newCardmon25Count; i++) {
            newCardmon25[i] = br.ReadInt16();
        }
        newCardmon40 = new short[newCardmon40Count];
        for (int i = 0; i < newCardmon40Count; i++) {
            newCardmon40[i] = br.ReadInt16();
        }
    }
}

/// <summary>
/// Sends a social point to friendNickName with the same sid, userKey and name-block layout as the
/// friend requests.
/// </summary>
public class PKT_MR_CS_SEND_SOCIAL_POINT : MRProtocol_CS
{
    public string friendNickName { get; set; }

    public PKT_MR_CS_SEND_SOCIAL_POINT() : base((ushort)MR_PROTOCOL.SEND_SOCIAL_POINT)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(long) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        byte[] b2 = new byte[MR.Variable.NickNameLength + 1];
        byte[] b = Encoding.UTF8.GetBytes(friendNickName);
        Shared.UnityDebug.Log.Error(b.Length <= MR.Variable.NickNameLength && b.Length > 0, string.Format("4~12자 사이여야합니다", friendNickName));
        // Caps the copy at NickNameLength so the last block byte stays a zero terminator.
        System.Buffer.BlockCopy(b, 0, b2, 0, System.Math.Min(b.Length, MR.Variable.NickNameLength));
        bw.Write(b2);
    }
}

/// <summary>
/// Reply to sending a social point: a result byte and the friend name block.
/// </summary>
public class PKT_MR_SC_SEND_SOCIAL_POINT : MRProtocol
{
    public MR.SendSocialPointResult result { get; set; }
    public string friendNickName { get; set; }

    public PKT_MR_SC_SEND_SOCIAL_POINT() : base((ushort)MR_PROTOCOL.SEND_SOCIAL_POINT)
    {
    }

    protected override UInt16 BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(MR.SendSocialPointResult) +
                MR.Variable.NickNameLength + 1;
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.SendSocialPointResult)br.ReadByte();
        // The name block is read whatever the result, so it is always present in this reply.
        // Without a zero byte, the whole block is the name.
        byte[] b = br.ReadBytes(MR.Variable.NickNameLength + 1);
        friendNickName = Encoding.UTF8.GetString(b);
        friendNickName = friendNickName.Split('\0')[0];
    }
}

/// <summary>
/// Reports an iOS purchase: cubicPriceID, a 41-byte productID block, two cubic amounts, then a
/// receipt length, a count byte, the receipt bytes and the package item ids.
/// </summary>
public class PKT_MR_CS_PAY_IOS : MRProtocol_CS
{
    public byte cubicPriceID { get; set; }
    public string productID { get; set; }
    public Int32 addCubic { get; set; }
    public Int32 addEventCubic { get; set; }

    public string receipt { get; set; }
    // PackageItem 인덱스 나열
    public byte packageItemIDCount { get; set; }
    public System.Collections.Generic.List<byte> packageItemIDList { get; set; }

    public PKT_MR_CS_PAY_IOS() : base((ushort)MR_PROTOCOL.PAY_IOS)
    {
        packageItemIDList = new System.Collections.Generic.List<byte>();
    }

    protected override ushort BodySize {
        get {
            // 65 fixed bytes plus the receipt's UTF-8 byte count plus one byte per package id; a
            // 100-byte receipt with 2 ids gives 167.
            return (ushort)(sizeof(UInt32) +
            sizeof(long) +
            sizeof(byte) +
            40 + 1 +
            sizeof(Int32) +
            sizeof(Int32) +
            sizeof(UInt16) +
            Encoding.UTF8.GetByteCount(receipt) +
            sizeof(byte) + packageItemIDList.Count);
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(cubicPriceID);
        byte[] productIDArray = System.Text.Encoding.UTF8.GetBytes(productID);
        // productID goes as a 41-byte zero-padded block; more than 41 encoded bytes make BlockCopy
        // throw ArgumentException, and a null productID makes GetBytes throw.
        byte[] newProductIDArray = new byte[41];
        System.Buffer.BlockCopy(productIDArray, 0, newProductIDArray, 0, productIDArray.Length);
        bw.Write(newProductIDArray);
        bw.Write(addCubic);
        bw.Write(addEventCubic);
        byte[] receiptArray = System.Text.Encoding.UTF8.GetBytes(receipt);
        // The length goes ahead of the count byte while the receipt bytes come after it; the cast
        // keeps only the low 16 bits, so a receipt over 65535 bytes gets a wrapped length.
        bw.Write((UInt16)receiptArray.Length);
        // The count byte is written as set, separately from packageItemIDList.Count, while the
        // loop below writes every list entry.
        bw.Write(packageItemIDCount);
        bw.Write(receiptArray);
        foreach (byte packageItemID in packageItemIDList) {
            bw.Write(packageItemID);
        }
    }
}

/// <summary>
/// Reply to the iOS purchase: added and total cubic, a vipGrade byte and vipPoint, 17 body bytes
/// including sid.
/// </summary>
public class PKT_MR_SC_PAY_IOS : MRProtocol
{
    public Int32 addCubic { get; set; }
    public Int32 totalCubic { get; set; }
    public byte vipGrade { get; set; }
    public Int32 vipPoint { get; set; }

    public PKT_MR_SC_PAY_IOS() : base((ushort)MR_PROTOCOL.PAY_IOS)
    {
    }

    protected override ushort BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(Int32) +
                sizeof(Int32) +
                sizeof(byte) +
                sizeof(Int32);
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        addCubic = br.ReadInt32();
        totalCubic = br.ReadInt32();
        vipGrade = br.ReadByte();
        vipPoint = br.ReadInt32();
    }
}

/// <summary>
/// Reports a Google purchase; like the iOS request but with price and currencyCode strings and a
/// second variable-length field, jsonObject, after the receipt.
/// </summary>
public class PKT_MR_CS_PAY_GOOGLE : MRProtocol_CS
{
    public byte cubicPriceID { get; set; }
    public string productID { get; set; }
    public Int32 addCubic { get; set; }
    public Int32 addEventCubic { get; set; }

    public string price { get; set; }
    public string currencyCode { get; set; }

    public string receipt { get; set; }
    public string jsonObject { get; set; }

    // PackageItem 인덱스 나열
    public byte packageItemCount { get; set; }
    public System.Collections.Generic.List<byte> packageItemIDList { get; set; }

    public PKT_MR_CS_PAY_GOOGLE() :  base((ushort)MR_PROTOCOL.PAY_GOOGLE)
    {
        packageItemIDList = new System.Collections.Generic.List<byte>();
    }

    protected override ushort BodySize {
        get {
            // 82 fixed bytes, including 11 for price and 4 for currencyCode, plus the UTF-8 byte
            // counts of receipt and jsonObject and one byte per package id; a 200-byte receipt,
            // 300-byte jsonObject and 1 id give 583.
            return (ushort)(sizeof(UInt32) +
                sizeof(long) +
                sizeof(byte) +
                40 + 1 +
                sizeof(Int32) +
                sizeof(Int32) +
                10 + 1 +
                3 + 1 +
                sizeof(UInt16) +
                sizeof(UInt16) +
                Encoding.UTF8.GetByteCount(receipt) +
                Encoding.UTF8.GetByteCount(jsonObject) +
                sizeof(byte) + packageItemIDList.Count);
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(cubicPriceID);
        byte[] productIDArray = System.Text.Encoding.UTF8.GetBytes(productID);
        byte[] newProductIDArray = new byte[41];
        System.Buffer.BlockCopy(productIDArray, 0, newProductIDArray, 0, productIDArray.Length);
        bw.Write(newProductIDArray);
        bw.Write(addCubic);
        bw.Write(addEventCubic);
        // MRPacketUtil.StringToBinaryWriter writes price and currencyCode; BodySize sets aside 11
        // and 4 bytes for them.
        MRPacketUtil.StringToBinaryWriter(bw, price, 0, 10);
        MRPacketUtil.StringToBinaryWriter(bw, currencyCode, 0, 3);
        byte[] receiptArray = System.Text.Encoding.UTF8.GetBytes(receipt);
        byte[] jsonObjectArray = System.Text.Encoding.UTF8.GetBytes(jsonObject);
        // Both UInt16 lengths precede the count byte, and the payloads then follow in the same
        // order, receipt then jsonObject, so the lengths split them.
        bw.Write((System.UInt16)receiptArray.Length);
        bw.Write((System.UInt16)jsonObjectArray.Length);
        // packageItemCount is written as set, apart from packageItemIDList.Count; the loop below
        // writes every list entry.
        bw.Write(packageItemCount);
        bw.Write(receiptArray);
        bw.Write(jsonObjectArray);

        foreach (byte packageItemID in packageItemIDList) {
            bw.Write(packageItemID);
        }
    }
}

/// <summary>
/// Reply to the Google purchase, laid out as the iOS reply: 17 body bytes including sid.
/// </summary>
public class PKT_MR_SC_PAY_GOOGLE : MRProtocol
{
    public Int32 addCubic { get; set; }
    public Int32 totalCubic { get; set; }
    public byte vipGrade { get; set; }
    public Int32 vipPoint { get; set; }

    public PKT_MR_SC_PAY_GOOGLE() : base((ushort)MR_PROTOCOL.PAY_GOOGLE)
    {
    }

    protected override ushort BodySize {
        get {
            return sizeof(UInt32) +
                sizeof(Int32) +
                sizeof(Int32) +
                sizeof(byte) +
                sizeof(Int32);
        }
    }

    protected override void DerializeBody (System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        addCubic = br.ReadInt32();
        totalCubic = br.ReadInt32();
        vipGrade = br.ReadByte();
        vipPoint = br.ReadInt32();
    }
}

/// <summary>
/// Reports a purchase keyed by txid instead of productID; otherwise laid out as the iOS request.
/// </summary>
public class PKT_MR_CS_PAY_TSTORE : MRProtocol_CS
{
    public byte cubicPriceID { get; set; }
    public string txid { get; set; }
    public Int32 addCubic { get; set; }
    public Int32 addEventCubic { get; set; }

    public string receipt { get; set; }
    // PackageItem 인덱스 나열
    public byte packageItemIDCount { get; set; }
    public System.Collections.Generic.List<byte> packageItemIDList { get; set; }

    public PKT_MR_CS_PAY_TSTORE() : base((ushort)MR_PROTOCOL.PAY_TSTORE)
    {
        packageItemIDList = new System.Collections.Generic.List<byte>();
    }

    protected override ushort BodySize {
        get {
            // 49 fixed bytes, with a 25-byte txid block, plus the receipt bytes and one byte per
            // package id; a 100-byte receipt and 2 ids give 151.
            return (ushort)(sizeof(UInt32) +
            sizeof(long) +
            sizeof(byte) +
            20 + 5 +
            sizeof(Int32) +
            sizeof(Int32) +
            sizeof(UInt16) +
            Encoding.UTF8.GetByteCount(receipt) +
            sizeof(byte) + packageItemIDList.Count);
        }
    }

    protected override void SerializeBody (System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(cubicPriceID);
        byte[] txidArray = System.Text.Encoding.UTF8.GetBytes(txid);
        // txid goes as a 25-byte zero-padded block, matching 20 + 5 in BodySize; more than 25
        // encoded bytes make BlockCopy throw ArgumentException.
        byte[] newTxidArray = new byte[25];
        System.Buffer.BlockCopy(txidArray, 0, newTxidArray, 0, txidArray.Length);
        bw.Write(newTxidArray);
        bw.Write(addCubic);
        bw.Write(addEventCubic);
        byte[] receiptArray = System.Text.Encoding.UTF8.GetBytes(receipt);
        // Same order as the iOS request: receipt length, count byte, receipt bytes, then each
        // package id.
        bw.Write((System.UInt16)receiptArray.Length);
        bw.Write(packageItemIDCount);
        bw.Write(receiptArray);
        foreach (byte packageItemID in packageItemIDList) {
            bw.Write(packageItemID);
        }
    }
}
