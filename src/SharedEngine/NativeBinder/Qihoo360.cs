/*
 * Passes login and purchase requests to an Android Java plugin through its static SelfActivity
 * object and turns each reply into a bool callback. Login360 and Purchase each call Init first,
 * which stores a callback and asks the plugin to initialise. OnInit then runs that callback, which
 * either destroys the SDK and reports false, or stores the login or purchase callback and makes
 * the call. OnLogin and OnPurchase record the results, run the stored callback and destroy the SDK
 * again, so every request starts with a fresh init. Only one callback of each kind is held, so
 * overlapping requests replace one another.
 */
using System;
using Shared;
using UnityDebug = Shared.UnityDebug;

namespace SharedEngine.NativeBinder
{
    public class Qihoo360 : Shared.Helper.SingleTon<Qihoo360>
    {
        private Action<bool> m_initAction;
        private Action<bool> m_loginAction;
        private Action<bool> m_purchaseAction;
        private int m_errorCode;
        private string m_authCode = string.Empty;
        private string m_qihoo360UserID = string.Empty;
        private string m_accessToken = string.Empty;
        private string m_errorMessage = string.Empty;

        public string AuthCode { get { return m_authCode; } }
        public int ErrorCode { get { return m_errorCode; } }
        public string ErrorMessage { get { return m_errorMessage; } }
        public string Qihoo360UserID { get { return m_qihoo360UserID; } set { m_qihoo360UserID = value; } }
        public string AccessToken { get { return m_accessToken; } set { m_accessToken = value; } }

        #region Android

        private Qihoo360() { }

        /// <summary>
        /// This only saves the callback and starts initialisation; the result arrives later through
        /// OnInit.
        /// </summary>
        private void Init(Action<bool> action)
        {
            UnityDebug.Log.Info("Try Init..!");

            m_initAction = action;

            using (var pluginClass = new UnityEngine.AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                // Static 타입 객체 가져오기
                using (var plugin = pluginClass.GetStatic<UnityEngine.AndroidJavaObject>("SelfActivity"))
                {
                    // InitQihoo360 함수 호출
                    plugin.Call(
                        "InitQihoo360"
                        );
                }
            }
        }

        private void Destroy()
        {
            UnityDebug.Log.Info("Try Destroy..!");

            using (var pluginClass = new UnityEngine.AndroidJavaClass(AndroidData.ClassNameWithPackage))
            {
                // Static 타입 객체 가져오기
                using (var plugin = pluginClass.GetStatic<UnityEngine.AndroidJavaObject>("SelfActivity"))
                {
                    // DestroyQihoo360 함수 호출
                    plugin.Call(
                        "DestroyQihoo360"
                        );
                }
            }
        }

        public void Login360(bool isLandScape, bool isBGTransparent, Action<bool> action)
        {
            Init((bool result) =>
            {
                // A failed init still calls DestroyQihoo360 before reporting false, so the plugin
                // is shut down on both paths.
                if (!result)
                {
                    Destroy();
                    action(false);

                    return;
                }

                // The login callback is stored only after a successful init and waits there for
                // OnLogin.
                m_loginAction = action;

                using (var pluginClass = new UnityEngine.AndroidJavaClass(AndroidData.ClassNameWithPackage))
                {
                    // Static 타입 객체 가져오기
                    using (var plugin = pluginClass.GetStatic<UnityEngine.AndroidJavaObject>("SelfActivity"))
                    {
                        // Login360 함수 호출
                        plugin.Call(
                            "Login360",
                            isLandScape,
                            isBGTransparent
                            );
                    }
                }
            });
        }

        /// <summary>
        /// Besides the arguments, the Qihoo360UserID and AccessToken already set on this object are
        /// sent between appUserID and appOrderID, so they must be filled in before calling; both
        /// start as empty strings.
        /// </summary>
        public void Purchase(
            string produceName,			// 상품Name
            string productID,			// 상품ID.
            string amount,				// 결제금액.
            string notifyUrl,           // [Not Used] 기본값으로 설정
            string appName,		        // 게임이름.
            string appUserName,		// 유저명.
            string appUserID,			// 유저의 ID값.
            string appOrderID,			// 우리 서버연동에 사용할 orderNumber.
            string exchangeRate,		// 재화비율.
            bool isLandScape,          // 가로 세로 모드 
            Action<bool> action
            )
        {
            Init((bool result) =>
            {
                if (!result)
                {
                    Destroy();
                    action(false);

                    return;
                }

                m_purchaseAction = action;

                using (var pluginClass = new UnityEngine.AndroidJavaClass(AndroidData.ClassNameWithPackage))
                {
                    // Static 타입 객체 가져오기
                    using (var plugin = pluginClass.GetStatic<UnityEngine.AndroidJavaObject>("SelfActivity"))
                    {
                        // Purchase 함수 호출
                        plugin.Call(
                            "Purchase",
                            produceName,
                            productID,
                            amount,
                            notifyUrl,
                            appName,
                            appUserName,
                            appUserID,
                            Qihoo360UserID,
                            AccessToken,
                            appOrderID,
                            exchangeRate,
                            isLandScape
                            );
                    }
                }
            });
        }

        public void OnInit(string result)
        {
            // bool.Parse accepts only "True" or "False" in any case, with surrounding white space,
            // and throws on anything else before the callback runs.
            bool bResult = bool.Parse(result);

            // The callback is cleared after the call, so each Init gets one answer; OnInit needs a
            // pending Init, since m_initAction is null otherwise.
            m_initAction(bResult);
            m_initAction = null;
        }

        public void OnLogin(string result, string authCode)
        {
            bool bResult = bool.Parse(result);
            // AuthCode holds a code only after a successful login; a failed login clears any
            // earlier code.
            m_authCode = bResult ? authCode : string.Empty;

            m_loginAction(bResult);
            m_loginAction = null;

            Destroy();
        }

        public void OnPurchase(string result, string errorCode, string errorMessage)
        {
            bool bResult = bool.Parse(result);

            // The error code and message are stored before the callback runs, so it can read
            // ErrorCode and ErrorMessage; int.Parse throws if the code is not an integer.
            m_errorCode = int.Parse(errorCode);
            m_errorMessage = errorMessage;

            m_purchaseAction(bResult);
            m_purchaseAction = null;

            Destroy();
        }

        #endregion
    }
}
