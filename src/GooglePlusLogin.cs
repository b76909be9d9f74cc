/*
 * Signs in through Google Plus and then logs in to the game server with the account and token it
 * got, loading the player's state from the reply and saving the login mode locally. The activity
 * indicator stays open from Request until either the sign-in fails or the server's login reply
 * arrives. The Google Games helpers send achievements, scores and board views only when the saved
 * login mode is GooglePlus, and each closes the indicator in its result handler.
 */
using UnityEngine;
using System.Text.RegularExpressions;

using Shared.Security;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.Security;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.NativeBinder;

internal static class GooglePlusLogin
{
    /// <summary>
    /// Held from Request until OnRecvLogin; a failed Google Plus sign-in neither calls nor clears
    /// it.
    /// </summary>
    private static PacketCallback
        s_doneCallback = null;

    public static void Request(PacketCallback doneCallback)
    {
        s_doneCallback = doneCallback;

        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestLogin(OnGooglePlusResult);
    }
    private static void OnGooglePlusResult(bool isSuccess, string result)
    {
        // On success the indicator stays open, because it is closed only once the server's login
        // reply arrives.
        if (isSuccess)
        {
            MRNetwork.GameServer.Connect(OnReqLogin);
        }
        else 
        {
            UIManager.Instance.CloseActivityIndicator();

            // Enum.Parse expects result to name a GooglePlusResult member; any other string throws
            // ArgumentException.
            GooglePlusResult resultCode = (GooglePlusResult)System.Enum.Parse(typeof(GooglePlusResult), result);
            switch (resultCode)
            {
                case GooglePlusResult.DateInvalid:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 458);
                    break;
                case GooglePlusResult.LicenseCheckFailed:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 451);
                    break;
                case GooglePlusResult.InvalidAccount:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 452);
                    break;
                case GooglePlusResult.ServiceMissing:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 453);
                    break;
                case GooglePlusResult.NetworkError:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 454);
                    break;
                case GooglePlusResult.InternalError:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 455);
                    break;
                case GooglePlusResult.ServiceVersionUpdateRequired:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 456);
                    break;
                case GooglePlusResult.ServiceInvalid:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 457);
                    break;
                // Exception shows the same message as InvalidAccount, and any unlisted code shows
                // the same one as InternalError.
                case GooglePlusResult.Exception:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 452);
                    break;
                default:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 455);
                    break;
            }
        }
    }

    private static void OnReqLogin(uint session)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_LOGIN>(OnRecvLogin);
        
        PKT_MR_CS_LOGIN_GOOGLE packet = new PKT_MR_CS_LOGIN_GOOGLE();

        byte[] openDllMD5 = null;
        // The filled byte array is turned into a string by MD5Encode.MD5String and sent as dllMD5.
        SecurityManager.Instance.RetrieveMD5Code(out openDllMD5);

        // Called before each login packet is built, so every login attempt starts from a reset
        // key.
        MRProtocol_CS.ResetUserKey();
        packet.email = GooglePlus.Instance.AccountID;
        packet.googleID = GooglePlus.Instance.UserID;
        packet.googleToken = GooglePlus.Instance.Token;
        packet.marketType = CommonNativeBinder.Instance.MarketType;
        packet.osType = CommonNativeBinder.Instance.OSType;
        // Remove(2) keeps only the first two characters of the language name, so English becomes
        // "En" and Korean becomes "Ko".
        packet.countryCode = Application.systemLanguage.ToString().Remove(2);
        packet.dllMD5 = MD5Encode.MD5String(openDllMD5);
        packet.sid = 0;
        packet.platformID = Weldato.Instance.PlatForm;

        // Any character outside a-z, A-Z and 0-9 is stripped, so a model string "iPhone 6,1"
        // becomes "iPhone61".
        string deviceModel = Regex.Replace(SystemInfo.deviceModel, "[^a-zA-Z0-9]", "");
        packet.deviceInfo = deviceModel;

        MRNetwork.GameServer.SendLogin(packet);
    }

    private static void OnRecvLogin(PKT_MR_SC_LOGIN packet)
    {
        UserData.Instance.Gold = packet.gold;
        UserData.Instance.Cubic = packet.cubic;
        UserData.Instance.Social = packet.socialPoint;

        UserData.Instance.EP = packet.ep;
        // Each timer gets the local clock and the server's seconds-left count, so the
        // next-regeneration times follow the device clock rather than serverTime.
        UserData.Instance.SetNextEPTime(System.DateTime.Now, packet.epLeftSec);

        UserData.Instance.BP = packet.bp;
        UserData.Instance.SetNextBPTime(System.DateTime.Now, packet.bpLeftSec);

        UserData.Instance.RP = packet.rp;
        UserData.Instance.SetNextRPTime(System.DateTime.Now, packet.rpLeftSec);

        UserData.Instance.Nickname = packet.NickName;

        // Any nonzero flag from the server counts as true.
        UserData.Instance.IsReview = packet.review == 0 ? false : true;
        UserData.Instance.IsPostExists = packet.postExists == 0 ? false : true;

        UserData.Instance.VipGrade = packet.vipGrade;
        UserData.Instance.VipPoint = packet.vipPoint;

        // The Google account ID becomes the user's ID here and is also what gets saved locally
        // below.
        UserData.Instance.ID = GooglePlus.Instance.AccountID;

        MRTimer.Instance.SetLoginTime(packet.serverTime);

        // save the current id & login mode.
        LocalSaveData.Instance.loginMode = LoginMode.GooglePlus;
        LocalSaveData.Instance.id = GooglePlus.Instance.AccountID;
        LocalSaveData.Save();
     
        // The indicator is closed and the session ended before the callback runs, so the callback
        // may start a new request.
        UIManager.Instance.CloseActivityIndicator();
        MRNetwork.GameServer.Disconnect();
        if (s_doneCallback != null)
        {
            s_doneCallback();
            s_doneCallback = null;
        }
        
    }

    /// <summary>
    /// Holds the ID of the last pushed achievement until its result arrives; a second push before
    /// that replaces it.
    /// </summary>
    private static string s_achievement = "";

    #region Google Games

    public static void OpenAchievement()
    {
        // The Google Games calls are skipped silently unless the saved login mode is GooglePlus,
        // so no indicator opens in that case.
        if (LoginMode.GooglePlus != LocalSaveData.Instance.loginMode)
            return;

        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestOpenAchievement(OnRecvGoogleGamesResult);
    }

    public static void OpenLeaderBoard(string leaderboardID)
    {
        if (LoginMode.GooglePlus != LocalSaveData.Instance.loginMode)
            return;

        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestOpenLeaderboard(OnRecvGoogleGamesResult, leaderboardID);
    }

    public static void PushAchievement(string achievementID)
    {
        // 구글 플러스 로그인시만 전달
        if (LoginMode.GooglePlus != LocalSaveData.Instance.loginMode) 
            return;

        s_achievement = achievementID;


        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestPushAchievement(OnRecvAchievement, achievementID);
    }

    public static void SummitScore(string leaderBoardID, int score)
    {
        // 구글 플러스 로그인시만 전달
        if (LoginMode.GooglePlus != LocalSaveData.Instance.loginMode)
            return;

        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestSummitScore(OnRecvSummitScore, leaderBoardID, score);
    }

    private static void OnRecvGoogleGamesResult(bool isSuccess, string resultCode)
    {
        UIManager.Instance.CloseActivityIndicator();
    }

    private static void OnRecvAchievement(bool isSuccess, string resultCode)
    {
        UIManager.Instance.CloseActivityIndicator();

        // The achievement is recorded locally only when the push succeeded and an ID was stored.
        if (isSuccess && !string.IsNullOrEmpty(s_achievement))
        {
            LocalSaveData.Instance.achievements.Add(s_achievement);
            LocalSaveData.Save();
        }
    }

    private static void OnRecvSummitScore(bool isSuccess, string resultCode)
    {
        UIManager.Instance.CloseActivityIndicator();
    }

    /// <summary>
    /// Unlike the other Google Games calls, the revoke request is sent whatever the saved login
    /// mode is, and LocalSaveData is not changed.
    /// </summary>
    public static void LogoutGooglePlus()
    {
        UIManager.Instance.OpenActivityIndicator();
        GooglePlus.Instance.RequestRevoke(OnLogoutResult);
    }

    private static void OnLogoutResult(bool isSuccess, string resultCode)
    {
        UIManager.Instance.CloseActivityIndicator();
    }

    #endregion
}
