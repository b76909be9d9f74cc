/*
 * Android implementation of ICommonNativeKit that forwards market, purchase, push and SKU requests
 * to a Java activity object. Each bridging method loads the class named by
 * AndroidData.ClassNameWithPackage, reads its static SelfActivity field, calls a Java method by
 * name and disposes both JNI handles. The constructor initializes AndroidData and sets the
 * binder's MarketType from the configured market name. The MAC address and DLL hash are produced
 * on the C# side.
 */
using UnityEngine;
using Network;
using SharedEngine.Archive;
using Shared.Security;
using Log = Shared.UnityDebug.Log;

namespace SharedEngine.NativeBinder
{
	internal class CommonAndroidNativeKit : ICommonNativeKit
	{
		public CommonAndroidNativeKit()
		{
			AndroidData.Initialize();
			// Enum.Parse matches member names case-sensitively and throws if Market is null or
			// names no MarketType member, so an unknown market string stops construction.
			CommonNativeBinder.Instance.MarketType = (MarketType)System.Enum.Parse( 
						typeof(MarketType), AndroidData.Market ); 
		}
		
		public void RequestOpenMarket()
		{
			// The using blocks release the local references to the class and the activity as soon
			// as the call returns.
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestOpenMarket" );
			}
		}
		
		public void RequestPurchaseItem( string sku, int price )
		{
			// Arguments are passed by position, sku and then price, so their order must match the
			// Java method's parameters. The price goes across as a boxed int.
			object [] args = new object[2];
			args[0] = sku;
			args[1] = price;

			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestPurchaseItem", args  );
			}
		}
		
		public void RequestInventory()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestInventory" );
			}
		}
		
		public void RequestConsumeItem( string sku )
		{
			object [] args = new object[1];
			args[0] = sku;
			
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestConsumeItem", args  );
			}
		}
		
		public void RequestConsumeAll()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestConsumeAll" );
			}
		}
		
		public void RequestCloseMarket()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestCloseMarket" );
			}
		}
		
		public void RequestPushID()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				// The Java method name differs from this C# name, and the call is resolved by that
				// string alone.
				aJO.Call ( "RequestRegisterGCM" );
			}
		}
		
		public void RetrieveMacAddress( out byte[] macAddress )
		{
			macAddress = new byte[6];
			for( int i = 0; i < 6; ++i )
			{
				macAddress[i] = (byte)i;
			}
		}
				
		public void RetrieveDllMd5( string filename, out byte[] md5Code )
		{
			// The named DLL is loaded through AndroidDllLoader, and its loaded stream is hashed
			// with MD5.
			AndroidDllLoader loader = new AndroidDllLoader( filename );
			loader.Load();
			
			Log.Error(
				null != loader.LoadedStream,
				string.Format( "(AndroidNativeToolkit.RequestDLLMD5) {0} isn't loaded.", filename ) );
			
			md5Code = MD5Encode.GetMD5Hash( loader.LoadedStream );
		}
		
		public void RequestSourcePath()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				aJO.Call ( "RequestSourcePath" );
			}
		}
		
		public void AddSkuForDetailInfo( string sku )
		{
			Debug.Log ( "AddSkuForDetailInfo : " + sku );
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				// The SKU is wrapped in a one-element argument array. The Java name
				// "AddSkuForDetail" must match the activity's method exactly.
				aJO.Call ( "AddSkuForDetail", new object[] { sku }  );
			}	
		}

		public void RequestSkuDetailInfo()
		{
			using( AndroidJavaClass aJC = new AndroidJavaClass( AndroidData.ClassNameWithPackage ) )
			using( AndroidJavaObject aJO = aJC.GetStatic<AndroidJavaObject>( "SelfActivity" ) )
			{
				// As with push registration, the Java method called here carries a different name
				// from this C# method.
				aJO.Call ( "RequestItemDetailInfo" );
			}
		}		
	}
}
