/*
 * Writes a request carrying one email address after the base sid and userKey. The address goes in
 * a 51-byte UTF-8 field padded with zeros, giving a 63-byte body.
 */
using System;
using System.IO;
using System.Text;
using Shared.UnityDebug;

public class PKT_MR_CS_FIND_PASS : MRProtocol_CS
{
    public string email { get; set; }

    public PKT_MR_CS_FIND_PASS() : base((ushort)MR_PROTOCOL.FIND_PASS)
    {
    }

    protected override ushort BodySize
    {
        get { return 63; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // At most 50 encoded bytes are copied, so the last byte is always zero and a longer
        // address keeps only its first 50 bytes.
        byte[] byte_email = new byte[51];
        byte[] byteBuffer_email = System.Text.Encoding.UTF8.GetBytes(email);
        Log.Error(byteBuffer_email.Length <= 50 && byteBuffer_email.Length > 0, $"ID {email} 100자 이내여야 함");
        Buffer.BlockCopy(byteBuffer_email, 0, byte_email, 0, Math.Min(byteBuffer_email.Length, 50));
        bw.Write(byte_email);
    }
}
