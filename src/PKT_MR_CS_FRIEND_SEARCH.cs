/*
 * Searches for a user by nickname, with a 31-byte body of sid, userKey and a zero-padded 19-byte
 * name field.
 */
using System;
using System.IO;
using System.Text;

public class PKT_MR_CS_FRIEND_SEARCH : MRProtocol_CS
{
    public string nickName { get; set; }
    public PKT_MR_CS_FRIEND_SEARCH() : base(25)
    {
    }
    protected override ushort BodySize
    {
        get { return 31; }
    }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        byte[] nick = new byte[19];
        byte[] temp = Encoding.UTF8.GetBytes(nickName);
        // A name over 18 UTF-8 bytes throws OverflowException, so the copy below moves at most 18
        // bytes and the last byte stays zero; an empty name sends 19 zero bytes.
        if (temp.Length > 18)
            throw new System.OverflowException();

        Buffer.BlockCopy(temp, 0, nick, 0, temp.Length < 19 ? temp.Length : 19);
        bw.Write(nick);
    }
}
