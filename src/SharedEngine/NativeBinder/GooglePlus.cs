/*
 * Google Play Games bridge singleton. Each Request method stores its callback in m_action and
 * calls a method on the Android activity. Each On* handler parses a "True"/"False" string with
 * bool.Parse, stores a token, an ID or a ResultCode, then invokes m_action and clears it. Only one
 * callback is held at a time, so a Request issued before the previous reply arrives replaces the
 * earlier callback.
 */
using System;

using Shared.Helper;

using UnityEngine;

namespace SharedEngine.NativeBinder
{
	public class GooglePlus : SingleTon<GooglePlus>
	{
        /// <summary>
        /// Values run from Success = 0 through DateInvalid = 12, then restart at TryError = 100,
        /// giving AlreadyTry 101 through Invalid 106. Replies are parsed with Enum.Parse, so either
        /// a name or its number maps to a member.
        /// </summary>
        public enum ResultCode
        {
            //Google Play Service 문제
            Success = 0,
            ServiceMissing,
            ServiceVersionUpdateRequired,
            ServiceDisabled,
            SignInRequired,
            InvalidAccount,
            ResolutionRequired,
            NetworkError,
            InternalError,
            ServiceInvalid,
            DeveloperError,
            LicenseCheckFailed,
            DateInvalid,
			

            //시도 횟수 문제
            TryError = 100,
            AlreadyTry,
            Exception,
			Cancel,

			//Login 문제
			
			TokenFailed, //토큰을 받아오는 과정에서 문제가 발생했을 경우.
			NoLogined, //구글플러스 계정 로그인이 안되어 있을 경우.

			Invalid
        }
		
		//========================================
		//					Fields
		private string m_token = ""; //GooglePlus 토큰
        private string m_userID = ""; //GooglePlus 유저 ID (PlayGames에서 사용)
		private string m_accountID = "";
		/// <summary>
		/// Holds Invalid until a login, logout, revoke or games reply stores a parsed code.
		/// </summary>
		private ResultCode m_code = ResultCode.Invalid;
		
		/// <summary>
		/// Pending callback shared by every request. It is consumed and cleared by whichever On*
		/// handler runs next.
		/// </summary>
		private Action<bool> m_action = null;

		//========================================
		//					Properties
		public string Token { get { return m_token; } }
        public string UserID { get { return m_userID; } }
		public string AccountID { get { return m_accountID; } }
		public ResultCode Code { get { return m_code; } }

		private GooglePlus()
		{
		}

		//========================================
		//						Methods
		public void RequestLogin( Action<bool> action )
		{
			m_action = action;
			using( AndroidJavaClass jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				jo.Call( "RequestGooglePlusLogin" );
			}
		}

		public void RequestOpenAchievement( Action<bool> action )
		{
			m_action = action;
			using( AndroidJavaClass jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				jo.Call( "OpenAchievement" );
			}
		}

		public void RequestOpenLeaderboard( String leaderboardID, Action<bool> action )
		{
			m_action = action;
			using( AndroidJavaClass jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				jo.Call( "OpenLeaderboard", leaderboardID );
			}
		}

		public void RequestPushAchievement( String achievementID, Action<bool> action )
		{
			m_action = action;
			using( AndroidJavaClass jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				jo.Call( "PushAchievement", achievementID );
			}
		}

		public void RequestSummitScore( String leaderboardID, int score, Action<bool> action )
		{
			m_action = action;
			using( AndroidJavaClass jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				jo.Call( "SetScore", leaderboardID, score );
			}
		}
		
		/// <summary>
		/// bool.Parse accepts "True" or "False" in any case and throws on anything else, and the
		/// throw happens before the token is stored or the callback runs.
		/// </summary>
		public void OnRecvGooglePlusToken( string result, string token )
		{
			bool reuslt = bool.Parse( result );
			m_token = token;
			m_action( reuslt );
			m_action = null;
		}

        public void OnRecvGooglePlusAccount( string result, string accountID )
        {
            bool reuslt = bool.Parse( result );
            m_accountID = accountID;
            m_action( reuslt );
            m_action = null;
        }

        public void OnRecvGooglePlusUserID( string result, string userID )
        {
            bool reuslt = bool.Parse( result );
            m_userID = userID;
            m_action( reuslt );
            m_action = null;
        }

        /// <summary>
        /// Example: code "103" or "Cancel" both parse to ResultCode.Cancel. A name that is not a
        /// member throws before the callback is invoked.
        /// </summary>
        public void OnReplyLoginResult( string result, string code )
        {
            bool reuslt = bool.Parse( result );
            m_code = (ResultCode)Enum.Parse( typeof( ResultCode ), code );
            m_action( reuslt );
            m_action = null;
        }

        public void OnReplyLogoutResult( string result, string code )
        {
            bool reuslt = bool.Parse( result );
            m_code = (ResultCode)Enum.Parse( typeof( ResultCode ), code );
            m_action( reuslt );
            m_action = null;
        }

        public void OnReplyRevokeResult( string result, string code )
        {
            bool reuslt = bool.Parse( result );
            m_code = (ResultCode)Enum.Parse( typeof( ResultCode ), code );
            m_action( reuslt );
            m_action = null;
        }

        public void OnReplyGoogleGames( string result, string code )
        {
            bool reuslt = bool.Parse( result );
            m_code = (ResultCode)Enum.Parse( typeof( ResultCode ), code );
            m_action( reuslt );
            m_action = null;
        }
	}
}
