/*
 * Requests the world raid list and starts raid battles over short game-server connections,
 * updating the user's gold, RP and social points and the shared RaidDatas from the replies. Each
 * public method stores its callbacks, opens the activity indicator and connects; the connect
 * handler sends the request and the reply handler closes the indicator and the session before
 * acting on the result. Both flows share s_doneCallback1, so starting one while the other is
 * pending replaces its callback.
 */
using UnityEngine;

using Shared.Helper;
using SharedEngine.Network;
using SharedEngine.UI;

public static class RaidInfo
{
    /// <summary>
    /// The first callback receives the done callback of Request or the success callback of
    /// RequestRaidStart; the second is used only for a failed battle start.
    /// </summary>
    private static PacketCallback
        s_doneCallback1 = null,
        s_doneCallback2 = null;
    private static bool s_isManualRefresh = false;
    public static void Request(PacketCallback doneCallback, bool isManualRefresh)
    {
        s_doneCallback1 = doneCallback;
        s_isManualRefresh = isManualRefresh;


        UIManager.Instance.OpenActivityIndicator();

        MRNetwork.GameServer.Connect(OnReqRaidList);
    }

    private static void OnReqRaidList(uint session)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_WORLD_RAID_LIST>(OnRecvRaidList);
        
        PKT_MR_CS_WORLD_RAID_LIST packet = new PKT_MR_CS_WORLD_RAID_LIST();
        packet.manualRefresh = s_isManualRefresh;
        MRNetwork.GameServer.Send(packet);
    }

    private static void OnRecvRaidList(PKT_MR_SC_WORLD_RAID_LIST packet)
    {
        UIManager.Instance.CloseActivityIndicator();
        MRNetwork.GameServer.Disconnect();

        // The server sends the next auto-refresh time as six numbers, used in order as year,
        // month, day, hour, minute and second.
        System.DateTime date = new System.DateTime(
            (int)packet.nextAutoRefreshTime[0],
            (int)packet.nextAutoRefreshTime[1],
            (int)packet.nextAutoRefreshTime[2],
            (int)packet.nextAutoRefreshTime[3],
            (int)packet.nextAutoRefreshTime[4],
            (int)packet.nextAutoRefreshTime[5]);

        // This is set before the result is checked, so every reply updates the refresh time.
        SingleTon<RaidDatas>.Instance.NextAutoRefreshTime = MRUtil.AddSeconds(date, 5);

        // These four results all carry a usable list and gold value; any other result leaves gold
        // and the raid list unchanged, but the callback still runs.
        switch ( packet.result )
        {
            case MR.WorldRaidListResult.Success:
            case MR.WorldRaidListResult.NoRaidBoss:
            case MR.WorldRaidListResult.YourLVShort:
            case MR.WorldRaidListResult.OverSocialPointLimit:
                Debug.Log("Raid Count : " + packet.list.Length);
                UserData.Instance.Gold = packet.remainingGold;
                SingleTon<RaidDatas>.Instance.SetRaidDatas(packet.list);
                break;
        }
        if (s_doneCallback1 != null)
        {
            s_doneCallback1();
            s_doneCallback1 = null;
        }
    }
    public static void RequestRaidStart(PacketCallback successCallback, PacketCallback failedCallback)
    {
        s_doneCallback1 = successCallback;
        s_doneCallback2 = failedCallback;

        UIManager.Instance.OpenActivityIndicator();

        MRNetwork.GameServer.Connect(OnReqRaidStart);
    }

    private static void OnReqRaidStart(uint session)
    {
        MRNetwork.GameServer.RegisterPacketProcessor<PKT_MR_SC_WORLD_RAID_BATTLE_START>(OnRecvRaidStart);
        PKT_MR_CS_WORLD_RAID_BATTLE_START packet = new PKT_MR_CS_WORLD_RAID_BATTLE_START();

        // Uses the raid chosen in GlobalData and the cost of the starting item chosen in PlayData
        // at the moment of connection.
        packet.bossUID = GlobalData.SelectedRaidData.UID;
        packet.m_startingItemCost = MRUtil.GetStartingItemCost(PlayData.RaidStartingItem);
        MRNetwork.GameServer.Send(packet);
    }

    private static void OnRecvRaidStart(PKT_MR_SC_WORLD_RAID_BATTLE_START packet)
    {
        UIManager.Instance.CloseActivityIndicator();
        MRNetwork.GameServer.Disconnect();

        if ( packet.result == MR.WorldRaidBattleStartResult.Success )
        {
            UserData.Instance.Social = packet.currentSocialPoint;
            UserData.Instance.Gold = packet.remainingGold;
            UserData.Instance.RP = packet.remainingRP;
            UserData.Instance.SetNextRPTime(System.DateTime.Now, packet.remainingRPSeconds);
            
           
            // The boss UID becomes the stage key for the battle that the success callback is
            // expected to start.
            PlayData.StageKey = packet.bossUID;
            if ( s_doneCallback1 != null)
            {
                s_doneCallback1();
            }
        }
        else
        {
            MR.WorldRaidBattleStartResult result = packet.result;

            // Results not listed here show no message, but the failure callback still runs.
            switch (result)
            {
                case MR.WorldRaidBattleStartResult.NoSocialPoint:
                case MR.WorldRaidBattleStartResult.CoinShort:
                case MR.WorldRaidBattleStartResult.YourLVShort:
                case MR.WorldRaidBattleStartResult.RaidListFirst:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406);
                    break;
                case MR.WorldRaidBattleStartResult.NotProperUseItemType:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 468);
                    break;
                case MR.WorldRaidBattleStartResult.OverSocialPointLimit:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 467);
                    break;
                case MR.WorldRaidBattleStartResult.BossRemainHPRatioShort:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 724);
                    // These four boss-state results drop the selected raid from RaidDatas so it no
                    // longer appears in the local list.
                    SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
                    break;
                case MR.WorldRaidBattleStartResult.BossAlreadyDie:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 464);
                    SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
                    break;
                case MR.WorldRaidBattleStartResult.BossBattleClosed:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 463);
                    SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
                    break;
                case MR.WorldRaidBattleStartResult.BossReady:
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 723);
                    SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
                    break;
            }
            if (s_doneCallback2 != null)
            {
                s_doneCallback2();
            }
        }
        // Both callbacks are cleared whatever the result, so each RequestRaidStart needs its own.
        s_doneCallback1 = null;
        s_doneCallback2 = null;
    }
}
