/*
 * Logs in to the game server with the ID and password held in UserData, loads the player's state
 * from the reply and saves the ID, password and login mode locally. Request stores the callback
 * and connects, the connect handler builds and sends the login packet, and the reply handler fills
 * UserData, saves, closes the session and calls back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Shared.Security;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.Security;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.NativeBinder;

internal static class WeldatoLogin
{
    private static PacketCallback s_doneCallback = null;

    public static void Request(PacketCallback doneCallback)
    {
        s_doneCallback = doneCallback;

        UIManager.Instance.OpenActivityIndicator();

        MRNetwork.GameServer.Connect(OnReqLogin);
    }

    private static void OnReqLogin(uint session)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_LOGIN>(OnRecvLogin);

        PKT_MR_CS_LOGIN_WELDATO packet = new PKT_MR_CS_LOGIN_WELDATO();

        byte[] openDllMD5 = null;
        SecurityManager.Instance.RetrieveMD5Code(out openDllMD5);

        MRProtocol_CS.ResetUserKey();
        packet.id = UserData.Instance.ID;
        // The credentials are read from UserData when the connection opens, so they must be set
        // before Request is called.
        packet.pw = UserData.Instance.Password;
        packet.marketType = CommonNativeBinder.Instance.MarketType;
        packet.osType = CommonNativeBinder.Instance.OSType;
        packet.countryCode = Application.systemLanguage.ToString().Remove(2);
        packet.dllMD5 = MD5Encode.MD5String(openDllMD5);
        packet.sid = 0;
        packet.platformID = Weldato.Instance.PlatForm;

        // 게스트인 경우 모든 기기에서 접속해도 유일성을 보장하기 위한 것이므로
        // 디바이스가 바뀌면 다른 유저로 보이도록 한다.
        if(LocalSaveData.Instance.loginMode == LoginMode.Guest)
        {
            // The device identifier is hashed and sent as a string, and only while the saved login
            // mode is Guest; OnRecvLogin then saves Weldato as the mode.
            byte[] id = MD5Encode.GetMD5Hash(SystemInfo.deviceUniqueIdentifier);
            packet.deviceMD5 = MD5Encode.MD5String(id);
        }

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
        UserData.Instance.SetNextEPTime(System.DateTime.Now, packet.epLeftSec);

        UserData.Instance.BP = packet.bp;
        UserData.Instance.SetNextBPTime(System.DateTime.Now, packet.bpLeftSec);

        UserData.Instance.RP = packet.rp;
        UserData.Instance.SetNextRPTime(System.DateTime.Now, packet.rpLeftSec);

        UserData.Instance.Nickname = packet.NickName;

        UserData.Instance.IsReview = packet.review == 0 ? false : true;
        UserData.Instance.IsPostExists = packet.postExists == 0 ? false : true;

        UserData.Instance.VipGrade = packet.vipGrade;
        UserData.Instance.VipPoint = packet.vipPoint;

        MRTimer.Instance.SetLoginTime(packet.serverTime);

        // save the current id & login mode.
        LocalSaveData.Instance.id = UserData.Instance.ID;
        // The password is saved locally together with the ID.
        LocalSaveData.Instance.password = UserData.Instance.Password;
        LocalSaveData.Instance.loginMode = LoginMode.Weldato;

        LocalSaveData.Save();
        UIManager.Instance.CloseActivityIndicator();
        MRNetwork.GameServer.Disconnect();
        // The callback runs only after the data is saved and the session is ended, and is cleared
        // so the next Request needs its own.
        if (s_doneCallback != null)
        {
            s_doneCallback();
            s_doneCallback = null;
        }
    }
}
