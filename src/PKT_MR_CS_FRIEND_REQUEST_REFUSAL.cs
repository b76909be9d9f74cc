/*
 * Builds the client request that refuses a friend request, sending the friend's nickname as a
 * fixed 19-byte, zero-padded UTF-8 field after sid and userKey.
 */
using System;
using System.Text;
using System.IO;
using Shared.UnityDebug;

public class PKT_MR_CS_FRIEND_REQUEST_REFUSAL : MRProtocol_CS
{
	public string friendNickName { get; set; }
	
	public PKT_MR_CS_FRIEND_REQUEST_REFUSAL() : base((ushort)MR_PROTOCOL.FRIEND_REQUEST_REFUSAL) { }

	protected override ushort BodySize
	{
		get
		{
			return 31;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);

		// Only 18 bytes are ever copied into this 19-byte field, so at least the last byte stays
		// zero and ends the name.
		byte[] buffer = new byte[19];
		byte[] friendNickNameBuffer = Encoding.UTF8.GetBytes(this.friendNickName);
		
		Log.Error(friendNickNameBuffer.Length <= 18 && friendNickNameBuffer.Length > 0, string.Format("4~12자 사이여야합니다", friendNickName));
		// Longer names are cut whatever Log.Error reports: a 30-byte name sends only its first 18
		// bytes. A null name throws earlier, inside GetBytes.
		Buffer.BlockCopy(friendNickNameBuffer, 0, buffer, 0, Math.Min(friendNickNameBuffer.Length, 18));
		bw.Write(buffer);
	}
}
