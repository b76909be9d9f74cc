/*
 * Chat packets built on CalsaNexProtocol: each passes its CHAT_PROTOCOL id to the base constructor
 * and overrides BodySize, SerializeBody and DerializeBody. PKT_CHAT_CS_ packets only write and
 * throw NotSupportedException when read. PKT_CHAT_SC_ packets only read; the login reply's writer
 * writes nothing, and the others throw. Strings are UTF-8: nicknames use a fixed 19-byte
 * zero-padded field, and messages are an int32 byte count followed by the bytes.
 */
using System;
using System.IO;
using System.Text;
using Network;

public class PKT_CHAT_CS_USER_LOGIN : CalsaNexProtocol
{
    public string nickName { get; set; }

    public PKT_CHAT_CS_USER_LOGIN() : base((ushort)CHAT_PROTOCOL.USER_LOGIN)
    {
       
    }

    protected override ushort BodySize 
    {
        get 
        { 
            // Matches the fixed 19-byte nickname field written below.
            return 19;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // Nicknames over 18 bytes throw, so at least one trailing zero stays in the field; "Bob"
        // gives 3 bytes and then 16 zeros. A null nickName makes GetBytes throw.
        byte[] initial = new byte[19];
        byte[] nick = Encoding.UTF8.GetBytes(nickName);

        if (nick.Length > 18) 
            throw new OverflowException();

        Buffer.BlockCopy(nick, 0, initial, 0, (nick.Length < 19) ? nick.Length : 19);

        bw.Write(initial); //nick
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new NotSupportedException();
    }
}

public class PKT_CHAT_SC_USER_LOGIN : CalsaNexProtocol
{
    public short channel;
    public short channelCount;

    public PKT_CHAT_SC_USER_LOGIN() : base((ushort)CHAT_PROTOCOL.USER_LOGIN)
    {
        
    }

    protected override ushort BodySize 
    {
        get 
        { 
            // The reader below takes 4 bytes, two int16 values.
            return 0;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        
    }

    protected override void DerializeBody(BinaryReader br)
    {
        channel = br.ReadInt16();
        channelCount = br.ReadInt16();
    }
}

public class PKT_CHAT_CS_CHAT_MSG : CalsaNexProtocol
{
    public short channel { get; set; }

    public short msgType { get; set; }

    public string msg { get; set; }

    public PKT_CHAT_CS_CHAT_MSG() : base((ushort)CHAT_PROTOCOL.CHAT_MSG)
    {
        // Defaults to MsgType.System, value 3, unless the caller sets msgType.
        msgType = (short)Chat.MsgType.System;
    }

    protected override ushort BodySize 
    { 
        get 
        {
            // 8 is 2 bytes channel, 2 bytes msgType and a 4-byte length prefix, so "hi" gives 10.
            return (ushort)(8 + Encoding.UTF8.GetByteCount(msg));
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(channel);
        bw.Write(msgType);
        byte[] initial = Encoding.UTF8.GetBytes(msg);
        // Writes an int32 count, not BinaryWriter's variable-length string prefix, so the reader
        // can call ReadInt32 for it.
        bw.Write(initial.Length);
        bw.Write(initial);
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new NotSupportedException();
    }
}

public class PKT_CHAT_SC_CHAT_MSG : CalsaNexProtocol
{
    public short channel { get; set; }

    public string nickname { get; set; }

    public short msgType { get; set; }

    public int msgLength { get; set; }

    public string msg { get; set; }

    public PKT_CHAT_SC_CHAT_MSG() : base((ushort)CHAT_PROTOCOL.CHAT_MSG)
    {
        
    }

    protected override ushort BodySize 
    {
        get 
        { 
            return 0;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new NotSupportedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        channel = br.ReadInt16();
        // Fixed 19-byte field; the text is cut at the first NUL to drop the sender's zero padding.
        byte[] a = br.ReadBytes(19);
        nickname = Encoding.UTF8.GetString(a);
        int terminator = nickname.IndexOf('\0');
        if (terminator >= 0)
            nickname = nickname.Substring(0, terminator);
        msgType = br.ReadInt16();
        msgLength = br.ReadInt32();
        // Rejects negative or oversized counts before ReadBytes allocates a buffer.
        if (msgLength < 0 || msgLength > ushort.MaxValue)
            throw new InvalidDataException();
        byte[] b = br.ReadBytes(msgLength);
        msg = Encoding.UTF8.GetString(b);
    }
}

public class PKT_CHAT_SC_DISCONNECT : CalsaNexProtocol
{
    public ushort protocol { get; set; }

    public ushort note { get; set; }

    public PKT_CHAT_SC_DISCONNECT() : base((ushort)CHAT_PROTOCOL.DISCONNECT)
    {
        
    }

    protected override ushort BodySize 
    { 
        get 
        {
            return 4;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new NotSupportedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        // Two uint16 values, matching the BodySize of 4.
        protocol = br.ReadUInt16();
        note = br.ReadUInt16();
    }
}

namespace Chat
{
    public class Variable
    {
        public const int MD5_BINARY_LENGTH = 20;
        public const int MAC_BINARY_LENGTH = 20;
        public const int IP_LENGTH = 20;
        public const int ADMINTOOL_ID_LENGTH = 20;
        /// <summary>
        /// Equals the 18-byte nickname cap enforced in the login serializer.
        /// </summary>
        public const int NICKNAME_LENGTH = 18;
        public const int CHAT_MAX_BYTE_LENGTH = 256;
    }

    /// <summary>
    /// Values 0 to 3, sent on the wire as a short.
    /// </summary>
    enum MsgType
    {
        Invalid,
        User,
        Admin,
        System
    }
}
