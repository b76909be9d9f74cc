/*
 * Runs one in-app purchase through the native market and then reports it to the game server.
 * RequestBuyItem stores the caller's callback and the chosen product in static fields, checks the
 * item count limit, opens the market and starts the purchase with three callbacks. The receipt
 * callback must arrive before the JSON callback, because the JSON callback builds the pay packet
 * from the stored receipt. Complete ends every path and passes the result to the caller. Since the
 * state is static, a second request made before Complete runs overwrites the first request's
 * callback and product.
 */
using SharedEngine.NativeBinder;
using SharedEngine.UI;
using Shared;
using Shared.Helper;
using UnityDebug = Shared.UnityDebug;

public class InAppTStore
{
    public static void RequestBuyItem( string sku, System.Action<bool> action )
    {
        UIManager.Instance.OpenIndicator();

        s_action = action;
        s_purchaseItem = CubicTable.GetProperty( sku );
        
        int errorCodeMsg = 0;
        // If the product would exceed the allowed item count, the purchase ends with false and a
        // message box shows the returned error code.
        if (!UserData.IsValidItemCount(MR.ItemType.Cubic, s_purchaseItem.ItemCount, out errorCodeMsg))
        {
            Complete( false );
            UIManager.Instance.OpenInstantMessageBox( errorCodeMsg, 0 );
            
            return;
        }

        // Memory is collected and unused assets are unloaded before the native market opens.
        System.GC.Collect();
        UnityEngine.Resources.UnloadUnusedAssets();

        CommonNativeBinder.Instance.RequestOpenMarket( 
            (isOpenMarket, code)=>
            {
                if( false == isOpenMarket )
                {
                    Complete( false );
                    return;
                }

                // The price is converted to an int for the native request.
                CommonNativeBinder.Instance.RequestPurchaseItem( s_purchaseItem.ProductID, (int)s_purchaseItem.CubicPrice.price, OnRecvPurchase, OnRecvReceipt, OnRecvJsonObject );
            }
        );
    }

    static CubicProperty    s_purchaseItem  =   null;
    static string           s_receiptCode   =   "";   
    static string           s_jsonObject    =   ""; 

    static void OnRecvPurchase(bool isSuccess, string sku)
    {
        if(isSuccess == false)
        {
            UIManager.Instance.OpenInstantMessageBox( 442, 0 );
            UnityDebug.Log.Info(  "구매 실패... : "+s_purchaseItem.ProductID +  " errorCode : " +sku);
            Complete( false );
            return;
        }

        //이곳에 들어오면 구매 처리 완료
        UnityDebug.Log.Error( s_purchaseItem.ProductID == sku," 구매시도한 SKU : {0} 와 구매 결과로 온 SKU : {1}가 달라 이상해..", s_purchaseItem.ProductID, sku );
        UnityDebug.Log.Info(  "구매 성공 : "+sku);
    }

    static void OnRecvReceipt(bool isSuccess, string receiptCode)
    {
        s_receiptCode = receiptCode;
    }

    static void OnRecvJsonObject(bool isSuccess, string jsonObject)
    {      
        s_jsonObject = jsonObject;

        var reqPacket = new PKT_MR_CS_PAY_TSTORE();
        {
            reqPacket.addCubic          =   s_purchaseItem.ItemCount;
            reqPacket.txid              =   s_jsonObject;
            // The price ID and the package item count are converted to bytes, so their values must
            // fit in the range 0 to 255.
            reqPacket.cubicPriceID      =   (byte)s_purchaseItem.ID;
            reqPacket.receipt           =   s_receiptCode;

            reqPacket.packageItemIDCount     =  (byte)s_purchaseItem.PackageItemCount;
            reqPacket.packageItemIDList      =   s_purchaseItem.PackageItemList;
        }
        
		// The caller is told of success only after the server has answered this packet.
		MRNetwork.GameServer.Enqueue(reqPacket, () =>
        {
           Complete( true ); 
        }
        );
    }

    static void Complete( bool isSuccess )
    {
        UIManager.Instance.CloseIndicator();
        
        // Closes the indicator and the market, then invokes the stored callback once and clears
        // it.
        CommonNativeBinder.Instance.RequestCloseMarket();
        
        s_action.Invoke(isSuccess);
        s_action = null;
    }

    static System.Action<bool>  s_action   =   null;
 }
