/*
 * Runs one in-app purchase at a time through static state. RequestBuyItem stores the caller's
 * callback and the product looked up by SKU, checks the item count, and asks the native binder to
 * open the market; once the market opens, it requests the purchase. The native layer reports back
 * through OnRecvPurchase, OnRecvReceipt and OnRecvJsonObject, and the last of these sends the
 * transaction ID with the product data to the game server. Complete closes the indicator and the
 * market, invokes the stored callback and clears it.
 */
using System;
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.NativeBinder;

public class InAppOlleh
{
	/// <summary>
	/// Set per request and cleared by Complete, so every path that reaches Complete needs a request
	/// in progress.
	/// </summary>
	static Action<bool> s_action = null;

	static CubicProperty	s_purchaseItem = null;
	static string			s_txID = "";

	public static void RequestBuyItem( string sku, Action<bool> action )
	{
		UIManager.Instance.OpenIndicator();

		s_action = action;
		s_purchaseItem = CubicTable.GetProperty( sku );

		int messageID;
		// On a failed count check, Complete(false) closes the indicator and notifies the caller
		// before the message box opens.
		if( false == UserData.IsValidItemCount( MR.ItemType.Cubic, s_purchaseItem.ItemCount, out messageID ) )
		{
			Complete( false );
			UIManager.Instance.OpenInstantMessageBox( messageID );
			return;

		}

		GC.Collect();
		Resources.UnloadUnusedAssets();

		// The purchase request is sent only from this callback, after the market has opened;
		// otherwise the error code is shown as the message.
		CommonNativeBinder.Instance.RequestOpenMarket( delegate( bool isOpenMarket, string errorCode )
		{
			if( isOpenMarket )
				CommonNativeBinder.Instance.RequestPurchaseItem(  s_purchaseItem.ProductID, (int)s_purchaseItem.CubicPrice.price, 
        															OnRecvPurchase, OnRecvReceipt, OnRecvJsonObject );
			else
			{
				UIManager.Instance.OpenInstantMessageBox( errorCode );
				Complete( false );
			}
		} );
	}

	static void OnRecvPurchase( bool isSuccess, string sku )
	{
		if( false == isSuccess )
		{
			UIManager.Instance.OpenInstantMessageBox( sku );
			Shared.UnityDebug.Log.Info( "구매 실패... : " + s_purchaseItem.ProductID + " errorCode : " + sku );
			Complete( false );
		}
		else
		{
			Shared.UnityDebug.Log.Error( s_purchaseItem.ProductID == sku, " 구매시도한 SKU : {0} 와 구매 결과로 온 SKU : {1}가 달라 이상해..", s_purchaseItem.ProductID, sku );
			Shared.UnityDebug.Log.Info( "구매 성공 : " + sku );
		}
	}

	static void OnRecvReceipt( bool isSuccess, string receiptCode )
	{
	}

	/// <summary>
	/// The caller gets success only after the game server handles the enqueued packet.
	/// </summary>
	static void OnRecvJsonObject( bool isSuccess, string txID )
	{
		s_txID = txID;

		var pkt = new PKT_MR_CS_PAY_KT_OLLEH();
		pkt.trid				= s_txID;
		pkt.productID			= s_purchaseItem.ProductID;
		pkt.cubicPriceID		= s_purchaseItem.CubicPrice.cubicPriceID;
		pkt.addCubic			= s_purchaseItem.ItemCount;
		pkt.packageItemIDList	= s_purchaseItem.PackageItemList;

		MRNetwork.GameServer.Enqueue( pkt, delegate ()
		{
			Complete( true );
		} );
	}

	private static void Complete(bool isSuccess)
	{
		UIManager.Instance.CloseIndicator();
		CommonNativeBinder.Instance.RequestCloseMarket();
		s_action( isSuccess );
		s_action = null;
	}
}
