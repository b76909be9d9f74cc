/*
 * Builds the Facebook login request as one long fixed-layout record followed by a length-prefixed
 * token. SerializeBody writes in a strict order: session fields, device hash, account id, library
 * hash, the OS and market bytes, the platform, country and device strings, a constant, then the
 * token. BodySize must add up the same widths. Hex hash strings become raw bytes, and text fields
 * are UTF-8 encoded into zero-padded buffers and cut to fit.
 */
using System;
using System.IO;

public class PKT_MR_CS_LOGIN_FACEBOOK : MRProtocol_CS
{
    public string deviceMD5 { get; set; }
    public string facebookID { get; set; }
    public string dllMD5 { get; set; }
    public OSType osType { get; set; }
    public MarketType marketType { get; set; }
    public string platformID { get; set; }
    public string countryCode { get; set; }
    public string deviceInfo { get; set; }
    public Int16 endProtocol { get; set; }
    public string facebookToken { get; set; }

    public PKT_MR_CS_LOGIN_FACEBOOK()
        : base((ushort)MR_PROTOCOL.LOGIN_FACEBOOK)
    {
    }

    protected override ushort BodySize
    {
        // 12+17+31+17+1+1+5+3+21+2+2 gives 112 fixed bytes, and the token's UTF-8 length is added
        // to that; a 200-byte token makes 312.
        get { return (ushort)(12 + 17 + 31 + 17 + 1 + 1 + 5 + 3 + 21 + 2 + 2 + System.Text.Encoding.UTF8.GetByteCount(facebookToken)); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
		bw.Write(this.userKey);
		// Thirty-two hex characters fill the first 16 bytes and the 17th stays zero. A null or
		// shorter string stops the loop early and leaves the rest zero, while a non-hex pair makes
		// Convert.ToByte throw FormatException.
		byte[] deviceMD5Buffer = new byte[17];
		for(int i = 0;i < 16;++i)
		{
			if(null == this.deviceMD5 || this.deviceMD5.Length < (i*2)+2)
				break;
			
			string hex = this.deviceMD5.Substring((i*2),2);
			deviceMD5Buffer[i] = System.Convert.ToByte(hex,16);
		}
        bw.Write(deviceMD5Buffer);
		
		byte[] emailBuffer = new byte[31];
		// GetBytes throws on a null facebookID, so it must be set before serializing.
		byte[] emailBytes = System.Text.Encoding.UTF8.GetBytes(facebookID);
        // The length condition and message are only handed to the logger; the copy below still
        // truncates to 30 bytes whatever the check says.
        Shared.UnityDebug.Log.Error(emailBytes.Length <= 30 && emailBytes.Length > 0, string.Format("ID {0} 30자 이내여야 함", facebookID));
		System.Buffer.BlockCopy(emailBytes,0,emailBuffer,0,System.Math.Min(emailBytes.Length,30));
        bw.Write(emailBuffer);
		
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
		
		// The five-byte field takes up to four bytes of platformID; a null platformID leaves it
		// all zero.
		byte[] pms = new byte[5];
		if(null != this.platformID)
		{
			byte[]	platformIDBytes	= System.Text.Encoding.UTF8.GetBytes(platformID);
			Shared.UnityDebug.Log.Error(platformIDBytes.Length <= 4 && !(platformIDBytes.Length < 0),string.Format("플랫폼ID {0} 0~4자여야 함",platformID));
			System.Buffer.BlockCopy(platformIDBytes,0,pms,0,System.Math.Min(platformIDBytes.Length,4));
		}
        bw.Write(pms);

		// The three-byte field takes up to two bytes of countryCode; a null countryCode leaves it
		// all zero.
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
		
		// A fixed two-byte value, counted as one of the 2s in BodySize.
		bw.Write((short)208);
        
        byte[] facebookTokenByte = System.Text.Encoding.UTF8.GetBytes(facebookToken);

        // The Int16 length comes before the token bytes, because the token has no fixed width and
        // the receiver needs the length to read it.
        bw.Write((short)facebookTokenByte.Length);
        bw.Write(facebookTokenByte);
    }

	protected override void DerializeBody(BinaryReader br)
	{
		throw new System.NotImplementedException();
	}
}
