// Stand-in for the Google Play expansion-file (OBB) downloader plug-in and its licence check: it finds no expansion file, asks the phone's Java side for the licence (which always refuses) and downloads nothing.
using System.IO;

using UnityEngine;

/// <summary>
/// The plug-in's C# half. Its Java half is the phone's Java side stand-in, reached through the
/// running activity (UnityPlayer.currentActivity): RequestGoogleLVL is answered with
/// GoogleLVL.ReplyLicenseCheckNotAllow, so the licence check stays in force, and FetchOBB fetches
/// nothing. Expansion files are looked for in the "obb/" folder of the data path, where none is
/// shipped, so the main expansion file is not found.
/// </summary>
public static class GooglePlayDownloader
{
	private const string ExpansionFolder = "obb/";

	private static string s_publicKey = "";

	public static void SetPublicKey( string publicKey )
	{
		s_publicKey = publicKey ?? "";
	}

	/// <summary>
	/// The folder that holds the expansion files; null would mean there is no storage for them.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		return Application.persistentDataPath + "/" + ExpansionFolder;
	}

	/// <summary>
	/// Full path of the main expansion file ("main.{version}.{package}.obb") in expansionFilePath,
	/// or null when there is none.
	/// </summary>
	public static string GetMainOBBPath( string expansionFilePath )
	{
		if( string.IsNullOrEmpty( expansionFilePath ) || false == Directory.Exists( expansionFilePath ) )
			return null;

		string[] mainFiles = Directory.GetFiles( expansionFilePath, "main.*.obb" );
		if( 0 == mainFiles.Length )
			return null;

		return mainFiles[0];
	}

	/// <summary>
	/// Asks the licensing service about packageName; the answer comes later to the object named
	/// GoogleLVL (ReplyLicenseCheckAllow/NotAllow/ApplicationError).
	/// </summary>
	public static void RequestGoogleLVL( string packageName )
	{
		using( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" ) )
		{
			jo.Call( "RequestGoogleLVL", packageName, s_publicKey );
		}
	}

	/// <summary>
	/// Starts downloading the expansion files.
	/// </summary>
	public static void FetchOBB()
	{
		using( AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" ) )
		{
			jo.Call( "FetchOBB" );
		}
	}
}
