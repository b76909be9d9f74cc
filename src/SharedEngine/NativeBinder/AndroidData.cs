using UnityEngine;

namespace SharedEngine.NativeBinder
{
	/// <summary>
	/// Names of the running Android activity, read once from the Unity player. The activity's class
	/// holds the SelfActivity field that every native call goes through.
	/// </summary>
	public static class AndroidData
	{
		private const string UnityPlayerClassName = "com.unity3d.player.UnityPlayer";

		private static string s_classNameWithPackage = string.Empty;
		private static string s_market = string.Empty;

		/// <summary>
		/// Java class name of the activity with its package, for example "com.company.game.MainActivity".
		/// Empty until Initialize runs.
		/// </summary>
		public static string ClassNameWithPackage
		{
			get { return s_classNameWithPackage; }
		}

		/// <summary>
		/// Name of the MarketType member of the store that installed the game.
		/// </summary>
		public static string Market
		{
			get { return s_market; }
		}

		public static void Initialize()
		{
			using( AndroidJavaClass unityPlayer = new AndroidJavaClass( UnityPlayerClassName ) )
			using( AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			using( AndroidJavaObject activityClass = activity.Call<AndroidJavaObject>( "getClass" ) )
			using( AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>( "getPackageManager" ) )
			{
				s_classNameWithPackage = activityClass.Call<string>( "getName" );

				string packageName = activity.Call<string>( "getPackageName" );
				s_market = GetMarket( packageManager.Call<string>( "getInstallerPackageName", packageName ) );
			}
		}

		/// <summary>
		/// Installs from an unknown source, side loading included, count as Google Play.
		/// </summary>
		private static string GetMarket( string installerPackageName )
		{
			switch( installerPackageName )
			{
			case "com.skt.skaf.A000Z00040":
				return "TStore";
			case "com.nhn.android.appstore":
				return "Naver";
			case "com.kt.olleh.storefront":
				return "Olleh";
			default:
				return "GooglePlay";
			}
		}
	}
}
