/*
 * Unity component that holds Obnenix settings and state. It keeps login settings set through
 * public fields, which the Inspector shows, and a default access token and user ID. It also has
 * one callback slot per request kind, from login to payment, and a native kit reference. Other
 * fields track login progress, initialization and temporary tokens, along with cached results for
 * the user and two friend lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Shared;
using Shared.UnityDebug;
using SharedEngine.Command;

namespace SharedEngine.NativeBinder
{
	/// <summary>
	/// Holds login settings, request callbacks and cached user and friend lists for the native
	/// Obnenix kit.
	/// </summary>
	public class Obnenix : MonoBehaviour 
	{
		const string m_tokenFilename = "token.bin";
		
		/// <summary>
		/// A static slot of this component's own type, shared by every instance.
		/// </summary>
		static Obnenix s_obnenix;

		public string m_clientID = "";
		public string m_secretKey = "";
		public string m_redirectURL = "";
		public string m_packageName = "";

		public string m_defaultAccessToken = "";
		public string m_defaultObnenixUserID = "";

		private RequestCallback m_loginCallback = null;
		private RequestCallback m_isLoginedCallback = null;
		private RequestCallback m_guestLoginCallback = null;
		private RequestCallback m_userInfoCallback = null;
		private RequestCallback m_friendListCallback = null;
		private RequestCallback m_sendMessageCallback = null;
		private RequestCallback m_logoutCallback = null;
		private RequestCallback m_unregisterCallback = null;
		private RequestCallback m_sendPaymentCallback = null;
		
		private IObnenix m_nativeKit = null;
		
		private bool m_isLogining;
		/// <summary>
		/// A TimeCommand kept alongside the login-in-progress flag.
		/// </summary>
		private TimeCommand m_cancelLoginCommand;

		private bool m_isInitialized;
		
		/// <summary>
		/// The user record and both friend lists start as empty objects, so they are never null
		/// before any data arrives.
		/// </summary>
		private ObnenixUserInfo m_userInfo = new ObnenixUserInfo();
		private List<ObnenixUserInfo> m_friendList = new List<ObnenixUserInfo>();
		private List<ObnenixUserInfo> m_appFriendList = new List<ObnenixUserInfo>();
		
		/// <summary>
		/// The temporary tokens start empty rather than null.
		/// </summary>
		private string m_tempAccessToken = "";
		private string m_tempRefreshToken = "";

		// log report
		private System.Text.StringBuilder m_cachedString = new System.Text.StringBuilder();

		private string Seperator = "/ellalio/"; 
	}
}
