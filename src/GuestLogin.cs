/*
 * Starts a guest login. It marks the saved login mode as guest, fills a platform login packet with
 * language, OS and device fingerprints, and hands it to Login.Do with the given reason.
 */
using SharedEngine.Security;
using SharedEngine.NativeBinder;
using Shared.Security;

using UnityEngine;
using System.Text.RegularExpressions;
using MR;

internal static class GuestLogin
{
    public static void Do(LoginReason reason)
    {
        LocalSaveData.Instance.loginMode = LoginMode.Guest;

        PKT_MR_CS_LOGIN_PLATFORM packet = new PKT_MR_CS_LOGIN_PLATFORM();

        byte[] md5Code = null;
        SecurityManager.Instance.RetrieveMD5Code(out md5Code);

        packet.sid = 0;
        packet.loginType = PlatformType.GUEST;
        packet.inAppType = PlatformType.ANONYMOUS;
        packet.osType = CommonNativeBinder.Instance.OSType;
        // Remove(2) keeps the first two letters of the language enum name, e.g. English becomes
        // "En".
        packet.countryCode = Application.systemLanguage.ToString().Remove(2);
        packet.dllMD5 = MD5Encode.MD5String(md5Code);
        byte[] compressBytes = MD5Encode.GetMD5Hash(SystemInfo.deviceUniqueIdentifier);
        packet.deviceMD5 = MD5Encode.MD5String(compressBytes);
        // Drops every non-alphanumeric character, so "Pixel 7 Pro" becomes "Pixel7Pro".
        string deviceModel = Regex.Replace(SystemInfo.deviceModel, "[^a-zA-Z0-9]", "");
        packet.deviceInfo = deviceModel;

        Login.Do(reason, packet);
    }

}
