/*
 * Android bridge singleton. Each call looks up the static SelfActivity object on the activity
 * class named by AndroidData.ClassNameWithPackage, and the using blocks release the Java
 * references afterward.
 */
using Shared.Helper;

using UnityEngine;

namespace SharedEngine.NativeBinder
{
	public class AndroidOS : SingleTon<AndroidOS>
	{
		private AndroidOS()
		{
		}

		/// <summary>
		/// Passes the activity and the file path to a static InstallAPK method on a Java installer
		/// class.
		/// </summary>
		public void InstallApk( string path )
		{
			using( var jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( var jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				using( var jInstaller = new AndroidJavaClass( "com.calsanex.installer.APKInstaller" ) )
				{
					jInstaller.CallStatic( "InstallAPK", jo, path );
				}
			}
		}

		public string GetSourcePath()
		{
			string path = string.Empty;
			// In the editor there is no Java side, so an empty path is returned.
			if( Application.isEditor ) {
				return path;
			}

			using( var jc = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( var jo = jc.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				path = jo.Call<string>( "RequestSourcePath" );
			}

			return path;
		}
	}
}
