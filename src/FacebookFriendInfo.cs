using UnityEngine;

/// <summary>
/// Plain data record for one friend entry.
/// </summary>
public class FacebookFriendInfo {

	// 친구의 ID
	public string id;
	
	// 친구의 별명
	public string nickname;

	// JAGUAR_SDK에서 쓰는 이미지 주소
	public string profileImage;
	
	// Jaguar게임 인증 여부
	public bool isInstalled;
	
	//----------------------------------------------------------------------
	// constructor
	//----------------------------------------------------------------------
	public FacebookFriendInfo(string _id, string _nickname, string _profileImage, bool _isInstalled)
	{
		id = _id;
		nickname = _nickname;
		profileImage = _profileImage;
		// Values are stored as given, with no checks.
		isInstalled = _isInstalled;
	}
}
