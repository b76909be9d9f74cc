/*
 * Bridges in-app billing calls to an Android Java activity object. Outside the editor, each
 * request method stores its callback in a field for that operation and calls a same-named method
 * on the static SelfActivity of AndroidData.ClassNameWithPackage. The matching On* method receives
 * the outcome as strings, parses it, records the error code and message, then invokes and clears
 * that callback. Receipts and SKU price details reach their lists through OnAddReceipt and
 * OnAddItemDetailInfo. In the editor, requests that take a callback report false at once.
 */
using System;
using System.Collections.Generic;
using SharedEngine.UI;
using Shared.Helper;
using UnityEngine;

namespace SharedEngine.NativeBinder
{
    public class GooglePlay : SingleTon<GooglePlay>
    {
        /// <summary>
        /// ErrorCode is exposed as an int, so cast it to this enum to compare.
        /// </summary>
        public enum ResultCode
        {
            IAB_OK					        = 0,
            IAB_UserCanceled 				= 1,
            IAB_Unknown 					= 2,
            IAB_BillingUnavailable 			= 3,
            IAB_ItemUnavailable 			= 4,
            IAB_DeveloperError				= 5,
            IAB_Error						= 6,
            IAB_ItemAlreadyOwned			= 7,
            IAB_ItemNotOwned				= 8,
            IAB_UserCanceledTouchOut		= 1005,
        }

        public class Receipt
        {
            public string sku;
            public string signature;
            public string jsonString;
        }

        public class SkuDetailInfo
        {
            public string productID;
            public string currencyCode;
            public string price;
        }

        /// <summary>
        /// Private, so no other code can construct the class with new.
        /// </summary>
        GooglePlay() { }

        // 마켓 열기
        public void OpenMakret(Action<bool> action)
        {
            if (Application.isEditor ) {
                action(false);
                return ;
            }

            // Holds one pending callback per operation: a second call before the first result
            // arrives replaces it, and the first caller is never notified.
            m_openAction = action;

            // Disposing both Java wrappers releases their JNI references after each call.
            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("OpenMarket");
                }
            }
        }
        
        // 마켓 닫기
        public void CloseMarket()
        {
            if (Application.isEditor )
                return;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("CloseMarket");
                }
            }
        }

        // 상품 정보 얻어오기
        public void GetInventory(Action<bool> action)
        {
            if (Application.isEditor) {
                action(false);
                return ;
            }
            
            // Cleared before the request so Receipts, read in the callback, holds only receipts
            // added since this call.
            m_receipts.Clear();

            m_getInventoryAction = action;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("GetInventory");
                }
            }
        }

        public void AddSkuForDetailInfo(string sku)
        {
            // No callback, so in the editor it does nothing rather than reporting failure.
            if (Application.isEditor )
                return ;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("AddSkuForDetailInfo", sku);
                }
            }
        }

        public void GetSkuDetailInfo(Action<bool> action)
        {
            if (Application.isEditor )
            {
                action(false);
                return ;
            }
            
            m_getSkuDetailInfoAction = action;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("GetSkuDetailInfo");
                }
            }
        }

        public SkuDetailInfo FindSkuDetailInfo(string sku)
        {
            // Returns null when absent; m_skuDetailInfos is never cleared here, so repeated detail
            // fetches add duplicates and the first-added entry wins.
            return m_skuDetailInfos.Find((rhs) => rhs.productID == sku);
        }

        // 상품 구입하기
        public void Purchase(string sku, int price, Action<bool> action)
        {
            if (Application.isEditor ) {
                action(false);
                return ;
            }

            // Purchase clears receipts too, so after its result Receipts holds only those reported
            // for this purchase.
            m_receipts.Clear();

            m_purchaseAction = action;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("Purchase", sku, price);
                }
            }
        }

        // 상품 소모하기
        public void Consume(string sku, Action<bool> action)
        {
            if (Application.isEditor ) {
                action(false);
                return ;
            }
            // Unlike GetInventory and Purchase, Consume leaves m_receipts as is, so receipts from
            // the previous call stay readable.
            m_consumeAction = action;

            using (AndroidJavaClass jc = new AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("SelfActivity"))
                {
                    jo.Call("Consume", sku);
                }
            }
        }


        public int ErrorCode { get { return m_errorCode; } }
        public string ErrorMessage { get { return m_errorMessage; } }
        /// <summary>
        /// ToArray copies, so callers cannot change the internal list through the array.
        /// </summary>
        public Receipt[] Receipts { get { return m_receipts.ToArray(); } }
        
        /// <summary>
        /// Keeps the last non-empty code reported by any operation; a result with an empty code
        /// leaves the previous value, which may belong to an earlier call.
        /// </summary>
        int m_errorCode;
        string m_errorMessage = string.Empty;

        List<Receipt> m_receipts = new List<Receipt>();
        List<SkuDetailInfo> m_skuDetailInfos = new List<SkuDetailInfo>();

		public void OnAddReceipt(string sku, string signature, string json)
		{
            // Receipts accumulate until the next GetInventory or Purchase clears them.
            Receipt receipt = new Receipt();
			receipt.sku = sku;
            receipt.signature = signature;
            receipt.jsonString = json;
            
			m_receipts.Add(receipt);
        }

        public void OnAddItemDetailInfo(string productID, string currencyCode, string price)
        {
            SkuDetailInfo skuDetailInfo = new SkuDetailInfo();
            skuDetailInfo.productID = productID;
            skuDetailInfo.currencyCode = currencyCode;
            skuDetailInfo.price = price;
            
            m_skuDetailInfos.Add(skuDetailInfo);
        }

        public void OnOpenMarket(string result, string errorCode, string errorMessage)
        {
            // bool.Parse accepts only "True" or "False", ignoring case; anything else throws, and
            // the callback is not called and stays stored.
            bool bResult = bool.Parse(result);
            if (!string.IsNullOrEmpty(errorCode))
                m_errorCode = int.Parse(errorCode);
            // Overwritten on every result, even when empty.
            m_errorMessage = errorMessage;

            if (null != m_openAction)
            {
                m_openAction(bResult);
                // Cleared after the call returns, so an OpenMarket started from inside the
                // callback has its new callback erased too; a repeated result with no new request
                // is ignored.
                m_openAction = null;
            }
        }


        /// 구입 완료되었을 때 불려진다.
        public void OnPurchase(string result, string errorCode, string errorMessage)
        {
            // Same parse, record, invoke and clear sequence as OnOpenMarket, feeding
            // m_purchaseAction.
            bool bResult = bool.Parse(result);
            if(!string.IsNullOrEmpty(errorCode))
                m_errorCode = int.Parse(errorCode);
            m_errorMessage = errorMessage;

            if(null != m_purchaseAction)
            {
                m_purchaseAction(bResult);
                m_purchaseAction = null;
            }
        }

        /// 상품 정보를 얻어왔을 때 불려진다.
        public void OnGetInventory(string result, string errorCode, string errorMessage)
        {
            bool bResult = bool.Parse(result);
            if(!string.IsNullOrEmpty(errorCode))
                m_errorCode = int.Parse(errorCode);
            m_errorMessage = errorMessage;

            if(null != m_getInventoryAction)
            {
                m_getInventoryAction(bResult);
                m_getInventoryAction = null;
            }
        }

        public void OnGetSkuDetailInfo(string result, string errorCode, string errorMessage)
        {
            bool bResult = bool.Parse(result);
            if(!string.IsNullOrEmpty(errorCode))
                m_errorCode = int.Parse(errorCode);
            m_errorMessage = errorMessage;

            if(null != m_getSkuDetailInfoAction)
            {
                m_getSkuDetailInfoAction(bResult);
                m_getSkuDetailInfoAction = null;
            }
        }

        public void OnConsume(string result, string errorCode, string errorMessage)
        {
            bool bResult = bool.Parse(result);
            if(!string.IsNullOrEmpty(errorCode))
                m_errorCode = int.Parse(errorCode);
            m_errorMessage = errorMessage;
            
            if(null != m_consumeAction)
            {
                m_consumeAction(bResult);
                m_consumeAction = null;
            }
        }

        Action<bool> m_openAction;

        Action<bool> m_purchaseAction;
        Action<bool> m_getInventoryAction;
        Action<bool> m_getSkuDetailInfoAction;

        Action<bool> m_consumeAction;
    }
}
