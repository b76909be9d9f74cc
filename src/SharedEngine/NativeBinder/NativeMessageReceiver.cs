/*
 * Receives JSON strings sent from the Android side and turns them into handler calls. OnReceive
 * reads the fields "id" and "param1" through "param3", logs them, and uses the id to pick a
 * handler on one of two singletons. The first group of IDs goes to login, init and purchase
 * handlers, and the second to Google Play market, receipt, SKU, inventory, purchase and consume
 * handlers. Unrecognized IDs are ignored.
 */
using System.Collections.Generic;

using Facebook.MiniJSON;

using Shared.Helper;
using Shared.UnityDebug;

using UnityEngine;

namespace SharedEngine.NativeBinder
{
	public class NativeMessageReceiver : MonoBehaviour
	{
		/// <summary>
		/// Each constant's value equals its name, and OnReceive compares these strings exactly
		/// against the "id" field.
		/// </summary>
		private class NativeMessage
		{
			public const string Qihoo360Init = "Qihoo360Init";
			public const string Qihoo360Login = "Qihoo360Login";
			public const string Qihoo360Payment = "Qihoo360Payment";

			public const string GooglePlayOpenMarket = "GooglePlayOpenMarket";
			public const string GooglePlayAddReceipt = "GooglePlayAddReceipt";
			public const string GooglePlayAddSkuDetailInfo = "GooglePlayAddSkuDetailInfo";
			public const string GooglePlayGetInventory = "GooglePlayGetInventory";
			public const string GooglePlayPayment = "GooglePlayPayment";
			public const string GooglePlayGetSkuDetailInfo = "GooglePlayGetSkuDetailInfo";
			public const string GooglePlayConsume = "GooglePlayConsume";
		}

		public void OnJsonError( string id )
		{
			Log.Info( "OnJsonError : " + id );
		}

		//안드로이드에서 보낸 메시지를 받아서 해석.
		public void OnReceive( string jsonString )
		{
			// The Dictionary indexer throws if any of the four keys is missing. Values that are
			// not strings become null through the as casts and are passed on as null.
			var dict = Json.Deserialize( jsonString ) as Dictionary<string, object>;
			var strId = dict[ "id" ] as string;
			var strParam1 = dict[ "param1" ] as string;
			var strParam2 = dict[ "param2" ] as string;
			var strParam3 = dict[ "param3" ] as string;

			Log.Info( "ID : {0}", strId );
			Log.Info( "Param1 : {0}", strParam1 );
			Log.Info( "Param2 : {0}", strParam2 );
			Log.Info( "Param3 : {0}", strParam3 );
			// A null or unknown id falls through to default and is dropped after logging. The
			// three params are forwarded in order whether or not the handler uses them.
			switch( strId ) {
			case NativeMessage.Qihoo360Init:
				SingleTon<Qihoo360>.Instance.OnInit( strParam1 );
				break;
			case NativeMessage.Qihoo360Login:
				SingleTon<Qihoo360>.Instance.OnLogin( strParam1, strParam2 );
				break;
			case NativeMessage.Qihoo360Payment:
				SingleTon<Qihoo360>.Instance.OnPurchase( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayOpenMarket:
				SingleTon<GooglePlay>.Instance.OnOpenMarket( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayAddReceipt:
				SingleTon<GooglePlay>.Instance.OnAddReceipt( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayAddSkuDetailInfo:
				SingleTon<GooglePlay>.Instance.OnAddItemDetailInfo( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayGetSkuDetailInfo:
				SingleTon<GooglePlay>.Instance.OnGetSkuDetailInfo( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayGetInventory:
				SingleTon<GooglePlay>.Instance.OnGetInventory( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayPayment:
				SingleTon<GooglePlay>.Instance.OnPurchase( strParam1, strParam2, strParam3 );
				break;
			case NativeMessage.GooglePlayConsume:
				SingleTon<GooglePlay>.Instance.OnConsume( strParam1, strParam2, strParam3 );
				break;
			default:
				break;
			}
		}
	}
}
