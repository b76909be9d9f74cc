/*
 * Fetches the friend list in one connect, send and receive round trip: Request saves the callback
 * and opens the activity indicator, the connect handler registers the reply handler before sending
 * the request, and the reply disconnects, closes the indicator and stores the list in UserData's
 * friend data.
 */
using Network;
using SharedEngine.Network;
using Shared.Helper;
using SharedEngine.UI;
using UnityEngine;

public class FriendInfo
{
    private static PacketCallback s_doneRecvCallback;

    public static void Request(PacketCallback doneCallback)
    {
        Debug.Log("RequestFriendInfo");
        s_doneRecvCallback = doneCallback;

        UIManager.Instance.OpenActivityIndicator();
        MRNetwork.GameServer.Connect(OnReqFriendInfo);
    }

    private static void OnReqFriendInfo(System.UInt32 session)
    {
        Debug.Log("OnReqFriendInfo");

        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_FRIEND_LIST>(OnRecvFriendInfo);

        PKT_MR_CS_FRIEND_LIST send = new PKT_MR_CS_FRIEND_LIST();
        MRNetwork.GameServer.Send(send);
    }

    private static void OnRecvFriendInfo(PKT_MR_SC_FRIEND_LIST packet)
    {
        Debug.Log("OnRecvFriendInfo");

        MRNetwork.GameServer.Disconnect();
        UIManager.Instance.CloseActivityIndicator();

        SingleTon<UserData>.Instance.Friend.SetFriendDatas(packet.friendList);
        if(null != s_doneRecvCallback)
            s_doneRecvCallback();

        // Cleared after the call so that a later stray reply does not fire an old callback again.
        s_doneRecvCallback = null;
    }
}
