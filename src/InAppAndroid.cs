/// <summary>
/// Runs Google Play cubic purchases through the native binder and the game server, in two flows
/// that share one static completion callback, so only one flow may run at a time. The inventory
/// check opens the market, loads owned items and settles them one by one: it sends the server the
/// item's SKU, JSON and signature, updates the user's cubic and VIP values from the reply, then
/// consumes the item. The purchase flow opens the market, starts the native purchase, collects the
/// receipt and JSON, confirms with the server, then consumes. Finished paths report through
/// Complete.
/// </summary>
public delegate void InAppCallback(bool isSuccess);

public class InAppAndroid
{
    #region 레프리컨 확인
    /// <summary>
    /// Shared by both flows. Each entry point sets it and Complete calls it, so a new request
    /// replaces the callback of one still in progress.
    /// </summary>
    static private InAppCallback s_inAppCallback = null;

    /// <summary>
    /// Settles items that were bought but not yet consumed. The callback gets true once the
    /// inventory is empty, and false on any market, count or consume failure.
    /// </summary>
    static public void RequestCheckInventory(InAppCallback inAppCallback)
    {
        SharedEngine.UI.UIManager.Instance.OpenActivityIndicator();

        Shared.UnityDebug.Log.Error(null != inAppCallback, "RequestCheckInventory의 inAppCallback값은 null이어선 안되요..!");

        s_inAppCallback = inAppCallback;

        SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestOpenMarket(OnRequestOpenMarketCheckInv);
    }

    static private void OnRequestOpenMarketCheckInv(bool isSuccess, string errorCode)
    {
        if (isSuccess)
        {
            SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestInventory(OnRequestInventory);
        }
        else
        {
            Complete(false);
        }
    }

    static private void OnRequestInventory(bool isSuccess, string errorCode)
    {
        UnityEngine.Debug.Log("isSuccess : " + isSuccess);
        UnityEngine.Debug.Log("ErrorCode : " + errorCode);

        if (!isSuccess)
        {
            Complete(false);
            return;
        }
        else
        {
            // Only the first entry is handled on each pass; later entries are reached by the loop
            // through OnConsumeItem.
            SharedEngine.NativeBinder.AndroidInventory androidInventory = SharedEngine.NativeBinder.CommonNativeBinder.Instance.AndroidInventory;

            //Empty
            if (0 == androidInventory.itemInfo.Count)
            {
                Complete(true);
                return;
            }

            SharedEngine.NativeBinder.AndroidItemInfo itemInfo = androidInventory.itemInfo[0];

            CubicProperty item = CubicTable.GetProperty(itemInfo.sku);
            int warningCode = 0;
            // The item is not credited if its cubic amount fails the UserData count check; unlike
            // RequestBuyItem, this path does not show the warning code.
            if (false == UserData.IsValidItemCount(MR.ItemType.Cubic, item.ItemCount ,out warningCode))
            {
                Complete(false);
                return;
            }

            MRNetwork.GameServer.Connect(OnReqConsumeItem);
        }
    }

    static private void OnReqConsumeItem(uint sessionID)
    {        
        SharedEngine.NativeBinder.AndroidInventory androidInventory = SharedEngine.NativeBinder.CommonNativeBinder.Instance.AndroidInventory;
        SharedEngine.NativeBinder.AndroidItemInfo itemInfo = androidInventory.itemInfo[0];

        PKT_MR_CS_PAY_GOOGLE packet = new PKT_MR_CS_PAY_GOOGLE();
        CubicProperty item = CubicTable.GetProperty(itemInfo.sku);
        
        // The cast keeps only the low 8 bits, so an ID of 300 would go out as 44; table IDs need
        // to stay within 0 to 255, here and in the purchase packet.
        packet.cubicPriceID = (byte)item.ID;
        packet.productID = itemInfo.sku;
        packet.jsonObject = itemInfo.jsonString;
        packet.receipt = itemInfo.signature;
        packet.addCubic = item.ItemCount;        

        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_PAY_GOOGLE>(OnReceiveConsumeItem);
        MRNetwork.GameServer.Send(packet);
    }

    /// <summary>
    /// Applies the server totals to UserData before the native consume, so the cubics are credited
    /// even if the consume then fails.
    /// </summary>
    static private void OnReceiveConsumeItem(PKT_MR_SC_PAY_GOOGLE packet)
    {
        MRNetwork.GameServer.Disconnect();
        Shared.Helper.SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        Shared.Helper.SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        Shared.Helper.SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        SharedEngine.NativeBinder.AndroidInventory androidInventory = SharedEngine.NativeBinder.CommonNativeBinder.Instance.AndroidInventory;
        SharedEngine.NativeBinder.AndroidItemInfo itemInfo = androidInventory.itemInfo[0];

        SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestConsumeItem(itemInfo.sku, OnConsumeItem);
    }

    /// <summary>
    /// On success it re-reads the binder's list without a new inventory request and repeats the
    /// check on the new first entry. The loop ends only on an empty list or a failed check, so
    /// consumed items have to leave the list.
    /// </summary>
    static private void OnConsumeItem(bool isSuccess, string sku)
    {
        if (isSuccess)
        {
            SharedEngine.NativeBinder.AndroidInventory androidInventory = SharedEngine.NativeBinder.CommonNativeBinder.Instance.AndroidInventory;

            if (0 == androidInventory.itemInfo.Count)
            {
                Complete(true);
                return;
            }

            SharedEngine.NativeBinder.AndroidItemInfo itemInfo = androidInventory.itemInfo[0];
            CubicProperty item = CubicTable.GetProperty(itemInfo.sku);
            int warningCode = 0;
            if (false == UserData.IsValidItemCount(MR.ItemType.Cubic, item.ItemCount, out warningCode))
            {
                Complete(false);
                return;
            }

            MRNetwork.GameServer.Connect(OnReqConsumeItem);
        }
        else
        {
            Complete(false);
        }
    }

    #endregion

    #region 구매

    /// <summary>
    /// Purchase state kept between the native callbacks: the table entry chosen by SKU, and the
    /// receipt and JSON that go into the confirm packet.
    /// </summary>
    static private CubicProperty s_purchaseItem = null;
    static private string s_receiptCode = "";
    static private string s_jsonObject = "";

    /// <summary>
    /// Validates the cubic count before touching the market; on failure it completes first and then
    /// shows the warning message from the count check.
    /// </summary>
    static public void RequestBuyItem(InAppCallback inAppCallback, string sku)
    {
        SharedEngine.UI.UIManager.Instance.OpenActivityIndicator();

        Shared.UnityDebug.Log.Error(null != inAppCallback, "RequestCheckInventory의 inAppCallback값은 null이어선 안되요..!");

        s_inAppCallback = inAppCallback;
        s_purchaseItem = CubicTable.GetProperty(sku);
        int warningCode = 0;

        if (false == UserData.IsValidItemCount(MR.ItemType.Cubic, s_purchaseItem.ItemCount, out warningCode))
        {
            Complete(false);
            SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(warningCode);
            return;
        }
    
        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();

        SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestOpenMarket(OnReqOpenMarketPurchase);
    }

    static private void OnReqOpenMarketPurchase(bool isSuccess, string errorCode)
    {
        if (isSuccess)
        {
            // Hands the native purchase three callbacks for result, receipt and JSON; the JSON
            // callback is the one that moves the flow on to the server.
            SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestPurchaseItem(  s_purchaseItem.ProductID,
                                                                                        (int)s_purchaseItem.CubicPrice.price,
                                                                                        OnRecvPurchase,
                                                                                        OnRecvReceipt,
                                                                                        OnRecvJsonObject);
        }
        else
        {
            Complete(false);
        }
    }

    /// <summary>
    /// On success it only checks that the returned SKU matches the requested product; the flow
    /// continues from OnRecvJsonObject, not from here.
    /// </summary>
    static private void OnRecvPurchase(bool isSuccess, string sku)
    {
        UnityEngine.Debug.Log("OnReceivePurchase..!");

        if (isSuccess == false)
        {
            // On failure the second argument holds the response code as text; for example "1005"
            // becomes IAB_UserCanceledTouchOut and shows the same box as a plain cancel.
            int errorCode = int.Parse(sku);
            SharedEngine.NativeBinder.AndroidResponseCode rCode = (SharedEngine.NativeBinder.AndroidResponseCode)errorCode;

            // Several codes share a message: IAB_Error and IAB_Unknown share one, and the two
            // cancel codes share another with any unlisted value.
            switch (rCode)
            {
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_BillingUnavailable:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(438);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_DeveloperError:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(439);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_Error:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(440);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_ItemUnavailable:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(441);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_Unknown:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(440);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_UserCanceled:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(442);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_ItemAlreadyOwned:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(443);
                    break;
                case SharedEngine.NativeBinder.AndroidResponseCode.IAB_UserCanceledTouchOut:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(442);
                    break;
                default:
                    SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(442);
                    break;
            }
            Complete(false);
        }
        else
        {
            Shared.UnityDebug.Log.Error(s_purchaseItem.ProductID == sku, " 구매시도한 SKU : {0} 와 구매 결과로 온 SKU : {1}가 달라 이상해..", s_purchaseItem.ProductID, sku);
        }
    }

    /// <summary>
    /// Ignores isSuccess and keeps the latest receipt; the receipt must arrive before the connect
    /// started in OnRecvJsonObject completes, because the confirm packet reads it then.
    /// </summary>
    static private void OnRecvReceipt(bool isSuccess, string receiptCode)
    {
        s_receiptCode = receiptCode;
    }

    /// <summary>
    /// Also ignores isSuccess; storing the JSON and connecting here is what starts the server
    /// confirm.
    /// </summary>
    static private void OnRecvJsonObject(bool isSuccess, string jsonObject)
    {        
        s_jsonObject = jsonObject;
        MRNetwork.GameServer.Connect(OnReqConfirmInApp);
    }

    static private void OnReqConfirmInApp(uint sessionID)
    {        
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_PAY_GOOGLE>(OnRecvConfirmInApp);
        PKT_MR_CS_PAY_GOOGLE packet = new PKT_MR_CS_PAY_GOOGLE();
        packet.addCubic = s_purchaseItem.ItemCount;
        packet.cubicPriceID = (byte)s_purchaseItem.ID;
        packet.productID = s_purchaseItem.ProductID;
        packet.jsonObject = s_jsonObject;
        packet.receipt = s_receiptCode;

        MRNetwork.GameServer.Send(packet);     
    }

    /// <summary>
    /// Disconnects after updating UserData, and the consume uses the stored product ID rather than
    /// the SKU that came back from the store.
    /// </summary>
    static private void OnRecvConfirmInApp(PKT_MR_SC_PAY_GOOGLE packet)
    {
        Shared.Helper.SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        Shared.Helper.SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        Shared.Helper.SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        MRNetwork.GameServer.Disconnect();
        SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestConsumeItem(s_purchaseItem.ProductID, OnRequestConsumeItem);
    }

    /// <summary>
    /// Only this path shows a success message before completing; a failed consume completes with
    /// false even though UserData was already updated from the server reply.
    /// </summary>
    static private void OnRequestConsumeItem(bool isSuccess, string errorCode)
    {
        if (isSuccess)
        {
            SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(444);
            Complete(true);
        }
        else
        {
            Complete(false);
        }
    }

    #endregion

    /// <summary>
    /// Shared exit of both flows; it also runs when the market was never opened, as on the early
    /// count failure in RequestBuyItem.
    /// </summary>
    static private void Complete(bool isSuccess)
    {
        SharedEngine.UI.UIManager.Instance.CloseActivityIndicator();
        SharedEngine.NativeBinder.CommonNativeBinder.Instance.RequestCloseMarket();

        s_inAppCallback(isSuccess);
    }
}
