using Shared.Security;
using System.IO;
using UnityEngine;
using Log = Shared.UnityDebug.Log;

namespace SharedEngine.NativeBinder
{
	/// <summary>
	/// Native kit used inside the editor: the desktop player's kit (no store or push service), but
	/// the scripts are the editor's compiled assemblies.
	/// </summary>
	internal class CommonEditorNativeKit : CommonWindowsPlayerNativeKit, ICommonNativeKit
	{
		/// <summary>
		/// The editor compiles the scripts into Library/ScriptAssemblies next to the Assets folder.
		/// </summary>
		public new void RetrieveDllMd5( string filename, out byte[] md5Code )
		{
			string path = Application.dataPath + "/../Library/ScriptAssemblies/" + filename;

			byte[] dllData = File.ReadAllBytes( path );
			Log.Info( string.Format( "(EditorNativeToolKit.RequestDllMd5) {0} loaded. length in byte : {1}", filename, dllData.Length ) );

			md5Code = MD5Encode.GetMD5Hash( dllData );
		}
	}
}
