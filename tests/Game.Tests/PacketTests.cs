/*
 * Checks the network packets byte for byte. Client requests are serialized and compared with
 * frames written by hand through BinaryWriter. Server replies are built by hand and fed to
 * Derialize. The encrypted tests use one key and IV across SerializeCrypto, CryptoStreamCreator
 * and CreateCryptoBinaryReader, so each side can read what the other wrote. The last test runs
 * TcpSocket against a loopback listener.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Network;
using Xunit;

public class PacketTests
{
    /// <summary>
    /// Builds a zero-padded fixed-width text field: "hero" at width 19 gives its 4 UTF-8 bytes
    /// followed by 15 zeros. Text longer than the width makes BlockCopy throw.
    /// </summary>
    static byte[] Fixed(string text, int width)
    {
        byte[] field = new byte[width];
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        Buffer.BlockCopy(bytes, 0, field, 0, bytes.Length);
        return field;
    }

    [Fact]
    public void RequestSerializesToItsLayout()
    {
        var packet = new PKT_MR_CS_FRIEND_REQUEST_CANCEL { friendNickName = "hero" };
        packet.sid = 0x01020304;
        // UserKey is static and appears in the serialized frame, so it is set before Serialize and
        // reset at the end for the tests that follow.
        MRProtocol_CS.UserKey = 0x1122334455667788;

        byte[] stream;
        packet.Serialize(out stream);

        var expected = new MemoryStream();
        var bw = new BinaryWriter(expected);
        // The length counts the whole frame, header included: 4 for length and id, 4 for sid, 8
        // for the key and 19 for the name make 35.
        bw.Write((ushort)(4 + 4 + 8 + 19));
        bw.Write((ushort)MR_PROTOCOL.FRIEND_REQUEST_CANCEL);
        bw.Write(0x01020304u);
        bw.Write(0x1122334455667788L);
        bw.Write(Fixed("hero", 19));
        Assert.Equal(expected.ToArray(), stream);
        MRProtocol_CS.ResetUserKey();
    }

    [Fact]
    public void AJaguarLoginFrameHoldsItsWholeBody()
    {
        var packet = new PKT_MR_CS_LOGIN_JAGUAR { jaguarSID = "sid" };
        byte[] stream;
        packet.Serialize(out stream);

        // sid and key 12, the device, SID and DLL fields 17 + 21 + 17, OS and market 2, platform,
        // country and device info 5 + 3 + 21, then the 2-byte end mark.
        Assert.Equal(4 + 100, BitConverter.ToUInt16(stream, 0));
        Assert.Equal(208, BitConverter.ToInt16(stream, stream.Length - 2));
    }

    [Fact]
    public void ReplyDecodesListAndFixedWidthNames()
    {
        var body = new MemoryStream();
        var bw = new BinaryWriter(body);
        bw.Write((ushort)0);
        bw.Write((ushort)MR_PROTOCOL.GUILD_SEARCH_LIST);
        bw.Write(77u);
        // A count byte comes first, then each guild has a 49-byte name and three bytes; the middle
        // byte (12) is what memberCount must read.
        bw.Write((byte)2);
        foreach (var name in new[] { "Wolves", "Owls" })
        {
            bw.Write(Fixed(name, 49));
            bw.Write((byte)5);
            bw.Write((byte)12);
            bw.Write((byte)3);
        }
        byte[] stream = body.ToArray();

        var packet = new PKT_MR_SC_GUILD_SEARCH_LIST();
        packet.Derialize(stream, stream.Length);

        // Derialize puts the session id in the static MRProtocol.SID, not on the packet, and
        // returns names without their padding zeros.
        Assert.Equal(77u, MRProtocol.SID);
        Assert.Equal(new[] { "Wolves", "Owls" }, packet.searchedGuilds.Select(g => g.name));
        Assert.Equal(12, packet.searchedGuilds[1].memberCount);
    }

    [Fact]
    public void EncryptedFramingRoundTrips()
    {
        byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
        byte[] iv = Enumerable.Range(100, 16).Select(i => (byte)i).ToArray();
        var request = new PKT_CHAT_CS_USER_LOGIN { nickName = "hero" };

        byte[] stream;
        request.SerializeCrypto(out stream, key, iv);

        Assert.Equal(stream.Length, BitConverter.ToUInt16(stream, 0));
        // The bytes after the length prefix must not hold the plain nickname, because only the
        // length stays in the clear; the protocol id is read back as the first decrypted value.
        Assert.NotEqual(Fixed("hero", 19), stream.Skip(4).Take(19).ToArray());
        BinaryReader br = CalsaNexProtocol.CreateCryptoBinaryReader(stream, key, iv);
        Assert.Equal((ushort)CHAT_PROTOCOL.USER_LOGIN, br.ReadUInt16());
        Assert.Equal(Fixed("hero", 19), br.ReadBytes(19));
    }

    [Fact]
    public void EncryptedReplyDecodesThroughDerializeCrypto()
    {
        byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
        byte[] iv = Enumerable.Range(100, 16).Select(i => (byte)i).ToArray();
        var plain = new MemoryStream();
        var bw = new BinaryWriter(plain);
        bw.Write((ushort)CHAT_PROTOCOL.USER_LOGIN);
        bw.Write((short)3);
        bw.Write((short)9);
        var cipher = new MemoryStream();
        var cs = Shared.Security.CryptoStreamCreator.CreateCryptoStream(cipher, System.Security.Cryptography.CryptoStreamMode.Write, key, iv);
        cs.Write(plain.ToArray(), 0, (int)plain.Length);
        cs.FlushFinalBlock();
        byte[] body = cipher.ToArray();
        // The cipher text sits behind a ushort of its length plus 2, the whole frame size, as
        // SerializeCrypto writes it.
        byte[] stream = BitConverter.GetBytes((ushort)(body.Length + 2)).Concat(body).ToArray();

        BinaryReader br = CalsaNexProtocol.CreateCryptoBinaryReader(stream, key, iv);
        ushort id = br.ReadUInt16();
        var reply = new PKT_CHAT_SC_USER_LOGIN();
        reply.DerializeCrypto(id, br);

        Assert.Equal((ushort)CHAT_PROTOCOL.USER_LOGIN, reply.packetID);
        Assert.Equal(3, reply.channel);
        Assert.Equal(9, reply.channelCount);
    }

    [Fact]
    public void ChatLoginAndMessagePackets()
    {
        byte[] login;
        new PKT_CHAT_CS_USER_LOGIN { nickName = "hero" }.Serialize(out login);
        Assert.Equal(new byte[] { 23, 0, 0x42, 0x9C }.Concat(Fixed("hero", 19)), login);

        byte[] say;
        new PKT_CHAT_CS_CHAT_MSG { channel = 2, msg = "hi" }.Serialize(out say);
        // After length and id come channel 2 as a short, the message type over two bytes with
        // System in the low one, the text's byte count as an int, then its UTF-8 bytes with no
        // padding.
        Assert.Equal(new byte[] { 14, 0, 0x46, 0x9C, 2, 0, (byte)Chat.MsgType.System, 0, 2, 0, 0, 0, (byte)'h', (byte)'i' }, say);

        var body = new MemoryStream();
        var bw = new BinaryWriter(body);
        bw.Write((ushort)0);
        bw.Write((ushort)CHAT_PROTOCOL.CHAT_MSG);
        bw.Write((short)2);
        bw.Write(Fixed("hero", 19));
        bw.Write((short)1);
        bw.Write(5);
        bw.Write(Encoding.UTF8.GetBytes("hello"));
        byte[] stream = body.ToArray();
        var heard = new PKT_CHAT_SC_CHAT_MSG();
        heard.Derialize(stream, stream.Length);
        Assert.Equal("hero", heard.nickname);
        Assert.Equal("hello", heard.msg);
        Assert.Equal(1, heard.msgType);
    }

    [Fact]
    public void ChatNicknameOverEighteenBytesIsNotWritten()
    {
        byte[] login;
        new PKT_CHAT_CS_USER_LOGIN { nickName = new string('x', 19) }.Serialize(out login);
        // A 19-byte nickname leaves the whole field zero rather than truncated, so at most 18
        // bytes of text fit, and the frame keeps its 23-byte size.
        Assert.Equal(new byte[19], login.Skip(4).ToArray());
    }

    [Fact]
    public void APeerThatClosesAfterAFrameIsReportedAsADisconnect()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        var closed = new System.Threading.ManualResetEventSlim();
        var socket = new TcpSocket();
        // Port 0 lets the system choose a free port. Only the second callback is observed, and it
        // must fire after the peer below sends a 6-byte frame and closes on leaving the using
        // block.
        socket.AsyncConnect("127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port, () => { }, (from, e) => closed.Set(), to => { });
        using (var peer = listener.AcceptTcpClient())
            peer.GetStream().Write(new byte[] { 6, 0, 1, 0, 0, 0 }, 0, 6);

        Assert.True(closed.Wait(2000));
        listener.Stop();
    }
}
