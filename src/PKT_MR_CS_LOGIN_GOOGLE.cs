/*
 * Builds the Google login request with the same fixed-layout prefix as the Facebook login, except
 * for a 50-byte email field. It ends with googleID and googleToken as two variable-length strings.
 * Both lengths are written first and both byte arrays after them. BodySize has to keep pace with
 * every field width SerializeBody writes.
 */
using System;
using System.IO;

public class PKT_MR_CS_LOGIN_GOOGLE : MRProtocol_CS
{
    public string deviceMD5 { get; set; }
    public string email { get; set; }
    public string dllMD5 { get; set; }
    public OSType osType { get; set; }
    public MarketType marketType { get; set; }
    public string platformID { get; set; }
    public string countryCode { get; set; }
    public string deviceInfo { get; set; }
    public Int16 endProtocol { get; set; }
    public string googleID { get; set; }
    public string googleToken { get; set; }

    public PKT_MR_CS_LOGIN_GOOGLE()
        : base((ushort)MR_PROTOCOL.LOGIN_GOOGLE)
    {
    }

    protected override ushort BodySize
    {
        // 12+17+51+17+1+1+5+3+21+2+4 gives 134 fixed bytes, with the 4 covering both length
        // prefixes; a 21-byte id and a 200-byte token make 355.
        get { return (ushort)(12 + 17 + 51 + 17 + 1 + 1 + 5 + 3 +
            21 + 2 + 4 + System.Text.Encoding.UTF8.GetByteCount(googleID) + System.Text.Encoding.UTF8.GetByteCount(googleToken)); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
		bw.Write(this.userKey);
		// Thirty-two hex characters fill the first 16 bytes and the 17th stays zero; a null or
		// short string leaves the remaining bytes zero.
		byte[] deviceMD5Buffer = new byte[17];
		for(int i = 0;i < 16;++i)
		{
			if(null == this.deviceMD5 || this.deviceMD5.Length < (i*2)+2)
				break;
			
			string hex = this.deviceMD5.Substring((i*2),2);
			deviceMD5Buffer[i] = System.Convert.ToByte(hex,16);
		}
        bw.Write(deviceMD5Buffer);
		
		// The 51-byte buffer holds up to 50 email bytes plus a trailing zero; a null email makes
		// GetBytes throw.
		byte[] emailBuffer = new byte[51];
		byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(email);
        Shared.UnityDebug.Log.Error(emailBytes.Length <= 50 && emailBytes.Length > 0, string.Format("ID {0} 50자 이내여야 함", email));
		System.Buffer.BlockCopy(emailBytes,0,emailBuffer,0,System.Math.Min(emailBytes.Length,50));
        bw.Write(emailBuffer);
		
		// This is the same hex decoding as the device hash, so the library hash also needs 32 hex
		// characters to fill 16 bytes.
		byte[] dllMD5Buffer = new byte[17];
		for(int i = 0;i < 16;++i)
		{
			if(null == this.dllMD5 || this.dllMD5.Length < (i*2)+2)
				break;
			
			string hex = this.dllMD5.Substring((i*2),2);
			dllMD5Buffer[i] = System.Convert.ToByte(hex,16);
		}
        bw.Write(dllMD5Buffer);
		
		bw.Write((byte)this.osType);
		bw.Write((byte)this.marketType);
		
		byte[] pms = new byte[5];
		if(null != this.platformID)
		{
			byte[]	platformIDBytes	= System.Text.Encoding.UTF8.GetBytes(platformID);
			Shared.UnityDebug.Log.Error(platformIDBytes.Length <= 4 && !(platformIDBytes.Length < 0),string.Format("플랫폼ID {0} 0~4자여야 함",platformID));
			System.Buffer.BlockCopy(platformIDBytes,0,pms,0,System.Math.Min(platformIDBytes.Length,4));
		}
        bw.Write(pms);

		byte[] cc = new byte[3];
		if(null != this.countryCode)
		{
			byte[]	countryCodeBytes	= System.Text.Encoding.UTF8.GetBytes(countryCode);
			Shared.UnityDebug.Log.Error(countryCodeBytes.Length <= 2 && !(countryCodeBytes.Length < 0),string.Format("국가코드 {0} 0~2자여야 함",countryCode));
			System.Buffer.BlockCopy(countryCodeBytes,0,cc,0,System.Math.Min(countryCodeBytes.Length,2));
		}
		bw.Write(cc);
		
		// A deviceInfo longer than 20 bytes is cut without any length check.
		byte[] dInfo = new byte[21];
		if(null != this.deviceInfo)
		{
			byte[] deviceInfoBytes = System.Text.Encoding.UTF8.GetBytes(deviceInfo);
			System.Buffer.BlockCopy(deviceInfoBytes,0,dInfo,0,System.Math.Min(deviceInfoBytes.Length,20));
		}
        bw.Write(dInfo);
		
		// A fixed two-byte value, counted as the 2 in BodySize.
		bw.Write((short)208);
        
        byte[] googleIDByte = System.Text.Encoding.UTF8.GetBytes(googleID);
        byte[] googleTokenByte = System.Text.Encoding.UTF8.GetBytes(googleToken);
        // This is only reported through the logger; ids outside 1–30 bytes and tokens outside
        // 1–300 bytes still go out unchanged.
        Shared.UnityDebug.Log.Error(googleIDByte.Length <= 30 && googleIDByte.Length > 0 && googleTokenByte.Length <= 300 && googleTokenByte.Length > 0, "google id, google token 길이 에러");

        // Both prefixes come before both payloads: id length, token length, id bytes, token bytes.
        bw.Write((short)googleIDByte.Length);
        bw.Write((short)googleTokenByte.Length);
        bw.Write(googleIDByte);
        bw.Write(googleTokenByte);
    }

	protected override void DerializeBody(BinaryReader br)
	{
		throw new System.NotImplementedException();
	}
}
