using Network;
using Shared.Security;
using System.IO;
using UnityEngine;
using Log = Shared.UnityDebug.Log;

namespace SharedEngine.NativeBinder
{
	/// <summary>
	/// Native kit used inside the editor: there is no store or push service, and the scripts are
	/// the editor's compiled assemblies.
	/// </summary>
	internal class CommonEditorNativeKit : ICommonNativeKit
	{
		public CommonEditorNativeKit()
		{
			// Set in the constructor so the market type is known as soon as the kit exists.
			CommonNativeBinder.Instance.MarketType = MarketType.Windows;
		}

		public void RequestOpenMarket()
		{
			// do nothing
		}

		public void RequestPurchaseItem( string sku, int price )
		{
			// do nothing
		}

		public void RequestCloseMarket()
		{
			// do nothing
		}

		public void RequestPushID()
		{
			// Replies synchronously with a fixed id, so callers see completion inside the request.
			CommonNativeBinder.Instance.ReplyPushIDComplete( "1099661233109966123310996612330010996612331099661233109966123300" );
		}

		public void RetrieveMacAddress( out byte[] macAddress )
		{
			// Uses the adapter at index 0.
			NetworkUtil.RetrieveMacAddress( 0, out macAddress );
		}

		/// <summary>
		/// The editor compiles the scripts into Library/ScriptAssemblies next to the Assets folder.
		/// </summary>
		public void RetrieveDllMd5( string filename, out byte[] md5Code )
		{
			string path = Application.dataPath + "/../Library/ScriptAssemblies/" + filename;

			byte[] dllData = File.ReadAllBytes( path );
			Log.Info( string.Format( "(EditorNativeToolKit.RequestDllMd5) {0} loaded. length in byte : {1}", filename, dllData.Length ) );

			md5Code = MD5Encode.GetMD5Hash( dllData );
		}

		public void RequestSourcePath()
		{
		}
	}
}
