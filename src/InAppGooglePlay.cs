/*
 * Drives Google Play in-app payments for Cubic products: Purchase buys one product, and
 * CleanInventory settles a receipt already left in the inventory. Both open the market and build a
 * PKT_MR_CS_PAY_PLATFORM packet from the receipt and the CubicTable entry. They send it through
 * MRNetwork.GameServer.Enqueue and consume the receipt only inside that send's callback. Every
 * exit path ends in Complete, which closes the busy indicator and the market and fires the stored
 * callback. The callback lives in one static field, so only one flow may run at a time; starting
 * another first replaces the pending callback.
 */
using MR;
using SharedEngine.UI;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using System;
using UnityEngine;
using System.Security.Cryptography;
using Shared.Security;

public class InAppGooglePlay
{
    /// <summary>
    /// Set at the start of each public flow and cleared by Complete after it has been invoked.
    /// </summary>
    private static Action<bool> s_action;

    //......................................................................................................
    public static void CleanInventory(Action<bool> action)
    {
        Log.Info("Clean Inventory..!");
        s_action = action;

        UIManager.Instance.OpenIndicator();
        SingleTon<GooglePlay>.Instance.OpenMakret((openResult) =>
        {
            Log.Info("OpenResult..!");
            if (false == openResult)
            {
                Complete(false);
                return;
            }

            // getResult is not checked, so the inventory is read whether or not the SKU details
            // loaded; missing details are handled by the fallback below.
            SingleTon<GooglePlay>.Instance.GetSkuDetailInfo((getResult) =>
            {
                SingleTon<GooglePlay>.Instance.GetInventory((getInventoryResult) =>
                {
                    if (false == getInventoryResult)
                    {
                        Complete(false);
                        return;
                    }

                    var receipts = SingleTon<GooglePlay>.Instance.Receipts;
                    // An empty inventory counts as success, because there is nothing to settle.
                    if (0 == receipts.Length)
                    {
                        Complete(true);
                        return;
                    }

                    // Only the first receipt is handled per call, and any others are left
                    // untouched by this call.
                    var receipt = receipts[0];
                    var data = CubicTable.GetProperty(receipt.sku);

                    PKT_MR_CS_PAY_PLATFORM proto = new PKT_MR_CS_PAY_PLATFORM();
                    // The byte cast keeps only the low 8 bits; for example, ID 300 would be sent
                    // as 44. Table IDs must therefore fit in 0–255 to be sent as they are.
                    proto.tableID = (byte)data.ID;
                    proto.productID = receipt.sku;
                    proto.inAppType = PlatformType.GOOGLE;
                    proto.googlePlain = receipt.jsonString;
                    proto.googleSignature = receipt.signature;
                    proto.addCubic = data.ItemCount;
                    proto.packageItemIDs = data.PackageItemList;
                    {
                        // Price and currency come from the SKU details. When no entry matches the
                        // sku, "None" and "0" are sent instead.
                        GooglePlay.SkuDetailInfo skuInfo = SingleTon<GooglePlay>.Instance.FindSkuDetailInfo(receipt.sku);
                        if (null != skuInfo)
                        {
                            proto.googleCurrencyCode = skuInfo.currencyCode;
                            proto.googlePrice        = skuInfo.price;
                        }
                        else
                        {
                            proto.googleCurrencyCode = "None";
                            proto.googlePrice = "0";
                        }
                    }

                    // The indicator is closed while the packet is queued and reopened inside the
                    // reply callback, just before consuming.
                    UIManager.Instance.CloseIndicator();

                    MRNetwork.GameServer.Enqueue(proto, () =>
                    {
                        UIManager.Instance.OpenIndicator();
                        // Consuming only inside the server callback means the receipt is consumed
                        // only after that callback runs.
                        SingleTon<GooglePlay>.Instance.Consume(receipt.sku, (consumeResult) =>
                        {
                            Complete(consumeResult);
                        });
                    });
                });
            });
        });
    }

    //......................................................................................................
    public static void Purchase(string sku, Action<bool> action)
    {
        s_action = action;

        UIManager.Instance.OpenIndicator();

        CubicProperty purchaseItem = CubicTable.GetProperty(sku);
        int iRet = 0;
        // Rejects the purchase before any store call when the Cubic count would not be valid; iRet
        // carries the message ID that is then shown.
        if (false == UserData.IsValidItemCount(MR.ItemType.Cubic, purchaseItem.ItemCount, out iRet))
        {
            // Complete runs first, so the indicator and market are closed before the message box
            // opens.
            Complete(false);
            UIManager.Instance.OpenInstantMessageBox(iRet, 0);
            return;
        }

        // Frees managed memory and unused Unity assets before the store opens.
        GC.Collect();
        Resources.UnloadUnusedAssets();

        SingleTon<GooglePlay>.Instance.OpenMakret((openResult) =>
        {
            if (false == openResult)
            {
                Complete(false);
                return;
            }

            // The price is cast to int, so any fractional part is dropped.
            SingleTon<GooglePlay>.Instance.Purchase(
                purchaseItem.ProductID, 
                (int)purchaseItem.CubicPrice.price, 
                (purchaseResult) =>
            {
                if (false == purchaseResult)
                {
                    // Each failure maps to a message box ID. IAB_Error and IAB_Unknown share one
                    // ID, while user cancel, touch-out cancel and every unlisted code share
                    // another.
                    GooglePlay.ResultCode nErrorCode = (GooglePlay.ResultCode)SingleTon<GooglePlay>.Instance.ErrorCode;

                    switch (nErrorCode)
                    {
                    case GooglePlay.ResultCode.IAB_BillingUnavailable:
                        UIManager.Instance.OpenInstantMessageBox(438, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_DeveloperError:
                        UIManager.Instance.OpenInstantMessageBox(439, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_Error:
                        UIManager.Instance.OpenInstantMessageBox(440, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_ItemUnavailable:
                        UIManager.Instance.OpenInstantMessageBox(441, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_Unknown:
                        UIManager.Instance.OpenInstantMessageBox(440, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_UserCanceled:
                        UIManager.Instance.OpenInstantMessageBox(442, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_ItemAlreadyOwned:
                        UIManager.Instance.OpenInstantMessageBox(443, 0);
                        break;

                    case GooglePlay.ResultCode.IAB_UserCanceledTouchOut:
                        UIManager.Instance.OpenInstantMessageBox(442, 0);
                        break;

                    default:
                        UIManager.Instance.OpenInstantMessageBox(442, 0);
                        break;
                    }

                    Log.Info("구매 실패... : " + purchaseItem.ProductID + " errorCode : " + nErrorCode);
                    Complete(false);
                    return;
                }

                // Takes the first receipt in Receipts as the one just bought.
                GooglePlay.Receipt receipt = SingleTon<GooglePlay>.Instance.Receipts[0];

                PKT_MR_CS_PAY_PLATFORM proto = new PKT_MR_CS_PAY_PLATFORM();
                proto.tableID = (byte)purchaseItem.ID;
                proto.productID = receipt.sku;
                proto.googlePlain = receipt.jsonString;
                proto.googleSignature = receipt.signature;
                proto.inAppType = PlatformType.GOOGLE;
                proto.addCubic = purchaseItem.ItemCount;
                proto.packageItemIDs = purchaseItem.PackageItemList;
                {
                    GooglePlay.SkuDetailInfo skuInfo = SingleTon<GooglePlay>.Instance.FindSkuDetailInfo(receipt.sku);
                    if (null != skuInfo)
                    {
                        proto.googleCurrencyCode = skuInfo.currencyCode;
                        proto.googlePrice = skuInfo.price;
                    }
                    else
                    {
                        proto.googleCurrencyCode = "None";
                        proto.googlePrice = "0";
                    }
                }

                UIManager.Instance.CloseIndicator();
                MRNetwork.GameServer.Enqueue(proto, () =>
                {
                    // Unlike CleanInventory, the indicator is not reopened here. The success
                    // message appears only when consume succeeds, and Complete runs either way.
                    SingleTon<GooglePlay>.Instance.Consume(receipt.sku, (consumeResult) =>
                    {
                        if (consumeResult)
                        {
                            UIManager.Instance.OpenInstantMessageBox(444, 0);
                        }
                        Complete(consumeResult);
                    });
                });
            });
        });
    }

    //......................................................................................................
    private static void Complete(bool isSuccess)
    {
        // CloseMarket is called even on paths where the market was never opened, such as a failed
        // item-count check.
        UIManager.Instance.CloseIndicator();
        SingleTon<GooglePlay>.Instance.CloseMarket();

        s_action(isSuccess);
        // Cleared after the call so that a finished flow holds no callback.
        s_action = null;
    }
}
