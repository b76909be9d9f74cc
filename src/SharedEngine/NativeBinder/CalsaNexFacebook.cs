	#if !USE_N2CMS_SDK
	using System;
	using System.Collections.Generic;

	// Facebook. 
	using Facebook.MiniJSON;

	using UnityEngine;

	using Shared.UnityDebug;
	using Log = Shared.UnityDebug.Log;

	namespace SharedEngine.NativeBinder
	{
			public class CalsaNexFacebook {

				// Facebook 초기화 여부 
				private static bool s_isInitFacebook = false;

				//
				// FacebookLogin.
				//
				private static Action<bool> s_loginCallback = null;

				private static List<FacebookFriendInfo> s_facebookFriends = new List<FacebookFriendInfo>();
				
				public static void Login( Action<bool> loginCallback)
				{
					s_loginCallback = loginCallback;
					
					if(!s_isInitFacebook)
					{
						FB.Init(() => {
							if (s_isInitFacebook) {
								return;
							}

							s_isInitFacebook = true;

							OnInit();
							},
							null);
					}
					else
					{
						OnInit();
					}
				}
				
				//
				// Log-out.
				//
				public static void Logout()
				{
					if (!s_isInitFacebook) {
						return;
					}

					s_facebookFriends.Clear();	// 초기화 !! 
					FB.Logout();
				}
				
				public static List<string> SyncAddIDs(List<string> ids) 
				{
					List<FacebookFriendInfo>  addFriends = s_facebookFriends.FindAll((FacebookFriendInfo rhs) => {
						return !ids.Contains(rhs.id) && rhs.isInstalled;
					});
					
					List<string>	addIDs = new List<string>();

					addFriends.ForEach((FacebookFriendInfo rhs)=> {
						addIDs.Add(rhs.id);
					});

					return addIDs;
				}
			
				public static List<string> SyncRemoveIDs(List<string> ids)
				{
					return ids.FindAll((string rhs) => {
						return !IsFriend(rhs);
					});
				}
			
				//
				// FB에 설치되지 않은 친구들.. 
				//
				public static List<FacebookFriendInfo> NotInstalledFriends() 
				{
					return s_facebookFriends.FindAll((FacebookFriendInfo rhs) => {
						return !rhs.isInstalled;
					});
				}
				
				public static FacebookFriendInfo GetFacebookFriendInfo(string id)
				{
					return s_facebookFriends.Find((FacebookFriendInfo rhs) => {
						return rhs.id == id;
					});
				}
				
				private static bool IsFriend(string id)
				{
					if (null == s_facebookFriends.Find((FacebookFriendInfo rhs) => {
						return rhs.id == id;
					})) {
						return false;
					}

					return true;
				}

				private static void OnInit()
				{
					Log.Always("OnInit");
					Log.Always("FB.IsLoggedIn : " + FB.IsLoggedIn);
					Log.Always("FB.AccessTokenExpiresAt : " + FB.AccessTokenExpiresAt);

					DateTime before = new DateTime();
					if (false == FB.IsLoggedIn || (before != FB.AccessTokenExpiresAt && 
					    DateTime.Now > FB.AccessTokenExpiresAt)) {
						Log.Always("Try Login");
						FB.Login("email,publish_actions,user_friends", OnFacebookLoginResult);
					}
					else {
						OnComplete(true);
					}
				}

				private static void OnFacebookLoginResult(FBResult result)
				{
					if (null != result.Error) {
						s_isInitFacebook = false;
						Log.Always("Login Error Response:\n" + result.Error);

						OnComplete(false);
					}
					else if (false == FB.IsLoggedIn) {
						s_isInitFacebook = false;
						Log.Always("Login cancelled by Player");
						OnComplete(false);
					}
					else {
						Log.Always("Login Success..!");
						OnComplete(true);
					}
				}
				
				private static void OnComplete(bool isSuccess)
				{
					if (null == s_loginCallback) {
						return;
					}
					
					s_loginCallback(isSuccess);
					s_loginCallback = null;
				}

				//
				// Publish install.
				//
				private static void CallFBPublishInstall()
				{
					FB.ActivateApp();
				}
				
				// Take Screenshot. 
				private static void OnCompletePublish(FBResult result)
				{
					Debug.Log("publish response: " + result.Text);
				}
				
				private static System.Collections.IEnumerator TakeScreenshot()
				{
					yield return new WaitForEndOfFrame();
					
					// Take Screenshot.. 
					int width = Screen.width;
					int height = Screen.height;
					Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
					tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
					tex.Apply();
					
					// Takes the screen shot. 
					byte[] screenshot = tex.EncodeToPNG();
					
					var wwwForm = new WWWForm();
					
					wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
					wwwForm.AddField("message", "herp derp.  I did a thing!  Did I do this right?");
					
					FB.API ("me/photos", Facebook.HttpMethod.POST, OnScreenShotResult, wwwForm);
				}
				
				// Screenshot Result. 
				private static void OnScreenShotResult(FBResult result)
				{
					if (!string.IsNullOrEmpty(result.Error)) {
						
						Log.Info("Error Response: " + result.Error);
					}
					else {
						Log.Info("Success Response...");
					}
				}
				
				// Post to Feed. 
				private static string FeedToId = "";
				private static string FeedLink = "http://www.facebook.com";
				private static string FeedLinkName = "MonsterParty";
				private static string FeedLinkCaption = "";
				private static string FeedLinkDescription = "";
				private static string FeedPicture = "";
				private static string FeedMediaSource = "";
				private static string FeedActionName = "";
				private static string FeedActionLink = "";
				private static string FeedReference = "";
				
				private static void PostFeed()
				{
					string toID 				= FeedToId;
					string link 				= FeedLink;
					string linkName 			= FeedLinkName;
					string linkCaption 			= FeedLinkCaption;
					string linkDescription 		= FeedLinkDescription;
					string picture 				= FeedPicture;
					string mediaSource          = FeedMediaSource;
					string actionName 			= FeedActionName;
					string actionLink 			= FeedActionLink;
					string reference 			= FeedReference;
					Dictionary<string, string[]> properties = null;
					
					Facebook.FacebookDelegate callback = OnPostFeedResult;
					
					FB.Feed (toID, link, linkName, linkCaption, linkDescription, 
					         picture, mediaSource, actionName, actionLink, reference, 
					         properties, callback);
				}
				
				private static void OnPostFeedResult(FBResult result)
				{
					if (!string.IsNullOrEmpty(result.Error)) {
						Log.Info("Post Error Response : " + result.Error);
					}
					else {
						Log.Info("Post Feed Success");
					}
				}

				public static void GetFBFriends(Action<bool> callback)
				{
					Log.Info("GetFBFriends");
					
					s_facebookFriends.Clear();
					
					Login((bool loginResult) => {
						if (!loginResult) {
							callback(false);
							return;
						}
						
						Log.Info("Try to Call FB.API");
						
						FB.API("/me/invitable_friends", Facebook.HttpMethod.GET, (FBResult getResult) => {	// 이렇게 호출하면 전체 친구 목록이 나옴.. 
							
							Log.Info("/me/invitable_friends : " + getResult.Error);
							
							if (!string.IsNullOrEmpty(getResult.Error)) {
								callback(false);
								return;
							}
							
							var results = (Dictionary<string, object>)Json.Deserialize(getResult.Text);
							
							var friends = (List<object>)results["data"];
							
							Log.Always("FriendCount : " + friends.Count);
							
							foreach (var friend in friends) {
								var data = (Dictionary<string, object>)friend;
								var pictureJSON = (Dictionary<string, object>)data["picture"];
								var dataJSON = (Dictionary<string, object>)pictureJSON["data"];
								
								var isInstalled = data.ContainsKey("installed");
								var id = (string)data["id"];
								var name = (string)data["name"];
								var imageUrl = (string)dataJSON["url"];
								var isSilhouette = (bool)dataJSON["is_silhouette"];
								
								Log.Info("fbID : " + id);
								Log.Info("name : " + name);
								Log.Info("ImageUrl : " + imageUrl);
								Log.Info("isSilhouette : " + isSilhouette);
								Log.Info("isInstalled : " + isInstalled);

								if (!isSilhouette) {
									s_facebookFriends.Add(new FacebookFriendInfo(id, name, imageUrl, isInstalled));
								}
							}
							
							callback(true);
						});
					});
				}
				
				public static void InviteApp(string title, string message, string id, Action<bool> callback)
				{
					Log.Info("Invite id : " + id);
					
					FB.AppRequest(
						message      : message,
						to           : new[] {id},
						filters      : null,
						excludeIds   : null,
						maxRecipients: null,
						data         : "",			// message(link) 를 구성한다면 이 데이터를 단말에서 사용할 수 있다. 
						title        : title,
						callback     : (FBResult result) => {		// onSuccess, onError
						
						Log.Info("InviteApp Result : " + result.Error);
						
						if (!string.IsNullOrEmpty(result.Error)) {
							callback(false);
							return;
						}
						
						var inviteResult = (Dictionary<string, object>)Json.Deserialize(result.Text);
						
						if (!string.IsNullOrEmpty(result.Error)) {
							Debug.Log("Error Response : " + result.Error);
							callback(false);
						}
						else if (inviteResult.ContainsKey("error")) {
							Debug.Log("Error Response : " + inviteResult["error"]);
							callback(false);
						}
						else if (inviteResult.ContainsKey("cancelled") && "True" == inviteResult["cancelled"].ToString()) {
							Debug.Log("User cancelled!");
							callback(false);
						}
						else {
							callback(true);
						}
					});
				}
			}
	}
	#endif
