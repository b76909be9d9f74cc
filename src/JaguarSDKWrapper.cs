/*
 * Connects the game to native screens on the current Android activity for login, cash payment,
 * member binding and customer service. Each Show method stores the caller's callback in a field,
 * then calls a Java method by name on UnityPlayer.currentActivity. It reports failure at once if
 * the sid is empty or the native call throws. The public On*_CallBack methods take the native
 * string result, invoke the stored callback and clear it. Each kind of request keeps only one
 * pending callback, so a second request made before a result arrives replaces the first. The
 * Instance getter finds or creates one persistent object and initializes the web API wrapper on
 * first access.
 */
using UnityEngine;
using Shared;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;


public class JaguarSDKWrapper : MonoBehaviour
{
	// JAGUAR SDK 용 데이터 
	private const string GAME_ID = "MP";
	/// <summary>
	/// GAME_ID is passed to the login, member bind and customer service calls; SERVER_ID is passed
	/// only to the customer service call.
	/// </summary>
	private const string SERVER_ID = "s1";

    // 싱글톤 객체
    private static JaguarSDKWrapper s_instance = null;
    /// <summary>
    /// Static, so the web API init runs once per process even if the wrapper object is recreated.
    /// </summary>
    private static bool s_webApiInitialized = false;

    /// <summary>
    /// Login callback arguments are the success flag, the account name from "sid", the account type
    /// (empty when absent) and the guest flag.
    /// </summary>
    private Action<bool, string, string, bool> m_loginCallback = null;
	private Action<bool> m_3rdPaymentCallback = null;
    private Action<bool> m_memberBindCallback = null;
	private Action<bool> m_custumerServiceCallback = null;

	public static JaguarSDKWrapper Instance
    {
        get
        {
            // 인스턴스 객체가 없다면 생성시도
            if (null == s_instance)
            {
                // An instance already in the scene is reused before a new GameObject is created.
                s_instance = FindObjectOfType<JaguarSDKWrapper>();

                // 인스턴스 객체가 생성되어 있지 않다면 새로생성하고 싱글톤 클래스 설정
                if (null == s_instance)
                {
                    GameObject newGameObject = new GameObject("JaguarSDKWrapper");
                    s_instance = newGameObject.AddComponent<JaguarSDKWrapper>();
                }
                
                // 객체는 파괴되지 않음.
                DontDestroyOnLoad(s_instance.gameObject);
            }

			// 웹 API 초기화 
			if (!s_webApiInitialized)
			{
				// The flag is set before init is called, so init is not retried if it throws.
				s_webApiInitialized = true;
				JaguarWebAPIWrapper.Instance.init(false);
			}

            return s_instance;
        }
    }

    /// <summary>
    /// The first instance to wake claims the singleton and persists across scene loads; any later
    /// duplicate destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (null == s_instance)
        {
            s_instance = this;

            // Gives the object the same fixed name whether it came from a scene or from the
            // Instance getter.
            name = "JaguarSDKWrapper";

            DontDestroyOnLoad(gameObject);
        }
        else if( this != s_instance )
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }

    public void ShowLoginUI(System.Action<bool, string, string, bool> loginCallback)
    {
        m_loginCallback = loginCallback;

        try
        {
            // Off Android, or if the activity lacks the method, this throws and the catch reports
            // failure through the callback.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowLoginUI", GAME_ID);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ShowLoginUI Exception : " + e.Message);
            // The callback is cleared after the failure call, so a later native login result finds
            // it null and is ignored.
            m_loginCallback(false, "", "", false);
            m_loginCallback = null;
        }
    }

    public void ShowCashUI(string sid, System.Action<bool> action)
    {
        m_3rdPaymentCallback = action;

        // An empty or null sid fails immediately, and no native call is made.
        if ( string.IsNullOrEmpty(sid) )
        {
            m_3rdPaymentCallback(false);
            m_3rdPaymentCallback = null;
            return;
        }
        
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("ShowCashUI", sid);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ShowCashUI Exception : " + e.Message);
            m_3rdPaymentCallback(false);
            m_3rdPaymentCallback = null;
        }
    }

    public void ShowMemberBind(string sid, System.Action<bool> action)
    {
        m_memberBindCallback = action;

        if (string.IsNullOrEmpty(sid))
        {
            m_memberBindCallback(false);
            m_memberBindCallback = null;
            return;
        }

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The Java method name is ShowMemberBindUI, and it receives the sid followed by
                // GAME_ID.
                jo.Call("ShowMemberBindUI", sid, GAME_ID);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ShowMemberBind Exception : " + e.Message);
            m_memberBindCallback(false);
            m_memberBindCallback = null;
        }
    }

    public void ShowCustomerServiceUI(string sid, string avartarName, System.Action<bool> action)
    {
        m_custumerServiceCallback = action;

        if (string.IsNullOrEmpty(sid))
        {
            m_custumerServiceCallback(false);
            m_custumerServiceCallback = null;
            return;
        }

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Argument order is sid, GAME_ID, SERVER_ID, avatar name.
                jo.Call("ShowCustomerServiceUI", sid, GAME_ID, SERVER_ID, avartarName);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ShowCustomerServiceUI Exception : " + e.Message);
            m_custumerServiceCallback(false);
            m_custumerServiceCallback = null;
        }
    }

    public delegate void SDKCallBackDelegate();

    // SDK 로그인 창이 닫힌 후 할당한 호출되는 콜백
    public void OnLoginUI_CallBack(string res)
    {
        // The JSON must contain string values for "sid" and "ipCheck"; only "accType" is optional.
        // For example, {"sid":"abc","ipCheck":"1"} yields (true, "abc", "", true).
        Dictionary<string, object> resultJson = Json.Deserialize( res ) as Dictionary<string, object>;

        string accountName = (string)resultJson["sid"];
        string ipCheck = (string)resultJson["ipCheck"];
        bool isGuest = false;

        if (ipCheck == "1")
        {
            isGuest = true;
        }

        string accType = string.Empty;

        if( resultJson.ContainsKey("accType") )
        {
            accType = (string)resultJson["accType"];
        }

        // Guards against a result that arrives with no pending request, such as after the
        // exception path has already cleared it.
        if (null != m_loginCallback)
        {
            m_loginCallback(true, accountName, accType, isGuest);
            m_loginCallback = null;
        }
    }

    /// <summary>
    /// The payment result text is only logged; any result is reported to the caller as success.
    /// </summary>
    public void OnCashUI_CallBack(string res)
    {
        Debug.Log("Res : " + res);
        m_3rdPaymentCallback(true);
        m_3rdPaymentCallback = null;
    }

    public void OnMemberBindUI_CallBack(string res)
    {
        Debug.Log("OnMemberBindUI_CallBack : " + res);
        // Only the exact string "SUCCESS" counts as a successful bind; any other text reports
        // false.
        if (res == "SUCCESS")
        {
            m_memberBindCallback(true);
        }
        else
        {
            m_memberBindCallback(false);
        }

        m_memberBindCallback = null;
    }

    public void OnCustomerServiceUI_CallBack(string res)
    {
        // The result text is not examined; closing the screen always reports true.
        m_custumerServiceCallback(true);
        m_custumerServiceCallback = null;
    }

	/// <summary>
	/// Notifies the activity with no arguments and no callback; exceptions are only logged.
	/// </summary>
	public void onRoleCreate()
	{
		Debug.Log ("onRoleCreate");

		try
        {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				Debug.Log("onRoleCreate S");

				jo.Call("onRoleCreate");

				Debug.Log("onRoleCreate E");

				Debug.Log("javaClass.Call onRoleCreate");
			}
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
	}
}
