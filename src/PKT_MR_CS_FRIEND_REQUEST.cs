/*
 * Sends a friend request by nickname under number 27, using the card-info layout: 12 bytes of sid
 * and userKey, then a 19-byte name field.
 */
using System;
using System.IO;
using System.Text;

public class PKT_MR_CS_FRIEND_REQUEST : MRProtocol_CS
{
    public string friendNickName { get; set; }
    public PKT_MR_CS_FRIEND_REQUEST() : base(27)
    {
    }
    protected override ushort BodySize
    {
        get { return (31); }
    }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        // The copy is capped at 18 bytes, so the final byte stays zero even when the length check
        // above fails.
        byte[] nick = new byte[19];
        byte[] temp = Encoding.UTF8.GetBytes(friendNickName);
        Shared.UnityDebug.Log.Error(temp.Length <= 18 && temp.Length > 0, $"{friendNickName}는 4~12자 사이여야합니다");

        Buffer.BlockCopy(temp, 0, nick, 0, Math.Min(temp.Length, 18));
        bw.Write(nick);
    }
}
