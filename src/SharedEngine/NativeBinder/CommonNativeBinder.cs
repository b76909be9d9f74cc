/*
 * Unity component that connects game code to a platform native kit, which Awake chooses from
 * Application.platform. Each Request method stores the caller's callback in a field and forwards
 * the call to the kit. The matching Reply method invokes that callback with a success flag and a
 * message, then clears the field, so a callback runs at most once. A new request replaces any
 * callback that is still pending. The component also keeps a list of opened web views, which it
 * finds again by GameObject name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.NativeBinder
{
	public class CommonNativeBinder : MonoBehaviour
	{
		private static CommonNativeBinder s_commonNativeBinder;

		public Locale m_locale;

		private ICommonNativeKit m_commonNativeKit;

		private RunningPlatform m_platform;

		private RequestCallback m_openMarketCallback;

		private RequestCallback m_purchaseCallback;

		private RequestCallback m_receiptCallback;

		private RequestCallback m_jsonCallback;

		private RequestCallback m_inventoryCallback;

		private RequestCallback m_consumeCallback;

		private RequestCallback m_pushCabllback;

		private Action m_itemDetailInfoAction;

		private string Seperator = "/sptor/";

		private string m_deviceModel = "";

		private string m_pushID = "";

		/// <summary>
		/// Holds the web views opened through OpenWebView; CloseWebView removes them, and
		/// IsOpenWebView is true while the list is non-empty.
		/// </summary>
		private List<WebViewObject> m_webViewList = new List<WebViewObject>();

		private string m_sourcePath = "";

		private List<string> m_skuList = new List<string>();

		public RunningPlatform Platform
		{
			get
			{
				return m_platform;
			}
		}

		/// <summary>
		/// Only IPhone gets its own folder; every other platform, including the editor and the
		/// desktop players, uses the Android folder.
		/// </summary>
		public string DownloadPath
		{
			get
			{
				if (RunningPlatform.IPhone == m_platform)
				{
					return "IPhone/";
				}
				return "Android/";
			}
		}

		public MarketType MarketType
		{
			get;
			set;
		}

		public Locale Locale
		{
			get
			{
				return m_locale;
			}
		}

		/// <summary>
		/// The editors and the Windows and OSX players all map to Windows, as does any other value
		/// of Platform.
		/// </summary>
		public OSType OSType
		{
			get
			{
				switch (Platform)
				{
				case RunningPlatform.Android:
					return OSType.Android;
				case RunningPlatform.IPhone:
					return OSType.IPhone;
				default:
					return OSType.Windows;
				}
			}
		}

		public string DeviceModel
		{
			get
			{
				return m_deviceModel;
			}
		}

		public string PushID
		{
			get
			{
				return m_pushID;
			}
			set
			{
				m_pushID = value;
			}
		}

		public string SourcePath
		{
			get
			{
				return m_sourcePath;
			}
		}

		public bool IsOpenWebView
		{
			get
			{
				if (m_webViewList.Count == 0)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// A platform with no case here, IPhone included, leaves the kit null and m_platform at its
		/// default value. Only PC builds set the device model; Android keeps the empty string and
		/// fills the source path instead.
		/// </summary>
		private void CreateNativeKit()
		{
			base.enabled = false;
			switch (Application.platform)
			{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.WindowsEditor:
				m_commonNativeKit = new CommonEditorNativeKit();
				m_platform = RunningPlatform.WindowsEditor;
				m_deviceModel = "PC";
				break;
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.WindowsPlayer:
				m_commonNativeKit = new CommonWindowsPlayerNativeKit();
				m_platform = RunningPlatform.WindowsPlayer;
				m_deviceModel = "PC";
				break;
			case RuntimePlatform.Android:
				m_commonNativeKit = new CommonAndroidNativeKit();
				m_platform = RunningPlatform.Android;
				m_sourcePath = Shared.Helper.SingleTon<AndroidOS>.Instance.GetSourcePath();
				break;
			}
		}

		/// <summary>
		/// Resolved on first use from a scene object named CommonNativeBinder and then cached in
		/// the static field. The lookup also reports when GlobalInitializer has not run yet.
		/// </summary>
		public static CommonNativeBinder Instance
		{
			get
			{
				if (null == s_commonNativeBinder)
				{
					Shared.UnityDebug.Log.Error(Game.GlobalInitializer.IsInitialized, "GlobalInitialize 가 초기화되지 않았습니다.");
					GameObject gameObject = GameObject.Find("CommonNativeBinder");
					s_commonNativeBinder = gameObject.GetComponent<CommonNativeBinder>();
					Shared.UnityDebug.Log.Error(null != s_commonNativeBinder, "CommonNativeBinder가 존재하지 않습니다.");
				}
				return s_commonNativeBinder;
			}
		}

		/// <summary>
		/// In the editor this only logs the geometry, so no view is created and IsOpenWebView stays
		/// false. The name given here is the key that CloseWebView and SetVisibleWebView use. With
		/// duplicate names, Find returns the earliest view opened.
		/// </summary>
		public void OpenWebView(string name, string url, int left, int top, int right, int bottom, bool isLandScapeLeft)
		{
			Debug.Log("Name : " + name);
			Debug.Log("screenWidth : " + Screen.width);
			Debug.Log("screenHeight : " + Screen.height);
			Debug.Log("left : " + left);
			Debug.Log("top : " + top);
			Debug.Log("right : " + right);
			Debug.Log("bottom : " + bottom);
			if (Application.isEditor)
			{
				return;
			}
			GameObject gameObject = new GameObject(name);
			WebViewObject webViewObject = gameObject.AddComponent<WebViewObject>();
			// Messages that the page's JavaScript sends back are only logged.
			webViewObject.Init(delegate(string msg)
			{
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
			webViewObject.SetMargins(left, top, right, bottom);
			webViewObject.LoadURL(url);
			webViewObject.SetVisibility(true);
			m_webViewList.Add(webViewObject);
		}

		/// <summary>
		/// An unknown name does nothing. Otherwise the view leaves the list before its GameObject
		/// is destroyed, so the list never refers to a destroyed view.
		/// </summary>
		public void CloseWebView(string name)
		{
			WebViewObject webViewObject = m_webViewList.Find((WebViewObject rhs) => rhs.name == name);
			if (!(null == webViewObject))
			{
				m_webViewList.Remove(webViewObject);
				UnityEngine.Object.Destroy(webViewObject.gameObject);
			}
		}

		public void SetVisibleWebView(string name, bool isVisible)
		{
			WebViewObject webViewObject = m_webViewList.Find((WebViewObject rhs) => rhs.name == name);
			if (!(null == webViewObject))
			{
				webViewObject.SetVisibility(isVisible);
			}
		}

		public void RetrieveMacAddress(out byte[] macAddress)
		{
			m_commonNativeKit.RetrieveMacAddress(out macAddress);
		}

		public void RetrieveDllMd5(string filename, out byte[] md5Code)
		{
			m_commonNativeKit.RetrieveDllMd5(filename, out md5Code);
		}

		/// <summary>
		/// A second request made before the reply overwrites the stored callback, so the earlier
		/// caller is never notified.
		/// </summary>
		public void RequestOpenMarket(RequestCallback requestCallback)
		{
			m_openMarketCallback = requestCallback;
			m_commonNativeKit.RequestOpenMarket();
		}

		/// <summary>
		/// The field is cleared even when no callback was set, so a repeated reply does nothing.
		/// </summary>
		public void ReplyOpenMarketComplete(string message)
		{
			Shared.UnityDebug.Log.Info("ReplyOpenMarketCompleted : " + message);
			if (m_openMarketCallback != null)
			{
				m_openMarketCallback(true, message);
			}
			m_openMarketCallback = null;
		}

		public void ReplyOpenMarketError(string errorCode)
		{
			Shared.UnityDebug.Log.Info("ReplyOpenMarketError : " + errorCode);
			if (m_openMarketCallback != null)
			{
				m_openMarketCallback(false, errorCode);
			}
			m_openMarketCallback = null;
		}

		/// <summary>
		/// Each of the three callbacks is fired by its own reply method and cleared on its own, so
		/// they may arrive in any order.
		/// </summary>
		public void RequestPurchaseItem(string sku, int price, RequestCallback purchaseCallback, RequestCallback receiptCallback, RequestCallback jsonCallback)
		{
			m_purchaseCallback = purchaseCallback;
			m_receiptCallback = receiptCallback;
			m_jsonCallback = jsonCallback;
			m_commonNativeKit.RequestPurchaseItem(sku, price);
		}

		public void ReplyPurchaseItemComplete(string sku)
		{
			Shared.UnityDebug.Log.Info(string.Format("Item Code : {0}", sku));
			if (m_purchaseCallback != null)
			{
				m_purchaseCallback(true, sku);
			}
			m_purchaseCallback = null;
		}

		public void ReplyPurchaseItemReceipt(string receiptCode)
		{
			Shared.UnityDebug.Log.Info(string.Format("Receipt Code : {0}", receiptCode));
			if (m_receiptCallback != null)
			{
				m_receiptCallback(true, receiptCode);
			}
			m_receiptCallback = null;
		}

		public void ReplyPurchaseItemJsonObject(string jsonObject)
		{
			Shared.UnityDebug.Log.Info(string.Format("jsonObject : {0}", jsonObject));
			if (m_jsonCallback != null)
			{
				m_jsonCallback(true, jsonObject);
			}
			m_jsonCallback = null;
		}

		/// <summary>
		/// Only the purchase callback hears the failure. The receipt and JSON callbacks are
		/// dropped, so they never fire for this purchase.
		/// </summary>
		public void ReplyPurchaseItemError(string errorCode)
		{
			Shared.UnityDebug.Log.Info(string.Format("Reply Purchase Error {0}", errorCode));
			if (m_purchaseCallback != null)
			{
				m_purchaseCallback(false, errorCode);
			}
			m_purchaseCallback = null;
			m_receiptCallback = null;
			m_jsonCallback = null;
		}

		public void RequestCloseMarket()
		{
			m_commonNativeKit.RequestCloseMarket();
		}

		/// <summary>
		/// Closing the market has no callback; the reply is only logged.
		/// </summary>
		public void ReplyCloseMarketComplete(string message)
		{
			Shared.UnityDebug.Log.Info("ReplyCloseMarketComplete : " + message);
		}

		public void RequestPushID(RequestCallback requestCallback)
		{
			m_pushCabllback = requestCallback;
			m_commonNativeKit.RequestPushID();
		}

		/// <summary>
		/// The id is stored before the callback runs, so PushID already returns the new value
		/// inside it.
		/// </summary>
		public void ReplyPushIDComplete(string id)
		{
			base.enabled = false;
			m_pushID = id;
			if (m_pushCabllback != null)
			{
				m_pushCabllback(true, m_pushID);
			}
			m_pushCabllback = null;
		}

		/// <summary>
		/// A failed request leaves any earlier PushID unchanged.
		/// </summary>
		public void ReplyPushIDError(string errorCode)
		{
			base.enabled = false;
			if (m_pushCabllback != null)
			{
				m_pushCabllback(false, errorCode);
			}
			m_pushCabllback = null;
		}

		public void Update()
		{
		}

		public void QuitGame()
		{
			Application.Quit();
		}

		public void ResumeGame()
		{
		}

		/// <summary>
		/// Every forwarding method depends on the kit created here, so they can be used only after
		/// Awake has run.
		/// </summary>
		public void Awake()
		{
			base.enabled = false;
			CreateNativeKit();
		}
	}
}
