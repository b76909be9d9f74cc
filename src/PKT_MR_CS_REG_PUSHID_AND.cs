/*
 * Writes a push ID registration: the base sid and userKey, the push ID in a 257-byte UTF-8 field
 * padded with zeros, and the raid byte. That gives 12 + 257 + 1 = 270 bytes.
 */
using System;
using System.IO;
using System.Text;
using Shared.UnityDebug;

public class PKT_MR_CS_REG_PUSHID_AND : MRProtocol_CS
{

    public string pushID { get; set; }
    public byte raid { get; set; }

    public PKT_MR_CS_REG_PUSHID_AND() : base((ushort)MR_PROTOCOL.REG_PUSHID_AND)
    {
    }

    protected override ushort BodySize
    {
        get { return 270; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // The copy stops at 256 bytes, so the 257th byte stays zero and a longer ID is cut short.
        byte[] byte_pushID = new byte[257];
        byte[] byteBuffer_pushID = System.Text.Encoding.UTF8.GetBytes(pushID);
        Log.Error(byteBuffer_pushID.Length <= 256 && byteBuffer_pushID.Length > 0, $"푸시아이디 {pushID} 1~256자 여야 함");
        Buffer.BlockCopy(byteBuffer_pushID, 0, byte_pushID, 0, Math.Min(byteBuffer_pushID.Length, 256));
        bw.Write(byte_pushID);
        bw.Write(raid);
    }
}
