/*
 * Writes a request body made of the base sid and userKey, then four fixed-width UTF-8 string
 * fields padded with zeros. The body is therefore always 76 bytes: 12 + 5 + 5 + 3 + 51. Each
 * string field is one byte wider than the most that is copied into it, so its final byte always
 * stays zero.
 */
using System;
using System.IO;
using System.Text;
using Shared.UnityDebug;

public class PKT_MR_CS_DEVICE_CONFIRM : MRProtocol_CS
{
    public string platformID { get; set; }
    public string version { get; set; }
    public string country { get; set; }
    public string deviceID { get; set; }

    public PKT_MR_CS_DEVICE_CONFIRM() : base((ushort)MR_PROTOCOL.DEVICE_CONFIRM)
    {
    }

    protected override ushort BodySize
    {
        // 76 must equal the sum of every write in SerializeBody, so resizing any field means
        // changing this number too.
        get { return 76; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // Five-byte slot with at most four bytes copied in, so byte five stays zero. A null
        // platformID makes GetBytes throw.
        byte[] byte_platformID = new byte[5];
        byte[] byteBuffer_platformID = System.Text.Encoding.UTF8.GetBytes(platformID);
        Log.Error(
            byteBuffer_platformID.Length <= 4 && byteBuffer_platformID.Length > 0,
            $"버전 {platformID} 0~4자 여야 함");
        // The cap counts UTF-8 bytes, not characters: "ABCDEF" is stored as "ABCD" followed by a
        // zero.
        Buffer.BlockCopy(byteBuffer_platformID, 0, byte_platformID, 0, Math.Min(byteBuffer_platformID.Length, 4));
        bw.Write(byte_platformID);
        byte[] byte_version = new byte[5];
        byte[] byteBuffer_version = System.Text.Encoding.UTF8.GetBytes(version);
        Log.Error(byteBuffer_version.Length <= 4 && byteBuffer_version.Length > 0, $"버전 {version} 0~4자 여야 함");
        Buffer.BlockCopy(byteBuffer_version, 0, byte_version, 0, Math.Min(byteBuffer_version.Length, 4));
        bw.Write(byte_version);
        byte[] byte_country = new byte[3];
        byte[] byteBuffer_country = System.Text.Encoding.UTF8.GetBytes(country);
        Log.Error(byteBuffer_country.Length <= 2 && byteBuffer_country.Length > 0, $"국가코드 {country} 0~2자 여야 함");
        Buffer.BlockCopy(byteBuffer_country, 0, byte_country, 0, Math.Min(byteBuffer_country.Length, 2));
        bw.Write(byte_country);
        // Same pattern with a 51-byte slot and a 50-byte cap: a 60-byte device ID keeps only its
        // first 50 bytes.
        byte[] byte_deviceID = new byte[51];
        byte[] byteBuffer_deviceID = System.Text.Encoding.UTF8.GetBytes(deviceID);
        Log.Error(byteBuffer_deviceID.Length <= 50 && byteBuffer_deviceID.Length > 0, $"ID {deviceID} 0~50자 여야 함");
        Buffer.BlockCopy(byteBuffer_deviceID, 0, byte_deviceID, 0, Math.Min(byteBuffer_deviceID.Length, 50));
        bw.Write(byte_deviceID);
    }
}
