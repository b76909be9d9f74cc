using System;
using System.Text;
using System.IO;
using Shared;
using Shared.UnityDebug;

/// <summary>
/// Refusal result. The nickname follows only when the result byte is 0.
/// </summary>
public class PKT_MR_SC_FRIEND_REQUEST_REFUSAL : MRProtocol
{
	public MR.FriendRequestRefusalResult result { get; set; }
	public string friendNickName { get; set; }
	
	public PKT_MR_SC_FRIEND_REQUEST_REFUSAL() : base((ushort)MR_PROTOCOL.FRIEND_REQUEST_REFUSAL) { }

	protected override ushort BodySize
	{
		get
		{
			return 24;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		result = (MR.FriendRequestRefusalResult)br.ReadByte();

		Log.Always("거절결과 : " + result);

		if ((byte)result == 0)
		{
			// The name is NUL-terminated inside 19 bytes. If no NUL is present, all 19 bytes
			// form the name.
			byte[] buffer = br.ReadBytes(19);
			friendNickName = Encoding.UTF8.GetString(buffer);
			friendNickName = friendNickName.Split('\0')[0];
		}
	}
}
