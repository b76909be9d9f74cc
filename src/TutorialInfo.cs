/*
 * Fetches the tutorial info over one game-server connection, stores the whole reply in GlobalData
 * and then calls back. The indicator stays open from Request until the reply arrives.
 */
using UnityEngine;

using SharedEngine.Network;
using SharedEngine.UI;

internal static class TutorialInfo
{
    private static PacketCallback s_doneCallback = null;

    public static void Request(PacketCallback doneCallback)
    {
        s_doneCallback = doneCallback;

        UIManager.Instance.OpenActivityIndicator();

        MRNetwork.GameServer.Connect(OnReqTutorialInfo);
    }

    private static void OnReqTutorialInfo(uint sessionID)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_TUTORIAL_INFO>(OnRecvTutorialInfo);

        PKT_MR_CS_TUTORIAL_INFO packet = new PKT_MR_CS_TUTORIAL_INFO();
        MRNetwork.GameServer.Send(packet);
    }
    
    private static void OnRecvTutorialInfo(PKT_MR_SC_TUTORIAL_INFO packet)
    {
        // The packet object itself is kept, so later code reads its fields from
        // GlobalData.TutorialInfo.
        GlobalData.TutorialInfo = packet;

        MRNetwork.GameServer.Disconnect();
        UIManager.Instance.CloseActivityIndicator();
        s_doneCallback();
        s_doneCallback = null;
    }
}
