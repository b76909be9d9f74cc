/*
 * Packs login data into a fixed 100-byte layout: two hex strings decoded into 17-byte blocks,
 * UTF-8 strings copied into zero-padded fixed-width blocks, two enum bytes, and the constant 208
 * as the closing short. Each block is one byte longer than the content it takes, so its last byte
 * always stays zero. A null platformID, countryCode or deviceInfo leaves its block all zeros, but
 * jaguarSID must be non-null, because Encoding.GetBytes throws on null.
 */
using System;
using System.IO;
using Shared;
using Shared.UnityDebug;

public class PKT_MR_CS_LOGIN_JAGUAR : MRProtocol_CS
{
    public string deviceMD5 { set; get; }   // 디바이스MD5(16)
    public string jaguarSID { set; get; }   // 재규어SID(20)
    public string dllMD5 { set; get; }   // DLLMD5(16)
    public OSType osType { set; get; }   // OS종류(1)
    public MarketType marketType { set; get; }   // 마켓종류(1)
    public string platformID { set; get; }   // 플랫폼ID(4)
    public string countryCode { set; get; }   // 국가코드(2)
    public string deviceInfo { set; get; }   // 디바이스정보(20)
    public Int16 endProtocol { set; get; }   // 프로토콜종료(2)

    public PKT_MR_CS_LOGIN_JAGUAR() : base((ushort)MR_PROTOCOL.LOGIN_JAGUAR)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            // 12 header + 17 + 21 + 17 + 1 + 1 + 5 + 3 + 21 + 2 = 100, the sum of every write in
            // SerializeBody.
            return 100;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);

        // body
        // 디바이스MD5(16)
        byte[] deviceMD5Bin = new byte[17];
        int deviceMD5Idx;
        // Takes two hex digits per byte and stops at the first incomplete pair or a null string.
        // For example, "a1b2" fills 0xA1 and 0xB2 and leaves bytes 2–16 zero. Non-hex characters
        // make Convert.ToByte throw FormatException.
        for (deviceMD5Idx = 0; deviceMD5Idx < 16; ++deviceMD5Idx)
        {
            if (deviceMD5 == null || deviceMD5.Length < deviceMD5Idx * 2 + 2)
                break;

            string oneByte = deviceMD5.Substring(deviceMD5Idx * 2, 2);
            deviceMD5Bin[deviceMD5Idx] = Convert.ToByte(oneByte, 16);
        }
        bw.Write(deviceMD5Bin);

        // 재규어SID(20)
        byte[] jaguarSIDBin = new byte[21];
        byte[] jaguarSIDStr = System.Text.Encoding.UTF8.GetBytes(jaguarSID);
        Log.Error(jaguarSIDStr.Length <= 20 && jaguarSIDStr.Length > 0, string.Format("ID {0} 30자 이내여야 함", jaguarSID));
        // Copies at most 20 bytes, so a longer ID is cut off and byte 20 stays zero whatever the
        // input.
        System.Buffer.BlockCopy(jaguarSIDStr, 0, jaguarSIDBin, 0, Math.Min(jaguarSIDStr.Length, 20));
        bw.Write(jaguarSIDBin);

        // DLLMD5(16)
        byte[] dllMD5Bin = new byte[17];
        int dllMD5Idx;
        // Same decoding as deviceMD5: at most 16 bytes, with the 17th left zero.
        for (dllMD5Idx = 0; dllMD5Idx < 16; ++dllMD5Idx)
        {
            if (dllMD5 == null || dllMD5.Length < dllMD5Idx * 2 + 2)
                break;

            string oneByte = dllMD5.Substring(dllMD5Idx * 2, 2);
            dllMD5Bin[dllMD5Idx] = Convert.ToByte(oneByte, 16);
        }
        bw.Write(dllMD5Bin);

        // OS종류(1)
        bw.Write((byte)osType);

        // 마켓종류(1)
        bw.Write((byte)marketType);

        // 플랫폼ID(4)
        byte[] platformIDBin = new byte[5];
        // Copies at most four UTF-8 bytes into the five-byte block.
        if(platformID != null)
        {
            byte[] platformIDStr = System.Text.Encoding.UTF8.GetBytes(platformID);
            Log.Error(platformIDStr.Length <= 4 && platformIDStr.Length >= 0, string.Format("플랫폼ID {0} 0~4자여야 함", platformID));
            System.Buffer.BlockCopy(platformIDStr, 0, platformIDBin, 0, Math.Min(platformIDStr.Length, 4));
        }
        bw.Write(platformIDBin);

        // 국가코드(2)
        byte[] countryCodeBin = new byte[3];
        // Same rule as platformID, with a two-byte limit inside a three-byte block.
        if (countryCode != null)
        {
            byte[] countryCodeStr = System.Text.Encoding.UTF8.GetBytes(countryCode);
            Log.Error(countryCodeStr.Length <= 2 && countryCodeStr.Length >= 0, string.Format("국가코드 {0} 0~2자여야 함", countryCode));
            System.Buffer.BlockCopy(countryCodeStr, 0, countryCodeBin, 0, Math.Min(countryCodeStr.Length, 2));
        }
        bw.Write(countryCodeBin);

        // 디바이스정보(20)
        byte[] deviceInfoBin = new byte[21];
        if (deviceInfo != null)
        {
            byte[] deviceInfoStr = System.Text.Encoding.UTF8.GetBytes(deviceInfo);
            // Longer values are cut to 20 bytes; unlike the other strings, there is no Log.Error
            // check here.
            System.Buffer.BlockCopy(deviceInfoStr, 0, deviceInfoBin, 0, Math.Min(deviceInfoStr.Length, 20));
        }
        bw.Write(deviceInfoBin);

        // 프로토콜종료(2)
        bw.Write((short)208);
    }
}
