/*
 * Runs one in-app purchase of a cubic product through the native market binder. RequestBuyItem
 * stores the caller's callback and the CubicTable entry in static fields, checks the resulting
 * item count, opens the market and requests the purchase with three callbacks. The receipt
 * callback stores the receipt text. The JSON callback builds a payment packet from the stored
 * item, receipt and JSON and enqueues it to the game server. The server's answer leads to
 * Complete(true). All state is static, so a second RequestBuyItem before Complete overwrites the
 * stored callback and item.
 */
using UnityEngine;

using System;

using SharedEngine.NativeBinder;
using SharedEngine.UI;

using Shared.Data;
using Shared.UnityDebug;

public class InAppNaver
{
    /// <summary>
    /// Set on each request, invoked once by Complete, then cleared.
    /// </summary>
    private static Action<bool> s_action = null;
    private static CubicProperty s_purchaseItem = null;
    private static string s_receiptCode = "";
    private static string s_jsonObject = "";

    public static void RequestBuyItem(string sku, Action<bool> action)
    {
        UIManager.Instance.OpenIndicator();

        s_action = action;
        s_purchaseItem = CubicTable.GetProperty(sku);

		int errorCode = 0;
		// Checked before any market work; on failure the caller is told first, then the returned
		// error code is shown as a message.
		if (false == UserData.IsValidItemCount(MR.ItemType.Cubic, s_purchaseItem.ItemCount, out errorCode))
		{
			Complete(false);
			UIManager.Instance.OpenInstantMessageBox(errorCode, 0);
			return;
		}
        

        System.GC.Collect();
        Resources.UnloadUnusedAssets();

		CommonNativeBinder.Instance.RequestOpenMarket((bool isOpenMaret, string code) => 
		{
			if (isOpenMaret)
			{
                // The price is truncated to an int by the cast.
                CommonNativeBinder.Instance.RequestPurchaseItem(s_purchaseItem.ProductID, (int)s_purchaseItem.CubicPrice.price, OnRecvPurchase, OnRecvReceipt, OnRecvJsonObject);
			}
            else
            {
                Complete(false);
            }
        });
    }

    static void OnReqOpenMarketPurchase(bool isSuccess, string errorCode)
    {

    }

    static void OnRecvPurchase(bool isSuccess, string sku)
    {

        // Only failure ends the purchase here; success just logs, and completion waits for the
        // JSON callback to reach the server.
        if (false == isSuccess)
        {
            UIManager.Instance.OpenInstantMessageBox(442, 0);
            Log.Info("구매 실패... : " + s_purchaseItem.ProductID + " errorCode : " + sku);
            Complete(false); 
        }
        else
        {
            Log.Error(s_purchaseItem.ProductID == sku, " 구매시도한 SKU : {0} 와 구매 결과로 온 SKU : {1}가 달라 이상해..", s_purchaseItem.ProductID, sku);
            Log.Info("구매 성공 : " + sku);
        }
    }

    static void OnRecvReceipt(bool isSuccess, string receiptCode)
    {
        Debug.Log("Naver Signature received");
        s_receiptCode = receiptCode;
    }

    static void OnRecvJsonObject(bool isSuccess, string jsonObject)
    {
        Debug.Log("Naver Json received");
        s_jsonObject = jsonObject;

        // The packet reads s_receiptCode as stored at this moment, so the receipt callback must
        // have run first for this purchase.
        PKT_MR_CS_PAY_NAVER sendPacket = new PKT_MR_CS_PAY_NAVER();
        sendPacket.productCode = s_purchaseItem.ProductID;
        sendPacket.addCubic = s_purchaseItem.ItemCount;
        sendPacket.jsonObject = s_jsonObject;
        sendPacket.receipt = s_receiptCode;
        // Byte casts keep only the low 8 bits; an ID of 260 would be sent as 4.
        sendPacket.cubicPriceID = (byte)s_purchaseItem.ID;
        sendPacket.packageItemCount = (byte)s_purchaseItem.PackageItemCount;
        sendPacket.packageItemIDList = s_purchaseItem.PackageItemList;

        MRNetwork.GameServer.Enqueue(sendPacket, () =>
        {
            Complete(true);
        });
    }

    /// <summary>
    /// Closes the indicator and the market before notifying the caller, then clears the callback.
    /// </summary>
    static void Complete(bool isSuccess)
    {
        UIManager.Instance.CloseIndicator();
        CommonNativeBinder.Instance.RequestCloseMarket();
        s_action(isSuccess);
        s_action = null;
    }
}
