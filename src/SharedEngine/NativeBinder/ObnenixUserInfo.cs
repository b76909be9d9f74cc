/*
 * A plain record for one Obnenix user or friend. Every string starts empty and isBlockedMessage
 * starts false, so a default-constructed instance holds no null strings.
 */
namespace SharedEngine.NativeBinder
{
	public class ObnenixUserInfo
	{
		public string userID = "";
		public string hashedTalkUserID = "";
		public string nickName = "";
		public string friendNickName = "";
		public string profileImageURL = "";	
		public bool isBlockedMessage;

		public ObnenixUserInfo()
		{
			
		}
		
		/// <summary>
		/// Each field is assigned from its matching parameter. Null arguments are stored as given
		/// and replace the empty defaults.
		/// </summary>
		public ObnenixUserInfo( string userID, string hashedTalkUserID, string nickName, string friendNickName, string profileImageURL, bool isBlockedMessage )
		{
			this.userID = userID;
			this.nickName = nickName;
			this.friendNickName = friendNickName;
			this.profileImageURL = profileImageURL;
			this.isBlockedMessage = isBlockedMessage;
			this.hashedTalkUserID = hashedTalkUserID;
		}
	}

}
