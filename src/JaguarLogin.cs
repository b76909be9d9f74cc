/*
 * Builds a platform login packet for the Jaguar login mode and passes it to Login.Do with the
 * given reason. It records the login mode and purchase platform in local save data, resets the
 * user key, and fills the packet with the user ID, OS type, a language code, a hash of the
 * retrieved MD5 code and a cleaned device model.
 */
using System.Security.Principal;
using MR;
using Shared.Helper;
using SharedEngine.Security;
using UnityEngine;
using System.Text.RegularExpressions;
using Shared.Security;
using SharedEngine.NativeBinder;

internal static class JaguarLogin {
	static public void Do(LoginReason reason) {
        LocalSaveData.Instance.loginMode = LoginMode.Jaguar;
        PKT_MR_CS_LOGIN_PLATFORM packet = new PKT_MR_CS_LOGIN_PLATFORM();
        byte[] dllMD5 = null;
        SecurityManager.Instance.RetrieveMD5Code(out dllMD5);

        //reset user key
        MRProtocol_CS.ResetUserKey();
        packet.jaguar_sid = SingleTon<UserData>.Instance.ID;
        packet.loginType = PlatformType.JAGUAR;
        // The purchase platform is fixed to the same value both in local save data and in the
        // packet.
        LocalSaveData.Instance.inAppType = PlatformType.APPLE;
        packet.inAppType = PlatformType.APPLE;
        packet.osType = CommonNativeBinder.Instance.OSType;
        // Keeps the first two characters of the system language name, so "English" becomes "En".
        packet.countryCode = Application.systemLanguage.ToString().Remove(2);
        packet.dllMD5 = MD5Encode.MD5String(dllMD5);
        packet.sid = 0;

        // Removes every character that is not an ASCII letter or digit, so "iPhone10,3" becomes
        // "iPhone103".
        string deviceModel = Regex.Replace(SystemInfo.deviceModel, "[^a-zA-Z0-9]", "");
        packet.deviceInfo = deviceModel;

        Login.Do(reason, packet);
	}
}
