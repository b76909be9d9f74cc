using System.IO;

using SharedEngine;
using Shared.UnityDebug;

/// <summary>
/// Stand-in for the Google Play expansion-file (OBB) downloader and licence check. There is no
/// Play Store service here: the licence request gets no reply, so the check stays in force, and
/// fetching downloads nothing. Expansion files are looked for in the "obb/" folder of the data
/// path, where none is shipped, so the main expansion file is not found.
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
		return Util.GetDataPath( ExpansionFolder );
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
	/// Asks the licensing service about packageName. No service answers here, so none of the
	/// ReplyLicenseCheck messages ever comes back.
	/// </summary>
	public static void RequestGoogleLVL( string packageName )
	{
		Log.Info( string.Format( "(GooglePlayDownloader.RequestGoogleLVL) no licensing service. package : {0}, key length : {1}", packageName, s_publicKey.Length ) );
	}

	/// <summary>
	/// Starts downloading the expansion files; there is no download service, so nothing is fetched.
	/// </summary>
	public static void FetchOBB()
	{
		Log.Info( "(GooglePlayDownloader.FetchOBB) no download service, nothing is fetched." );
	}
}
