/*
 * Windows player implementation of ICommonNativeKit. The constructor reports the Windows market.
 * Market, purchase and SKU requests do nothing. The push ID request replies at once with a fixed
 * value through CommonNativeBinder. The MAC address and DLL hash come from the local network and
 * file system.
 */
using Network;
using Shared.UnityDebug;
using Shared.Security;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Log = Shared.UnityDebug.Log;

namespace SharedEngine.NativeBinder
{
	internal class CommonWindowsPlayerNativeKit : ICommonNativeKit
	{
		public CommonWindowsPlayerNativeKit()
		{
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
		
		public void RequestInventory()
		{
			// do nothing
		}
		
		public void RequestConsumeItem( string sku )
		{
			// do nothing
		}
		
		public void RequestConsumeAll()
		{
			// do nothing
		}
		
		public void RequestCloseMarket()
		{
			// do nothing
		}

		public void RequestPushID()
		{
			// The reply is made synchronously, so the binder's completion handling runs before
			// this method returns.
			CommonNativeBinder.Instance.ReplyPushIDComplete( "1099661233109966123310996612330010996612331099661233109966123300" );
		}
		
		public void RetrieveMacAddress( out byte[] macAddress )
		{
			NetworkUtil.RetrieveMacAddress( 0, out macAddress );
		}
				
		public void RetrieveDllMd5( string filename, out byte[] md5Code )
		{
			//...Assembly-CSharp 의 경우 경로가 바뀐다
			string path = Application.dataPath;
			// Example: "Assembly-CSharp.dll" resolves to dataPath/Managed/Assembly-CSharp.dll,
			// while "Foo.dll" resolves to dataPath/CSharpLib/Foo.dll. The Contains test is
			// case-sensitive.
			if (filename.Contains("Assembly-CSharp"))
			{
				path = path + "/Managed/" + filename;
			}
			else
			{
				path = path + "/CSharpLib/" + filename;	
			}
			// FileShare.ReadWrite lets the file open even while another handle holds it for
			// reading or writing.
			FileStream dll = new FileStream( path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
			Log.Error( null != dll, string.Format( "(EditorNativeToolKit.RequestDllMd5) {0} isn't loaded.", filename ) );
			
			// read data using stream
			BinaryReader reader = new BinaryReader( dll );
			// The whole file is read in one call. Its length is cast to int, so the file must fit
			// in an int-sized array.
			byte[] dllData = reader.ReadBytes( (int)dll.Length );
			// Closing the reader also closes the FileStream it wraps.
			reader.Close();

			Log.Info( string.Format( "(EditorNativeToolKit.RequestDllMd5) {0} loaded. length in byte : {1}", filename, dllData.Length ) );
			
			md5Code = MD5Encode.GetMD5Hash( dllData );
		}

		public void RequestSourcePath()
		{
		}
		
		public void AddSkuForDetailInfo( string sku )
		{
		}
		
		public void RequestSkuDetailInfo()
		{
		}		
	}
}
