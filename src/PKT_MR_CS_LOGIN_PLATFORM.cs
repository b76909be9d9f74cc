/*
 * Builds the binary login request sent to the server for an external platform account. BodySize
 * adds the credential block chosen by loginType to a fixed 78 bytes, and SerializeBody writes the
 * shared fields and then the credentials for the same loginType. The two must see the same
 * loginType, or the declared length will not match the bytes written. Fixed-width fields are
 * zero-filled buffers one byte longer than their payload, so the last byte is always zero.
 */
using System;
using System.IO;
using Shared;
using Shared.UnityDebug;

/// <summary>
/// Login request through an external platform; the trailing credentials depend on loginType.
/// </summary>
public class PKT_MR_CS_LOGIN_PLATFORM : MRProtocol_CS
{
    public string deviceMD5 { set; get; }   // 디바이스MD5(16)
    public string dllMD5 { set; get; }   // DLLMD5(16)
    public OSType osType { set; get; }   // OS종류(1)
    public PlatformType loginType { set; get; }   // 로그인Type(1)
    public PlatformType inAppType { set; get; }   // 인앱Type(1)
    public string platformID { set; get; }   // 플랫폼ID(4)
    public string countryCode { set; get; }   // 국가코드(2)
    public string deviceInfo { set; get; }   // 디바이스정보(20)
    public string jaguar_sid { set; get; }   // JAGUAR_SID(20)
    public string qihoo_authCode { set; get; }   // 360_AuthorizationCode(120)
    public string google_email { set; get; }   // GOOGLE_Email(50)
    public string google_userID { set; get; }   // GOOGLE_UserID(30)
    public string facebook_id { set; get; }   // FACEBOOK_ID(30)
    public string facebook_token { set; get; }   // FACEBOOK_Token(512)

    public PKT_MR_CS_LOGIN_PLATFORM() : base((ushort)MR_PROTOCOL.LOGIN_PLATFORM)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            // 78 is the fixed part: 12-byte header + 17 + 17 MD5 + 3 type bytes + 5 platform ID +
            // 3 country + 21 device info.
            UInt16 size = 78;
            // Worked sizes: GOOGLE gives 78 + 51 + 31 = 160 and FACEBOOK gives 78 + 31 + 513 =
            // 622. Each credential is counted as its maximum length plus one, so the writes below
            // must produce exactly that many bytes.
            switch (loginType)
            {
                // Other login types send no credentials, so the size stays at 78.
                case PlatformType.JAGUAR:
                    size += (UInt16)(20 + 1);
                    break;
                case PlatformType.QIHOO:
                    size += (UInt16)(120 + 1);
                    break;
                case PlatformType.GOOGLE:
                    size += (UInt16)(50 + 1 + 30 + 1);
                    break;
                case PlatformType.FACEBOOK:
                    size += (UInt16)(30 + 1 + 512 + 1);
                    break;
            }

            return size;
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
        // Decodes up to 32 hex characters into 16 bytes, two characters per byte. With a null
        // string every byte stays zero. A 5-character string stops at index 2, because 6
        // characters would be needed, so only 2 bytes are set and the odd last character is
        // ignored.
        for (deviceMD5Idx = 0; deviceMD5Idx < 16; ++deviceMD5Idx)
        {
            if (deviceMD5 == null || deviceMD5.Length < deviceMD5Idx * 2 + 2)
                break;

            // Convert.ToByte with base 16 throws FormatException on a non-hex pair, which aborts
            // the whole serialization.
            string oneByte = deviceMD5.Substring(deviceMD5Idx * 2, 2);
            deviceMD5Bin[deviceMD5Idx] = Convert.ToByte(oneByte, 16);
        }
        bw.Write(deviceMD5Bin);

        // DLLMD5(16)
        byte[] dllMD5Bin = new byte[17];
        int dllMD5Idx;
        // Uses the same decoding as the device MD5, with the same handling of short, odd-length
        // and null input.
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

        // 로그인Type(1)
        bw.Write((byte)loginType);

        // 인앱Type(1)
        bw.Write((byte)inAppType);

        // 플랫폼ID(4)
        byte[] platformIDBin = new byte[5];
        // A null platform ID leaves all five bytes zero. Only the first 4 UTF-8 bytes are copied,
        // so a multibyte character can be cut partway.
        if (platformID != null)
        {
            byte[] platformIDStr = System.Text.Encoding.UTF8.GetBytes(platformID);
            Log.Error(platformIDStr.Length <= 4 && platformIDStr.Length >= 0, string.Format("플랫폼ID {0} 0~4자여야 함", platformID));
            System.Buffer.BlockCopy(platformIDStr, 0, platformIDBin, 0, Math.Min(platformIDStr.Length, 4));
        }
        bw.Write(platformIDBin);

        // 국가코드(2)
        byte[] countryCodeBin = new byte[3];
        // A null country code sends three zero bytes, and only the first 2 UTF-8 bytes are ever
        // copied.
        if (countryCode != null)
        {
            byte[] countryCodeStr = System.Text.Encoding.UTF8.GetBytes(countryCode);
            Log.Error(countryCodeStr.Length <= 2 && countryCodeStr.Length >= 0, string.Format("국가코드 {0} 0~2자여야 함", countryCode));
            System.Buffer.BlockCopy(countryCodeStr, 0, countryCodeBin, 0, Math.Min(countryCodeStr.Length, 2));
        }
        bw.Write(countryCodeBin);

        // 디바이스정보(20)
        byte[] deviceInfoBin = new byte[21];
        // Longer device info is cut to its first 20 UTF-8 bytes with no log check.
        if (deviceInfo != null)
        {
            byte[] deviceInfoStr = System.Text.Encoding.UTF8.GetBytes(deviceInfo);
            System.Buffer.BlockCopy(deviceInfoStr, 0, deviceInfoBin, 0, Math.Min(deviceInfoStr.Length, 20));
        }
        bw.Write(deviceInfoBin);

        // 플랫폼별 로그인 정보
        switch (loginType)
        {
            // These cases and lengths must stay in step with the switch in BodySize. A login type
            // listed in neither switch sends no credentials.
            case PlatformType.JAGUAR:
                MRPacketUtil.StringToBinaryWriter(bw, jaguar_sid, 1, 20);
                break;
            case PlatformType.QIHOO:
                MRPacketUtil.StringToBinaryWriter(bw, qihoo_authCode, 1, 120);
                break;
            case PlatformType.GOOGLE:
                MRPacketUtil.StringToBinaryWriter(bw, google_email, 1, 50);
                MRPacketUtil.StringToBinaryWriter(bw, google_userID, 1, 30);
                break;
            case PlatformType.FACEBOOK:
                MRPacketUtil.StringToBinaryWriter(bw, facebook_id, 1, 30);
                MRPacketUtil.StringToBinaryWriter(bw, facebook_token, 1, 512);
                break;
        }
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
