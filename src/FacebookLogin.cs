/*
 * Runs the Facebook login step: it marks the saved login mode as Facebook, shows a busy indicator
 * and logs in through the Facebook wrapper. On success it builds a PKT_MR_CS_LOGIN_FACEBOOK packet
 * from the Facebook ID and token, the market and OS type, a language prefix, the MD5 bytes from
 * SecurityManager and the device model, then hands it with the reason to Login.Do. A failed
 * Facebook login only closes the indicator and stops.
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
using System.Collections.Generic;
using System;
using UnityEngine;
using Shared.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using SharedEngine.Security;

/// <summary>
/// 페이스북의 로그인 절차.
/// </summary>
internal static class FacebookLogin
{
    //......................................................................................................
    public static void Do(LoginReason reason)
    {
        LocalSaveData.Instance.loginMode = LoginMode.Facebook;

        UIManager.Instance.OpenIndicator();

        CalsaNexFacebook.Login((isSuccess) =>
        {
            // The indicator is closed before the success check, so neither path leaves it up.
            UIManager.Instance.CloseIndicator();

            if (false == isSuccess)
            {
                return;
            }

            PKT_MR_CS_LOGIN_FACEBOOK proto = new PKT_MR_CS_LOGIN_FACEBOOK();

            byte[] dllMD5;
            SecurityManager.Instance.RetrieveMD5Code(out dllMD5);

            // 만료기간이 지난 유저키를 사용하려 했기 때문에 유저키의 정보를 초기화해준다.
            MRProtocol_CS.ResetUserKey();

            proto.facebookID        = FB.UserId;
            proto.facebookToken     = FB.AccessToken;
            proto.marketType        = CommonNativeBinder.Instance.MarketType;
            proto.osType            = CommonNativeBinder.Instance.OSType;
            // Keeps the first two characters of the SystemLanguage enum name; for example, English
            // gives "En" and Korean gives "Ko".
            proto.countryCode       = Application.systemLanguage.ToString().Remove(2);

            proto.dllMD5 = MD5Encode.MD5String(dllMD5);
            proto.sid = 0;

            if (LoginMode.Guest == LocalSaveData.Instance.loginMode)
            {
                var identify = MD5Encode.GetMD5Hash(SystemInfo.deviceUniqueIdentifier);
                proto.deviceMD5 = MD5Encode.MD5String(identify);
            }

            // Drops every character that is not an ASCII letter or digit; for example, "SM-G930F"
            // becomes "SMG930F".
            string deviceInfo = Regex.Replace(SystemInfo.deviceModel, @"[^a-zA-Z0-9]", "");
            proto.deviceInfo = deviceInfo;

            Login.Do(reason, proto);
        });
    }
}
