/*
 * Runs the client side of the game-server link as a queue that has one request in flight at a
 * time. Callers append requests with Enqueue, only the head of m_sendPacketList is sent, and
 * OnReceive decodes each framed reply through the ID tables that OnPostStart fills. OnProcPacket
 * then invokes the registered handler, fires the pending callbacks when the reply answers the last
 * queued request, removes the head and sends the next one. Handlers copy reply fields into shared
 * state such as UserData, MRResult, GlobalData and PlayData, open dialogs or loading frames, and
 * often enqueue follow-up requests that run after the current head. A DISCONNECT reply skips this
 * bookkeeping and goes to OnDisconnect, which retries login, resets the queue or shows a dialog
 * that quits.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.UI;
using Shared.Helper;
using Shared.Data;
using MR;
using Network;
using SharedEngine.Network;
using Shared.UnityDebug;
using SharedEngine.NativeBinder;

/// <summary>
/// Connect, Send, Disconnect, ConnectState, m_serverInfo, m_key and m_iv are inherited from
/// NetworkComponent. This sealed class adds the request queue, the ID-to-type and ID-to-handler
/// tables, and one handler per reply type, and it overrides OnReceive, OnPostStart,
/// OnConnectTimeOut and OnDisconnectWhenConnected.
/// </summary>
public sealed class GameServer : NetworkComponent
{
    /// <summary>
    /// Seconds (10 minutes) of silence after which a platform FORCEPLAY note re-logs in instead of
    /// quitting. It is compared against realtimeSinceStartup differences.
    /// </summary>
    public const float DuplicateLogin = 600F;

    /// <summary>
    /// DISCONNECT note codes, named after the request they answer. FORCEPLAY (104) and
    /// LOCALCODE_INCOMPATIBLE (110) are the codes the legacy MRGameServer handled the same way. The
    /// tree holds no table for the others, so they sit above every code in use and match no note
    /// (it falls to PrintDisconnectNote) until the server's values are filled in.
    /// </summary>
    private enum SC_LOGIN_PLATFORM { FORCEPLAY = 104, LOCALCODE_INCOMPATIBLE = 110, OUT_OF_VERSION = 0xFFF0, MIGRATION, SUMMARY, MemberCancelRequest }
    /// <summary>
    /// Compared only with the note field of a DISCONNECT reply, inside the forced-login branch of
    /// OnDisconnect. No reply handler reads it.
    /// </summary>
    private enum SC_LOGIN { FORCEPLAY = 104 }
    /// <summary>
    /// Matched together with the PAY_PLATFORM protocol in OnDisconnect, where it starts a login
    /// retry that is limited by Selected.RetryVerifyLogin.
    /// </summary>
    private enum SC_PAY_PLATFORM { RESULT_RECEIPT_VERIFY_FAIL = 0xFFF8 }
    /// <summary>
    /// Matched in the last switch of OnDisconnect. That switch is reached only for protocols other
    /// than LOGIN, LOGIN_PLATFORM and 93, after the payment, version and forced-login checks have
    /// failed. Its dialog quits the game.
    /// </summary>
    private enum SC_USER_INFO { GAME_MASTER_ONLY = 0xFFF9 }

    /// <summary>
    /// The request currently sent and awaiting its reply. It is null between replies until the next
    /// send picks the queue head.
    /// </summary>
    private MRProtocol      m_lastPacket;
    /// <summary>
    /// Backing field for IsKeepAlive, false by default. When true, OnProcPacket leaves the
    /// connection open after the last reply, and Enqueue sends over the open connection instead of
    /// reconnecting. When false, every batch opens and closes its own connection.
    /// </summary>
    private bool            m_isKeepAlive = false;
    /// <summary>
    /// Set by OnDisconnect and cleared by OnUserConnected. While it is true, OnApplicationPause
    /// returns at once, so a pause cannot disconnect and a resume cannot reconnect while a
    /// disconnect dialog is showing.
    /// </summary>
    private bool            m_isViewDisconnectNote;
    /// <summary>
    /// Holds Time.realtimeSinceStartup from the last non-disconnect reply, written in OnProcPacket.
    /// OnDisconnect subtracts it from the current time in the forced-login branch, and it reads 0
    /// as no reply received yet.
    /// </summary>
    private float           m_lastReceivedTime = 0F;

    /// <summary>
    /// Handlers are stored as the base Delegate type because each one takes a different packet
    /// class. OnProcPacket calls them through DynamicInvoke, which checks the argument type at run
    /// time rather than at compile time.
    /// </summary>
    private Dictionary<ushort, Delegate> m_packetFuncMap = new Dictionary<ushort, Delegate>();
    /// <summary>
    /// Packet class per reply ID. OnReceive creates an empty instance of this type with Activator
    /// and lets it decode itself, so the ID alone decides how the rest of the bytes are read.
    /// </summary>
    private Dictionary<ushort, Type> m_packetMap = new Dictionary<ushort, Type>();
    //전송해야 할 패킷 목록이다.
    private List<MRProtocol> m_sendPacketList = new List<MRProtocol>();
    /// <summary>
    /// Callbacks that run once the queue reaches its last reply. They are cleared when they fire
    /// and by ResetQueue.
    /// </summary>
    private List<Action> m_actionList = new List<Action>();

    /// <summary>
    /// Only Success updates the selected raid. Other results are stored in MRResult and nothing
    /// else changes.
    /// </summary>
    private static void OnWorldRaidInfo(PKT_MR_SC_WORLD_RAID_INFO packet)
    {
        // Stored before the switch, so every result, not just Success, is visible to code that
        // reads MRResult.WorldRaidInfoResult after this reply.
        MRResult.WorldRaidInfoResult = packet.result;

        switch (packet.result)
        {
        case WorldRaidInfoResult.Success:
            {
                // Success writes into GlobalData.SelectedRaidData without creating it, so a raid
                // must already be selected when this reply arrives. OnStageEnd is one place that
                // sets it, and it can also set it to null.
                GlobalData.SelectedRaidData.SetRewardDatas(packet.worldRaidRewardList);
                GlobalData.SelectedRaidData.SetRecordDatas(packet.battleRecordList);

                // The player's own damage is found by matching nicknames in the record list. If
                // the player has no record, the damage is 0.
                WorldRaidBattleRecord bw = Array.Find(packet.battleRecordList, rhs => rhs.nickName == SingleTon<UserData>.Instance.Nickname);
                GlobalData.SelectedRaidMyDamage = (bw == null) ? 0 : bw.score;

                // CurrentHP is overwritten with the server's value. UpdateLeftTime runs only after
                // the rewards, records, damage and HP are all in place.
                GlobalData.SelectedRaidData.CurrentHP = packet.bossCurrentHP;

                GlobalData.SelectedRaidData.UpdateLeftTime();
                break;
            }
        }
    }

    private void OnUpdatePartTimeGold(PKT_MR_SC_UPDATE_PART_TIME_GOLD packet)
    {
        // The part-time entry is found by the ID in the reply and used directly, so the ID must be
        // one that PartTime already holds, as filled by OnPartTimeList. Gold is replaced and the
        // countdown restarts from goldLeftSec.
        PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(packet.partTimeGoldInfo.id);
        partTimeData.Gold = packet.partTimeGoldInfo.gold;
        partTimeData.SetGoldLeftSecond(packet.partTimeGoldInfo.goldLeftSec);
    }

    private void OnShopBuy(PKT_MR_SC_SHOP_BUY packet)
    {
        // The buy type names the currency that paid. MRUtil maps it to an item type, and SetData
        // overwrites that balance with remainingValue, so the client takes the server's total
        // instead of subtracting a price itself.
        ItemType buyItemType = MRUtil.GetItemTypeFromBuyType(packet.buyType);
        SingleTon<UserData>.Instance.SetData(buyItemType, packet.remainingValue);

        // A second SetData replaces the count of the bought item type with currentItemCount. For
        // example, a purchase paid with cubic first writes the remaining cubic and then the new
        // count of the bought item.
        SingleTon<UserData>.Instance.SetData(packet.itemType, packet.currentItemCount);

        UIManager.Instance.OpenInstantMessageBox(435);
        UIManager.Instance.CloseLastLayer();
    }

    private static void OnPvpNormalRanking(PKT_MR_SC_PVP_NORMAL_RANKING packet)
    {
        // The rankings are replaced first, and then the PvpNormalRanking entry of MRUpdateTime is
        // stamped. Several list handlers here use the same order, so the stamp moves only after
        // the data is stored.
        SingleTon<PVPRanking>.Instance.SetDatas(packet.rankingInfoList);
        SingleTon<MRUpdateTime>.Instance[InfoType.PvpNormalRanking].UpdateLastTime();
    }

    /// <summary>
    /// notOpened shows a notice. Otherwise BP and the rival are stored and the colosseum scene
    /// starts loading.
    /// </summary>
    private static void OnPvpEventBattleStart(PKT_MR_SC_PVP_EVENT_BATTLE_START packet)
    {
        // notOpened false means the event is running. The true branch shows notice 513, the same
        // string that OnPvpEventRankingList and OnPvpEventBattleEnd show when the event is not
        // open.
        if (false == packet.notOpened)
        {
            //추가 된 초이스데이터에 필요한 정보
            SingleTon<UserData>.Instance.BP = packet.bp;
            // BP and its refill timer come from the reply. The timer receives the local
            // DateTime.Now together with bpLeftSeconds, not MRTimer's server time.
            SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSeconds);

            SingleTon<ColosseumData>.Instance.EnemyNickname = packet.rivalNickName;
            SingleTon<ColosseumData>.Instance.EnemyScore = packet.rivalScore;
            // The rival deck is built inside ColosseumData from the card list and then read back
            // into PlayData.EnemyDeck, so both hold the rival set by this reply.
            SingleTon<ColosseumData>.Instance.SetEnemyDeck(packet.rivalCardList);
            PlayData.EnemyDeck = SingleTon<ColosseumData>.Instance.EnemyDeck;

            // Both UILoading fields are set before OpenLoadingFrame is called. The scene name is
            // looked up in ColosseumTable by the colosseum's current Element.
            UILoading.NextTransition = "Colosseum";
            UILoading.NextSceneName = ColosseumTable.GetSceneName(SingleTon<ColosseumData>.Instance.Element);

            UIManager.Instance.OpenLoadingFrame();
        }
        else
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 513, MessageBoxIcon.Notice);
        }
    }

    private void OnAcceptPostAll(PKT_MR_SC_ACCEPT_POST_ALL packet)
    {
        // Every currency balance is replaced with the server's total rather than increased by the
        // post contents. The three refill timers restart from the local clock and the seconds
        // left.
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.RP = packet.rp;

        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);
        // VIP grade and points are replaced here too, as in OnAcceptPost.
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        UIManager.Instance.OpenInstantMessageBox(331);

        // Rewards can advance missions, so mission info is requested again. This request joins the
        // queue behind the current reply.
        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private static void OnPayIos(PKT_MR_SC_PAY_IOS packet)
    {
        // Payment replies replace Cubic and the VIP values with server totals. Toast 444 is shown
        // by the iOS, T store, Naver and Olleh handlers. A mission refresh is queued by the iOS,
        // Google and platform handlers.
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        UIManager.Instance.OpenInstantMessageBox(444);

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private static void OnPayGoogle(PKT_MR_SC_PAY_GOOGLE packet)
    {
        // The Google handler shows no toast. It only updates the totals and queues a mission
        // refresh.
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    /// <summary>
    /// Registers mission message texts. The type of the last entry becomes the resume point. If it
    /// is below maxCount, the next batch is requested from that type.
    /// </summary>
    private void OnMissionTypeInfo(PKT_MR_SC_MiSSION_TYPE_INFO packet)
    {
        // An empty list leaves maxIndex at maxCount, which ends the paging.
        int maxIndex = packet.maxCount;
        // maxIndex ends as the type of the last entry, so entries must arrive in ascending type
        // order for the resume point to be right. For example, with maxCount 50 and a batch ending
        // at type 20, the next request asks from index 20. A batch ending at type 50 stops the
        // paging.
        foreach (MissionTypeInfo info in packet.missionTypeList)
        {
            MissionMessageMap.RegisterMessage(info.type, info.msg);
            maxIndex = (int)info.type;
        }

        if (maxIndex < packet.maxCount)
        {
            PKT_MR_CS_MiSSION_TYPE_INFO packet1 = new PKT_MR_CS_MiSSION_TYPE_INFO();
            // Cast to byte, so type values above 255 would wrap.
            packet1.index = (byte)maxIndex;

            MRProtocol[] packets = new MRProtocol[] { packet1 };
            MRNetwork.GameServer.Enqueue(packets);
        }
    }
    /// <summary>
    /// Guild replies follow two steps. GuildLocked resends the request with the value saved in MRResult
    /// before the first request. Only Success changes local guild state. Other results are logged
    /// and change nothing.
    /// </summary>
    private void OnGuildSkillUpgrade(PKT_MR_SC_GUILD_SKILL_UPGRADE packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.AlreadyMaxLevel:
            Log.Info("이미 스킬이 최대 레벨입니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.DBError:
            Log.Info("DB에러");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.GuildLocked:
            PKT_MR_CS_GUILD_SKILL_UPGRADE sendPacket = new PKT_MR_CS_GUILD_SKILL_UPGRADE();
            // The resend takes the skill ID from MRResult.GuildSkillID as it is now, not from this
            // reply, and clears nothing first.
            sendPacket.skillID = MRResult.GuildSkillID;

            // The resend joins the queue behind the current reply, so callbacks waiting on this
            // batch run after its Success reply.
            MRNetwork.GameServer.Enqueue(sendPacket);
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.InvalidSkillID:
            Log.Info("유효하지 않은 스킬아이디 입니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.NoAuth:
            Log.Info("인증실패");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.NotEnoughGold:
            Log.Info("골드가 충분하지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.NotEnoughGuildLevel:
            Log.Info("길드레벨이 충분하지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_SKILL_UPGRADE.Result.Success:
            // Success writes into UserData.Guild, so a guild object must already exist. Gold is
            // replaced with the guild's current gold, and only the upgraded skill gets its new
            // level.
            SingleTon<UserData>.Instance.Guild.Gold = packet.guildCurrentGold;
            SingleTon<UserData>.Instance.Guild.UpdateSkillLevel(packet.guildSkillID, packet.guildSkillLevel);
            break;

        default:
            break;
        }
    }

    private void OnExtractGemList(PKT_MR_SC_EXTRACT_GEM_LIST packet)
    {
        GlobalData.ExtractGems = packet.extractGemList;
    }

    private void OnGameNotice(PKT_MR_SC_GAME_NOTICE packet)
    {
        // Clear runs before SetNoticeMessage, so lines from an earlier notice do not remain when
        // the new list is shorter.
        SingleTon<Notice>.Instance.Clear();
        SingleTon<Notice>.Instance.SetNoticeMessage(packet.lineList);
        SingleTon<MRUpdateTime>.Instance[InfoType.Notice].UpdateLastTime();
    }

    private void OnAccepDirecttMissionReward(PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD packet)
    {
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.RP = packet.rp;

        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);

        MRResult.AcceptedMissionRewardItem = null;
        // The reward item, if any, is added to the inventory of its type and kept in
        // MRResult.AcceptedMissionRewardItem. For any other item type it stays null, as set just
        // above. Gems pass true as the last argument, while characters and cardmons pass false.
        switch (packet.itemType)
        {
        case ItemType.Character:
            MRResult.AcceptedMissionRewardItem = SingleTon<UserData>.Instance.AddCharacter(packet.itemUID, packet.itemID, false) as CharacterData;
            break;
        case ItemType.Cardmon:
            MRResult.AcceptedMissionRewardItem = SingleTon<UserData>.Instance.AddCardmon(packet.itemUID, packet.itemID, false) as CardmonData;
            break;
        case ItemType.Gem:
            MRResult.AcceptedMissionRewardItem = SingleTon<UserData>.Instance.AddGem(packet.itemUID, packet.itemID, true) as GemData;
            break;
        }

        // A mission refresh is queued after the balances are set. Its reply comes after the
        // current one, so OnMissionInfo runs later in the same batch.
        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private static void OnWorldBossRewardInfo(PKT_MR_SC_WORLDBOSS_REWARDINFO packet)
    {
        SingleTon<WorldBossReward>.Instance.SetDatas(packet.rewards);
    }

    private void OnGemInfo(PKT_MR_SC_GEM_INFO packet)
    {
        // The gem inventory is cleared and rebuilt from the full list, so a gem missing from the
        // reply disappears locally.
        SingleTon<UserData>.Instance.GemInven.ClearItem();
        SingleTon<UserData>.Instance.AddGem(packet.gems);
    }

    private void OnFriendDelete(PKT_MR_SC_FRIEND_DELETE packet)
    {
        switch (packet.result)
        {
        case FriendDeleteResult.Success:
            // Success removes the friend by the nickname in the reply and shows toast 410, the
            // same toast the MaxDeleteFriendCount case uses.
            SingleTon<UserData>.Instance.Friend.RemoveFriend(packet.friendNickName, true);
            UIManager.Instance.OpenInstantMessageBox(410);
            break;

        case FriendDeleteResult.NotExistFriendInfo:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case FriendDeleteResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 411, MessageBoxIcon.Notice);
            break;

        // MaxDeleteFriendCount removes the nickname saved in MRResult when the request was made, not a name
        // from the packet.
        case FriendDeleteResult.MaxDeleteFriendCount:
            SingleTon<UserData>.Instance.Friend.RemoveFriend(MRResult.LastDeleteFriendNickname, true);
            UIManager.Instance.OpenInstantMessageBox(410);
            break;
        }
    }

    private void OnEnchantGemInfo(PKT_MR_SC_ENCHANT_GEM_INFO packet)
    {
        // Rates and prices are stored side by side in MRResult. Nothing else changes for this
        // reply.
        MRResult.EnchantGemRates = packet.rates;
        MRResult.EnchantGemPrices = packet.prices;
    }

    private void OnDeleteNote(PKT_MR_SC_DELETE_NOTE packet)
    {
        // A failed delete returns without touching the note list and without showing anything.
        if (!packet.success)
            return;

        SingleTon<UserData>.Instance.Note.RemoveData(packet.noteKey, true);
    }

    private void OnAcceptPartTimeGold(PKT_MR_SC_ACCEPT_PART_TIME_GOLD packet)
    {
        // User gold is replaced, and then the one part-time slot's gold and countdown, before
        // toast 446 opens.
        SingleTon<UserData>.Instance.Gold = packet.userGold;
        PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(packet.partTimeGoldInfo.id);
        partTimeData.Gold = packet.partTimeGoldInfo.gold;
        partTimeData.SetGoldLeftSecond(packet.partTimeGoldInfo.goldLeftSec);

        UIManager.Instance.OpenInstantMessageBox(446);
    }

    private void OnUpdateEPBP(PKT_MR_SC_UPDATE_EP_BP packet)
    {
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);

        SingleTon<MRUpdateTime>.Instance[InfoType.UpdateEPBP].UpdateLastTime();
    }

    private void OnReview(PKT_MR_SC_REVIEW packet)
    {
        // IsReview takes the packet's success flag. The market URL from the patch config opens
        // whatever that flag is.
        SingleTon<UserData>.Instance.IsReview = packet.success;
        Application.OpenURL(SingleTon<SharedEngine.Patch.Patch>.Instance.MarketConfig.marketUrl);
    }

    private static void OnPayOlleh(PKT_MR_SC_PAY_KT_OLLEH packet)
    {
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        UIManager.Instance.OpenInstantMessageBox(444);
    }

    private void OnFriendRequest(PKT_MR_SC_FRIEND_REQUEST packet)
    {
        switch (packet.result)
        {
        // A successful request moves the player from candidates to sent invites. String 404 is
        // formatted with the nickname.
        case FriendRequestResult.Success:
            // The lookup guards the removal, so a player who is not in the candidate list is still
            // added to sent invites.
            if (SingleTon<UserData>.Instance.Friend.FindCandidateFriend(packet.friendInfo.nickName) != null)
            {
                SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(packet.friendInfo.nickName, true);
            }

            string rText = string.Empty;
            // StringTable writes the text into rText by reference. string.Format then throws a
            // FormatException if that text holds a placeholder above {0}, because only one
            // argument is passed.
            StringTable.GetProperty(404, ref rText);
            rText = string.Format(rText, packet.friendInfo.nickName);
            // The formatted text goes into the FriendData that is added to the invite list, and
            // toast 403 follows.
            FriendData friend = new FriendData(packet.friendInfo, rText);
            SingleTon<UserData>.Instance.Friend.AddInviteFriend(friend, true);
            UIManager.Instance.OpenInstantMessageBox(403);
            break;

        case FriendRequestResult.MaxCountFriendListOfUser:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 405, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.AlreadyFriend:
            // These results name the candidate through MRResult.LastRequestFriendNickname, the
            // name saved when the request was built, rather than a field of the reply.
            SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(MRResult.LastRequestFriendNickname, true);
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 397, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.AlreadySentRequest:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 398, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.AlreadyReceivedRequest:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 487, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.MaxCountFriendListOfFriend:
            SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(MRResult.LastRequestFriendNickname, true);
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 399, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.MaxSentRequestCountOfUser:
            SingleTon<UserData>.Instance.Friend.RemoveCandidatedFriend(MRResult.LastRequestFriendNickname, true);
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 400, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.MaxReceivedRequestCountOfFriend:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 401, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.RecentlyDeletedFriend:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 499, MessageBoxIcon.Notice);
            break;

        case FriendRequestResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 402, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnFacebookFriendRewardInfo(PKT_MR_SC_FACEBOOK_FRIEND_REWARD_INFO packet)
    {
        SingleTon<FacebookReward>.Instance.SetDatas(packet.invitationRewards);
    }

    private void OnSendSocialPoint(PKT_MR_SC_SEND_SOCIAL_POINT packet)
    {
        switch (packet.result)
        {
        case SendSocialPointResult.Success:
            // FindFriend's result is used directly, so the friend must be in the local list when
            // this reply arrives.
            FriendData friendData = SingleTon<UserData>.Instance.Friend.FindFriend(packet.friendNickName);
            // The send time is stored as server time plus 1 minute.
            friendData.LastSocialSentTime = MRUtil.AddMinutes(SingleTon<MRTimer>.Instance.ServerTime, 1);

            string tmpString1 = string.Empty;
            // String 416 gets the friend's nickname through string.Format and is shown as a toast.
            // A mission refresh is queued afterwards.
            StringTable.GetProperty(416, ref tmpString1);
            tmpString1 = string.Format(tmpString1, packet.friendNickName);

            UIManager.Instance.OpenInstantMessageBox(tmpString1);

            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
            MRNetwork.GameServer.Enqueue(packets);
            break;

        case SendSocialPointResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 417, MessageBoxIcon.Notice);
            break;

        case SendSocialPointResult.SendCoolDownTime:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 418, MessageBoxIcon.Notice);
            break;

        case SendSocialPointResult.NotFriend:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnSellItems(PKT_MR_SC_SELL_ITEMS packet)
    {
        // Gold is replaced first. Only the inventory that matches itemType loses the listed UIDs,
        // and any other item type removes nothing. OnSell does the same for a single item.
        SingleTon<UserData>.Instance.Gold = packet.totalGold;
        switch (packet.itemType)
        {
        case ItemType.Character:
            SingleTon<UserData>.Instance.CharacterInven.RemoveItem(packet.deleteItemUIDList, true);
            break;
        case ItemType.Cardmon:
            SingleTon<UserData>.Instance.CardmonInven.RemoveItem(packet.deleteItemUIDList, true);
            break;
        case ItemType.Gem:
            SingleTon<UserData>.Instance.GemInven.RemoveItem(packet.deleteItemUIDList, true);
            break;
        }

        UIManager.Instance.OpenInstantMessageBox(297);
    }

    private void OnReinforceList(PKT_MR_SC_REINFORCE_LIST packet)
    {
        GlobalData.Reinforces = packet.reinforceInfoList;
    }

    private static void OnPvpEventNextInfo(PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO packet)
    {
        SingleTon<ColosseumData>.Instance.SetNextSeasonData(packet);
    }

    private static void OnPayNaver(PKT_MR_SC_PAY_NAVER packet)
    {
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        UIManager.Instance.OpenInstantMessageBox(444);
    }

    private void OnMissionInfo(PKT_MR_SC_MISSION_INFO packet)
    {
        SingleTon<Mission>.Instance.SetDatas(packet.missionList);
        SingleTon<MRUpdateTime>.Instance[InfoType.MissionInfo].UpdateLastTime();
    }

    private void OnGuildJoinRequestAccept(PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.DBError:
            Log.Info("DB에러");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.GuildLocked:
            PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT sendPacket1 = new PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT();
            sendPacket1.accpetUserNickname = MRResult.GuildJoinAcceptNickName;


            MRNetwork.GameServer.Enqueue(sendPacket1);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.MemberFull:
            Log.Info("멤버가 꽉찼습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.NoAuth:
            Log.Info("인증실패");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.NotExistsRequest:
            Log.Info("요청이 존재하지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result.Success:
            {
                // Success removes the request locally and queues a full guild info reload.
                // OnGuildInfo then updates the existing guild object in place.
                SingleTon<UserData>.Instance.Guild.RemoveJoinRequest(packet.acceptUserNickname);

                MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_GUILD_INFO() };
                MRNetwork.GameServer.Enqueue(packets);
            }
            break;
        }
    }

    private void OnGuildBanMember(PKT_MR_SC_GUILD_BAN_MEMBER packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.NotExistsMember:
            Log.Info("길드 마스터가 아니면 할 수 없는 요청입니다.");
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.CannotBanMyself:
            Log.Info("자기 자신을 짜를 수 없습니다.");
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.DBError:
            Log.Info("DB 에러");
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.GuildLocked:
            PKT_MR_CS_GUILD_BAN_MEMBER sendPacket1 = new PKT_MR_CS_GUILD_BAN_MEMBER();
            sendPacket1.memberNickname = MRResult.GuildBanMemberNickName;

            MRNetwork.GameServer.Enqueue(sendPacket1);
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.NotMaster:
            // NotMaster is the only failure here that is shown to the player. The other failures
            // only log.
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 752, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_BAN_MEMBER.Result.Success:
            // The member is removed locally, and the nickname is registered in StringMap under
            // "nickname" before toast 753 opens.
            SingleTon<UserData>.Instance.Guild.RemoveMember(packet.memberNickname);
            StringMap.RegisterString("nickname", packet.memberNickname);
            UIManager.Instance.OpenInstantMessageBox(753);
            break;
        }
    }

    /// <summary>
    /// Applies enchant info to gems and to socketed gems on characters and cardmons. Missing items,
    /// and sockets with GemID -1, are logged and skipped. Each affected actor is collected once so
    /// its battle status is recomputed a single time after all entries are applied.
    /// </summary>
    private void OnEnchantedGemInfo(PKT_MR_SC_ENCHANTED_GEM_INFO packet)
    {
        // For example, entries for slots 0 and 2 of the same character add that character once, so
        // its battle status is recomputed once, after both sockets are updated.
        List<ActorData> list = new List<ActorData>();

        foreach (MR.EnchantedGemInfo info in packet.enchantedGemInfo)
        {
            switch (info.type)
            {
            case ItemType.Gem:
                GemData gemData = SingleTon<UserData>.Instance.GemInven.GetItem(info.uid);
                // Log.Error receives the expected condition first and the message for the failing
                // case, so this message is about a missing gem.
                Log.Error(false == (null == gemData), "인챈트 정보에 있는 UID {0} 를 가진 보석이 없어요", info.uid);
                // continue inside the switch moves on to the next entry of the foreach and skips
                // the enchant call.
                if (null == gemData) continue;
                // Loose inventory gems only get the enchant ID. They are never added to the actor
                // list.
                gemData.AddEnchantedInfo(info.gemID);
                break;

            case ItemType.Character:
                CharacterData characterData = SingleTon<UserData>.Instance.CharacterInven.GetItem(info.uid);
                Log.Error(false == (null == characterData), "인챈트 정보에 있는 UID {0} 를 가진 캐릭터가 없어요", info.uid);
                if (null == characterData) continue;
                GemSocket gs = characterData.Gem.GetSocket(info.slot);
                Log.Error(false == (-1 == gs.GemID), "캐릭터 {0}의  잼 {1}번째 소캣은 열리지 않았는데 강화 정보를 세팅 하려 했어", info.uid, info.slot);
                if (-1 == gs.GemID) continue;
                gs.AddEnchantedInfo(info.gemID);
                if (false == list.Contains(characterData))
                {
                    list.Add(characterData);
                }
                break;

            case ItemType.Cardmon:
                CardmonData cardmonData = SingleTon<UserData>.Instance.CardmonInven.GetItem(info.uid);
                Log.Error(false == (null == cardmonData), "인챈트 정보에 있는 UID {0} 를 가진 카드몬 없어요", info.uid);
                // The cardmon case nests its checks instead of using continue. The effect is the
                // same as in the character case.
                if (null != cardmonData)
                {
                    GemSocket gs1 = cardmonData.Gem.GetSocket(info.slot);
                    Log.Error(false == (-1 == gs1.GemID), "캐릭터 {0}의  잼 {1}번째 소캣은 열리지 않았는데 강화 정보를 세팅 하려 했어", info.uid, info.slot);
                    if (-1 != gs1.GemID)
                    {
                        gs1.AddEnchantedInfo(info.gemID);
                        if (false == list.Contains(cardmonData))
                        {
                            list.Add(cardmonData);
                        }
                    }
                }
                break;
            }
        }

        foreach (ActorData actorData in list)
        {
            // UpdateBattleStatus runs only after every entry is applied, so an actor with several
            // changed sockets is recomputed with all of them.
            actorData.UpdateBattleStatus();
        }

        // Chapters are rebuilt from the stage table after the enchant info is applied.
        StageProperty[] properties = StageTable.GetProperties();

        SingleTon<Chapters>.Instance.Clear();
        foreach (StageProperty scp in properties) { SingleTon<Chapters>.Instance.AddStage(scp); }
    }

    private void OnFriendListRequestReceived(PKT_MR_SC_FRIEND_LIST_REQUEST_RECEIVED packet)
    {
        SingleTon<UserData>.Instance.Friend.SetInvitedList(packet.friendListRequestReceived);
    }

    private void OnFacebookFriendInvite(PKT_MR_SC_FACEBOOK_FRIEND_INVITE packet)
    {
        Log.Info("OnFacebookFriendInvite PostCount : " + packet.postCount);
        Log.Info("OnFacebookFriendInvite Success : " + packet.success);
        // Only a success value of exactly 1 counts. Any other value sets IsFBInviteSuccess to
        // false and shows toast 783.
        if (1 == packet.success)
        {
            MRResult.IsFBInviteSuccess = true;
            // The invite count is increased locally. OnFacebookFriendInvitedFBIDList overwrites it
            // with the list size when that list is loaded.
            ++SingleTon<FBFriends>.Instance.InviteCount;
            UIManager.Instance.OpenInstantMessageBox(343);
        }
        else
        {
            MRResult.IsFBInviteSuccess = false;
            UIManager.Instance.OpenInstantMessageBox(783);
        }
    }

    /// <summary>
    /// Material gems with UID 0 are empty entries and are not removed.
    /// </summary>
    private void OnEnchantGem(PKT_MR_SC_ENCHANT_GEM packet)
    {
        // Gold is replaced first. Materials are removed with false as the second argument, while
        // most single removals in this class pass true.
        SingleTon<UserData>.Instance.Gold = packet.gold;

        foreach (MR.Gem gem in packet.materialGem)
        {
            if (0 != gem.uid)
            {
                SingleTon<UserData>.Instance.GemInven.RemoveItem(gem.uid, false);
            }
        }

        // Whether the enchant succeeded and which ID was added are stored in MRResult. This
        // handler does not change the target gem itself.
        MRResult.IsSuccessEnchantGem = packet.success;
        MRResult.AddGemID = packet.addGemID;
    }

    private void OnCompositionList(PKT_MR_SC_COMPOSITION_LIST packet)
    {
        GlobalData.Compositions = packet.compositionInfoList;
    }

    private void OnBuyPartTimePlace(PKT_MR_SC_BUY_PART_TIME_PLACE packet)
    {
        PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(packet.partTImeID);
        // The slot opens first. The paying currency is then set from remainingValue through the
        // same buy-type mapping that OnShopBuy uses.
        partTimeData.OpenPartTimeSlot();

        ItemType payItemType = MRUtil.GetItemTypeFromBuyType(packet.buyType);
        SingleTon<UserData>.Instance.SetData(payItemType, packet.remainingValue);
    }

    private static void OnGuildDefenseOldRecord(PKT_MR_SC_GUILD_DEFENSE_OLD_RECORD packet)
    {
        SingleTon<GuildDefenseRecord>.Instance.SetPrevGuildRankingDatas(packet.guildRecordList);
        SingleTon<GuildDefenseRecord>.Instance.SetPrevMemberRankingDatas(packet.memberRecordList);
    }

    private void OnUpdateRP(PKT_MR_SC_UPDATE_RP packet)
    {
        SingleTon<UserData>.Instance.RP = packet.rp;
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);
    }

    private void OnRegisterPartTimeDeck(PKT_MR_SC_REGISTER_PART_TIME_DECK packet)
    {
        PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(packet.partTimeid);
        // Wage, gold, countdown and bonus come from the reply, and the deck slots are rebuilt
        // after them.
        partTimeData.Wage = packet.newWage;
        partTimeData.Gold = packet.gold;
        partTimeData.SetGoldLeftSecond(packet.goldLeftSec);

        partTimeData.SetBonus(packet.onBonus, packet.getBonusTime);

        // Packet slot i maps to deck slot i. For example, a three-entry deck with UIDs {11, 0, 12}
        // fills slots 0 and 2 and clears slot 1.
        for (int i = 0; i < packet.registeredDeck.Length; ++i)
        {
            MR.SlotInfo slotInfo = packet.registeredDeck[i];
            if (0 == slotInfo.itemuid)
            {
                partTimeData.Deck.SetDeckItem(i, null);
            }
            else
            {
                // Any item type other than character or cardmon leaves actorData null, so that
                // slot is set to null as well.
                ActorData actorData = null;
                if (ItemType.Character == slotInfo.itemType)
                {
                    actorData = SingleTon<UserData>.Instance.CharacterInven.GetItem(slotInfo.itemuid);
                }
                else if (ItemType.Cardmon == slotInfo.itemType)
                {
                    actorData = SingleTon<UserData>.Instance.CardmonInven.GetItem(slotInfo.itemuid);
                }

                partTimeData.Deck.SetDeckItem(i, actorData);
            }
        }
    }

    private void OnRefreshPost(PKT_MR_SC_REFRESH_POST packet)
    {
    }

    /// <summary>
    /// Gains are computed as the new total minus the old value. These lines must run before the
    /// totals are overwritten, or the gain would read 0.
    /// </summary>
    private static void OnPvpNormalEnd(PKT_MR_SC_PVP_NORMAL_END packet)
    {
        // For example, a stored score of 1200 and a packet score of 1250 give PvpAcquireScore 50.
        MRResult.PvpAcquireScore = packet.score - SingleTon<UserData>.Instance.PVPInfo.score;
        SingleTon<UserData>.Instance.PVPInfo.score = packet.score;
        // battleCount is taken from the reply, unlike OnPvpEventBattleEnd, which increments its
        // own count locally.
        SingleTon<UserData>.Instance.PVPInfo.battleCount = packet.battleCount;

        // Social points follow the same rule. With 300 held and a total of 320, the stored gain is
        // 20.
        MRResult.PvpAcquireSocialPoint = packet.totalSocialPoint - SingleTon<UserData>.Instance.Social;
        SingleTon<UserData>.Instance.Social = packet.totalSocialPoint;
    }

    private static void OnPvpEventRankingList(PKT_MR_SC_PVP_EVENT_RANKING_LIST packet)
    {
        if (packet.notOpened)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 513, MessageBoxIcon.Notice);
        }
        else
        {
            SingleTon<ColosseumData>.Instance.SetRankingDatas(packet.rankingList);
        }
    }

    private void OnGuildSetMark(PKT_MR_SC_GUILD_SET_MARK packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_SET_MARK.Result.Success:
            // The mark ID is turned into an image through GuildMarkTable before it is stored.
            // OnGuildInfo uses the same lookup.
            SingleTon<UserData>.Instance.Guild.Mark = GuildMarkTable.GetMarkImage(packet.mark);
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.GuildLocked:
            PKT_MR_CS_GUILD_SET_MARK sendPacket = new PKT_MR_CS_GUILD_SET_MARK();
            sendPacket.mark = MRResult.GuildMark;

            MRNetwork.GameServer.Enqueue(sendPacket);
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.NoAuth:
            Log.Info("인증 실패");
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.SameMark:
            Log.Info("같은 마크로 변경 하였습니다.");
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.InvalidMark:
            Log.Info("유효하지 않은 마크변경 입니다.");
            break;

        case PKT_MR_SC_GUILD_SET_MARK.Result.NotEnoughGuildLevel:
            Log.Info("길드 레벨이 충분하지 않습니다.");
            break;
        }
    }

    private void OnFriendListRecommanded(PKT_MR_SC_FRIEND_LIST_RECOMMENDED packet)
    {
        SingleTon<UserData>.Instance.Friend.SetCandidateFriends(packet.friendListRequestSent);
    }

    /// <summary>
    /// Gem types are 1-based and slots are 0-based, so type 1 goes into slot 0. The gem's enchant
    /// list is read before the gem is removed from the inventory, because removing it first would
    /// lose the list.
    /// </summary>
    private void OnEquipGem(PKT_MR_SC_EQUIP_GEM packet)
    {
        // The gem is looked up by the UID the server reports as consumed, before any removal.
        GemData gemData = SingleTon<UserData>.Instance.GemInven.GetItem(packet.deletedGemUID);

        ActorData actorData = null;
        if (ItemType.Character == packet.itemType)
        {
            actorData = SingleTon<UserData>.Instance.CharacterInven.GetItem(packet.itemUID);
        }
        else if (ItemType.Cardmon == packet.itemType)
        {
            actorData = SingleTon<UserData>.Instance.CardmonInven.GetItem(packet.itemUID);
        }

        // packet.gems is read at the same index as the socket. For example, GemType 3 uses index 2
        // for both.
        int idx = (int)gemData.GemType - 1;
        actorData.SetEquipGemData(idx, packet.gems[idx], gemData.EnchantedList);
        SingleTon<UserData>.Instance.GemInven.RemoveItem(packet.deletedGemUID, true);
    }

    private void OnAcceptPartTimeBonus(PKT_MR_SC_ACCEPT_PART_TIME_BONUS packet)
    {
        PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(packet.partTImeID);
        // The bonus is turned on with the server's bonus time, and then toast 343 shows.
        partTimeData.SetBonus(true, packet.getBonusTime);

        UIManager.Instance.OpenInstantMessageBox(343);
    }

    private void OnGuildInfoModify(PKT_MR_SC_GUILD_INFO_MODIFY packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.DBError:
            Log.Info("DB에러");
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.GuildLocked:
            PKT_MR_CS_GUILD_INFO_MODIFY sendPacket = new PKT_MR_CS_GUILD_INFO_MODIFY();
            sendPacket.notice = MRResult.GuildNotice;

            MRNetwork.GameServer.Enqueue(sendPacket);
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.NotMember:
            Log.Info("본 길드의 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.NoAuth:
            Log.Info("권한 없음");
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.InvalidStringFormat:
            Log.Info("잘못된 문자열");
            break;

        case PKT_MR_SC_GUILD_INFO_MODIFY.Result.Success:
            // Success takes the notice from the reply, not from the copy saved in MRResult for the
            // resend.
            SingleTon<UserData>.Instance.Guild.Notice = packet.notice;
            break;
        }
    }

    /// <summary>
    /// The old item ID must be read before SelectedActorData is replaced by the new item.
    /// </summary>
    private void OnConversion(PKT_MR_SC_CONVERSION packet)
    {
        GlobalData.ConversionOldItemID = GlobalData.SelectedActorData.OriginalID;

        if (ItemType.Character == packet.itemType)
        {
            // The old item is removed from its inventory, the converted one is added, and the new
            // one becomes GlobalData.SelectedActorData.
            SingleTon<UserData>.Instance.CharacterInven.RemoveItem(packet.oldItemUID, false);
            var characterData = SingleTon<UserData>.Instance.AddCharacter(packet.newItemUID, packet.newItemID, true) as ActorData;

            GlobalData.SelectedActorData = characterData;
        }
        else if (ItemType.Cardmon == packet.itemType)
        {
            SingleTon<UserData>.Instance.CardmonInven.RemoveItem(packet.oldItemUID, false);
            var cardmonData = SingleTon<UserData>.Instance.AddCardmon(packet.newItemUID, packet.newItemID, true) as ActorData;

            GlobalData.SelectedActorData = cardmonData;
        }

        // The paying currency is set from remainingValue after the swap, for both item types.
        ItemType buyItemType = MRUtil.GetItemTypeFromBuyType(packet.buyType);
        SingleTon<UserData>.Instance.SetData(buyItemType, packet.remainingValue);
    }

    private static void OnGuildDefenseGuildRecord(PKT_MR_SC_GUILD_DEFENSE_GUILD_RECORD packet)
    {
        // The guild ranking list and the guild's own rank and score are replaced together.
        SingleTon<GuildDefenseRecord>.Instance.SetGuildRankingDatas(packet.guildRecordList);
        SingleTon<UserData>.Instance.Guild.GuildDefenseRanking = packet.guildRanking;
        SingleTon<UserData>.Instance.Guild.GuildDefenseScore = packet.guildScore;
    }

    private void OnCoupon(PKT_MR_SC_CHECK_COUPON packet)
    {
        // Success only shows string 343. This handler does not apply the coupon's reward.
        switch (packet.result)
        {
        case CheckCouponResult.InvalidCoupon:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 149, MessageBoxIcon.Notice);
            break;

        case CheckCouponResult.AlreadyUsedCoupon:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 150, MessageBoxIcon.Notice);
            break;

        case CheckCouponResult.AlreadyUsedUser:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 151, MessageBoxIcon.Notice);
            break;

        case CheckCouponResult.Success:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 343, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnGuildDefenseEnd(PKT_MR_SC_GUILD_DEFENSE_END packet)
    {
        // The result is stored for every reply. The guild total, the user's total and this
        // battle's score change only on Success.
        MRResult.GuildDefenseEndResult = packet.result;
        if (MR.GuildDefenseEnd.Success == packet.result)
        {
            SingleTon<UserData>.Instance.Guild.GuildDefenseScore = packet.totalGuildScore;
            SingleTon<UserData>.Instance.Guild.GuildDefenseUserTotalScore = packet.totalScore;
            MRResult.GuildDefenseScore = packet.score;
        }
    }

    /// <summary>
    /// A closed colosseum requests next-season info. An open one stores this season's data.
    /// </summary>
    private static void OnPvpEventInfo(PKT_MR_SC_PVP_EVENT_INFO packet)
    {
        GlobalData.IsCollosseumOpen = packet.isOpen;

        if (false == packet.isOpen)
        {      
            // The next-season request joins the queue, and its reply is handled by
            // OnPvpEventNextInfo in the same batch.
            MRProtocol[] packetNext = new MRProtocol[] { new PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO() };
            MRNetwork.GameServer.Enqueue(packetNext);
        }
        else
        {
            SingleTon<ColosseumData>.Instance.SetData(packet);
        }         
    }

    /// <summary>
    /// The result list is reused. It is cleared before adding this pull's cardmons, characters and
    /// gems, in that order.
    /// </summary>
    private void OnGamble(PKT_MR_SC_GAMBLE packet)
    {
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;

        if (null == MRResult.GambleItems) MRResult.GambleItems = new List<ItemData>();
        MRResult.GambleItems.Clear();
        MRResult.GambleItems.AddRange(SingleTon<UserData>.Instance.AddCardmon(packet.cardmons));
        MRResult.GambleItems.AddRange(SingleTon<UserData>.Instance.AddCharacter(packet.characters));
        MRResult.GambleItems.AddRange(SingleTon<UserData>.Instance.AddGem(packet.gems));
        MRResult.GambleItemType = packet.itemType;

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private void OnFacebookFriendInvitedFBIDList(PKT_MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST packet)
    {
        // InviteCount is set to the list size, which replaces any count that
        // OnFacebookFriendInvite increased.
        SingleTon<FBFriends>.Instance.InviteCount = packet.fbIDList.Count;
        SingleTon<FBFriends>.Instance.SetInvitesList(packet.fbIDList);
    }

    private void OnTutorialClear(PKT_MR_SC_TUTORIAL_CLEAR packet)
    {
        MRResult.IsSuccessTutorial = packet.success;
    }

    private void OnStageInfo(PKT_MR_SC_STAGE_INFO packet)
    {
        // Each listed stage is marked cleared. Stages missing from the list are not unmarked here.
        foreach (MR.Stage stage in packet.stages)
        {
            SingleTon<Chapters>.Instance.ClearStage(stage.stageID);
        }

        // UpdateUnlock runs once after all stages are marked, not after each stage.
        SingleTon<Chapters>.Instance.UpdateUnlock();

        SingleTon<MRUpdateTime>.Instance[InfoType.StageInfo].UpdateLastTime();
    }

    private void OnSell(PKT_MR_SC_SELL packet)
    {
        SingleTon<UserData>.Instance.Gold = packet.gold;
        // Gold is replaced first, and then the one item is removed from the inventory of its type
        // before toast 297, the same toast OnSellItems shows.
        switch (packet.itemType)
        {
        case ItemType.Gem:
            SingleTon<UserData>.Instance.GemInven.RemoveItem(packet.itemUID, true);
            break;
        case ItemType.Character:
            SingleTon<UserData>.Instance.CharacterInven.RemoveItem(packet.itemUID, true);
            break;
        case ItemType.Cardmon:
            SingleTon<UserData>.Instance.CardmonInven.RemoveItem(packet.itemUID, true);
            break;
        }

        UIManager.Instance.OpenInstantMessageBox(297);
    }

    private void OnPvpRewardList(PKT_MR_SC_PVP_REWARD_LIST packet)
    {
        SingleTon<Shared.PVPReward>.Instance.SetDatas(packet.pvpRewardList);
        SingleTon<MRUpdateTime>.Instance[InfoType.PvpNormalReward].UpdateLastTime();
    }

    private void OnGuildJoinRequestCancel(PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL.Result.DBError:
            Log.Info("DB 에러");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL.Result.GuildLocked:
            // GuildLocked sends the cancel request again.
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_GUILD_JOIN_REQUEST_CANCEL() };
            MRNetwork.GameServer.Enqueue(packets);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL.Result.Success:
            // Success empties JoinSentGuildName. The other results leave it as it was.
            SingleTon<UserData>.Instance.JoinSentGuildName = string.Empty;
            break;
        }
    }

    private void OnFriendRequestRefusal(PKT_MR_SC_FRIEND_REQUEST_REFUSAL packet)
    {
        Log.Always("packet.result : " + packet.result);
        switch (packet.result)
        {
        case FriendRequestRefusalResult.Success:
            // Success removes the received request by the reply's nickname and shows toast 408.
            SingleTon<UserData>.Instance.Friend.RemoveInvitedFriend(packet.friendNickName, true);
            UIManager.Instance.OpenInstantMessageBox(408);
            break;

        case FriendRequestRefusalResult.NotExistRequest:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        // DBError shows the same string 406 as NotExistRequest.
        case FriendRequestRefusalResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnFriendAccept(PKT_MR_SC_FRIEND_ACCEPT packet)
    {
        switch (packet.result)
        {
        case FriendAcceptResult.Success:
            // The received request is removed first, and then the friend is added from the reply's
            // info.
            SingleTon<UserData>.Instance.Friend.RemoveInvitedFriend(packet.friendInfo.nickName, true);
            SingleTon<UserData>.Instance.Friend.AddFriend(packet.friendInfo, true);
            UIManager.Instance.OpenInstantMessageBox(407);
            break;

        case FriendAcceptResult.DBError:
        case FriendAcceptResult.NotExistRequest:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case FriendAcceptResult.MaxCountFriendListOfFriend:
            // This result drops the received request by MRResult.LastAcceptFriendNickname, the
            // name saved when the accept was sent.
            SingleTon<UserData>.Instance.Friend.RemoveInvitedFriend(MRResult.LastAcceptFriendNickname, true);
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 397, MessageBoxIcon.Notice);
            break;

        case FriendAcceptResult.AlreadyFriend:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 398, MessageBoxIcon.Notice);
            break;

        case FriendAcceptResult.NotExistNickName:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 487, MessageBoxIcon.Notice);
            break;

        case FriendAcceptResult.MaxCountFriendListOfUser:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case FriendAcceptResult.RecentlyDeletedFriend:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 402, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnExtractGem(PKT_MR_SC_EXTRACT_GEM packet)
    {
        // Only Gold and Cubic update a total here. Other buy types leave the balances unchanged.
        switch (packet.buyType)
        {
        case BuyType.Gold:
            SingleTon<UserData>.Instance.Gold = packet.userTotal;
            break;

        case BuyType.Cubic:
            SingleTon<UserData>.Instance.Cubic = packet.userTotal;
            break;
        }

        // result false means the extraction failed. The balance above has already been replaced in
        // either case.
        if (false == packet.result)
        {
            UIManager.Instance.OpenInstantMessageBox(784);
        }
        else
        {
            UIManager.Instance.OpenInstantMessageBox(782);

            // Same 1-based to 0-based shift. The enchant IDs are read before the socket is reset
            // to 0, so the extracted gem keeps them.
            int idx = (int)packet.gemType - 1;
            List<int> enchaIds = GlobalData.SelectedActorData.Gem.GetEnchantedList(idx);
            GlobalData.SelectedActorData.Gem.SetData(idx, 0);
            // The new gem takes the server's ID and UID and gets the saved enchant IDs before it
            // joins the inventory.
            GemData newGemData = new GemData(packet.gemID, packet.gemUID);
            enchaIds.ForEach(rhs => newGemData.AddEnchantedInfo(rhs));
            SingleTon<UserData>.Instance.GemInven.AddItem(newGemData, true);
        }
    }

    private void OnCubicEventInfo(PKT_MR_SC_CUBIC_EVENT_INFO packet)
    {
        // Without an event, the rate already in CubicTable is left unchanged.
        if (packet.existsCubicEvent)
        {
            CubicTable.SetCubicRate(packet.addCubicRate);
        }
    }

    private void OnComposition(PKT_MR_SC_COMPOSITION packet)
    {
        // Gold is replaced, the materials of the result type are removed and the result item is
        // added, and MRResult keeps both the type and the item. Any other type removes and adds
        // nothing but still queues a mission refresh.
        SingleTon<UserData>.Instance.Gold = packet.remainingGold;

        MRResult.CompositionItemType = packet.type;
        if (ItemType.Character == packet.type)
        {
            SingleTon<UserData>.Instance.CharacterInven.RemoveItem(packet.deletedUIDList, false);
            MRResult.CompositionItem = SingleTon<UserData>.Instance.AddCharacter(packet.resultItemUID, packet.resultItemID, true) as CharacterData;
        }
        else if (ItemType.Cardmon == packet.type)
        {
            SingleTon<UserData>.Instance.CardmonInven.RemoveItem(packet.deletedUIDList, false);
            MRResult.CompositionItem = SingleTon<UserData>.Instance.AddCardmon(packet.resultItemUID, packet.resultItemID, true) as CardmonData;
        }

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private void OnQihooInfo(PKT_MR_SC_QIHOO_INFO packet)
    {
    }

    private static void OnPvpNormalInfo(PKT_MR_SC_PVP_NORMAL_INFO packet)
    {
        // The whole PvP info object is replaced, and IsExistPVPReward follows its lastSeasonReward
        // flag.
        SingleTon<UserData>.Instance.PVPInfo = packet.pvpNormalInfo;
        SingleTon<UserData>.Instance.IsExistPVPReward = packet.pvpNormalInfo.lastSeasonReward;

        SingleTon<MRUpdateTime>.Instance[InfoType.NormalPvp].UpdateLastTime();
    }

    private void OnGuildSearch(PKT_MR_SC_GUILD_SEARCH packet)
    {
        // The result is stored for every reply. SearchGuild changes only for NotExistsGuild and
        // Success, so other results keep the previous search.
        MRResult.GuildSearchResult = packet.result;
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_SEARCH.Result.NotExistsGuild:
            SingleTon<Guild>.Instance.SearchGuild = null;
            break;

        case PKT_MR_SC_GUILD_SEARCH.Result.Success:
            SingleTon<Guild>.Instance.SearchGuild = new GuildInfo(packet);
            break;
        }
    }

    private void OnFriendList(PKT_MR_SC_FRIEND_LIST packet)
    {
        SingleTon<UserData>.Instance.Friend.SetFriendDatas(packet.friendList);
    }

    private void OnCharacterInfo(PKT_MR_SC_CHARACTER_INFO packet)
    {
        // The character inventory is cleared and rebuilt from the full list. OnCardmonInfo and
        // OnGemInfo do the same for their types.
        SingleTon<UserData>.Instance.CharacterInven.ClearItem();
        SingleTon<UserData>.Instance.AddCharacter(packet.characters);
    }

    private void OnGuildSearchList(PKT_MR_SC_GUILD_SEARCH_LIST packet)
    {
        SingleTon<Guild>.Instance.SearchGuildList = packet.searchedGuilds;
    }

    /// <summary>
    /// Zero entries in the reward list are empty and stay out of the queue. The raw array is still
    /// kept in SrcRewards.
    /// </summary>
    private void OnStageStart(PKT_MR_SC_STAGE_START packet)
    {
        PlayData.StageKey = packet.stageKey;
        PlayData.SrcRewardGold = packet.rewardGold;
        // A new queue is created on every start, so rewards from an earlier run cannot carry over.
        PlayData.SrcRewardQueue = new Queue<short>();
        PlayData.SrcRewards = packet.rewards;
        // For example, rewards {5, 0, 7} stay in SrcRewards as three entries and queue 5 then 7.
        foreach (short rewardItemID in packet.rewards)
        {
            if (0 != rewardItemID)
            {
                PlayData.SrcRewardQueue.Enqueue(rewardItemID);
            }
        }
        PlayData.FriendNickName = packet.friendNickName;

        // Gold and EP are applied even when the result is not Success, because they are set before
        // the result check.
        SingleTon<UserData>.Instance.Gold = packet.remainingGold;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);

        // An empty nickname means no friend was brought, and the friend lookup is skipped.
        if (0 != packet.friendNickName.Length)
        {

            // FindFriend's result is used directly, so a named friend must be in the local list.
            FriendData friendData = SingleTon<UserData>.Instance.Friend.FindFriend(packet.friendNickName);
            int coolTime = SingleTon<VIPDatas>.Instance.GetFriendCoolTime();
            // The summon time is set back by the VIP cooldown in minutes. For example, with a
            // cooldown of 30 and a server time of 12:00, the stored time is 11:30. A cooldown of 0
            // stores the server time itself.
            friendData.LastSummonedTime = (0 == coolTime)
                ? SingleTon<MRTimer>.Instance.ServerTime
                : MRUtil.AddMinutes(SingleTon<MRTimer>.Instance.ServerTime, -coolTime);
        }

        // The difficulty is saved before the scene load starts. The scene loads only when the
        // result is OK.
        PlayData.LastStageDifficulty = PlayData.SelectedStage.Difficulty;

        if (StageResult.Success == packet.result)
        {
            UILoading.NextTransition = "Dungeon";
            UILoading.NextSceneName = PlayData.SelectedStage.Property.scene;

            UIManager.Instance.OpenLoadingFrame();
        }
    }

    private void OnSendNote(PKT_MR_SC_SEND_NOTE packet)
    {
        switch (packet.result)
        {
        // Success shows toast 527 and closes the top layer. NotExistsUserInfo shows 395, and every
        // other result shows 406.
        case SendNoteResult.Success:
            UIManager.Instance.OpenInstantMessageBox(527);
            UIManager.Instance.CloseLastLayer();
            break;

        case SendNoteResult.NotExistsUserInfo:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 395, MessageBoxIcon.Notice);
            break;

        default:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;
        }
    }

    private void OnFriendSearch(PKT_MR_SC_FRIEND_SEARCH packet)
    {
        switch (packet.result)
        {
        case FriendSearchResult.MyNickName:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case FriendSearchResult.NotExistFriendInfo:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 395, MessageBoxIcon.Notice);
            break;

        case FriendSearchResult.Success:
            // A search result is inserted at the top of the candidate list.
            SingleTon<UserData>.Instance.Friend.InsertCandidateFriend(0, new FriendData(packet.friendInfo, string.Empty), true);
            break;
        }
    }

    private void OnConversionList(PKT_MR_SC_CONVERSION_LIST packet)
    {
        GlobalData.Conversions = packet.conversionList;
    }

    private static void OnGuildDefenseMemberReward(PKT_MR_SC_GUILD_DEFENSE_MEMBER_REWARD packet)
    {
        SingleTon<GuildDefenseReward>.Instance.SetMemberRewardDatas(packet.memberRewardList);
    }

    /// <summary>
    /// noboss equal to 1 shows a notice that closes the current layer. Any other value loads the
    /// boss scene.
    /// </summary>
    private static void OnWorldBossStart(PKT_MR_SC_WORLDBOSS_START packet)
    {
        // Gold and the boss key are applied before the noboss check, so both branches change them.
        SingleTon<UserData>.Instance.Gold = packet.totalGold;
        PlayData.StageKey = packet.worldBossKey;

        if (1 == packet.noboss)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 504, MessageBoxIcon.Notice, UIManager.Instance.CloseLastLayer);
        }
        else
        {
            PlayData.WorldBossID = packet.bossID;

            UILoading.NextTransition = "Dungeon";

            // The scene comes from WorldBossTable for the ID stored just above. The property is
            // used directly, so the ID must be in the table.
            WorldBossProperty property = WorldBossTable.GetProperty(PlayData.WorldBossID);
            UILoading.NextSceneName = property.sceneName;

            UIManager.Instance.OpenLoadingFrame();
        }
    }

    private static void OnWorldBossInfo(PKT_MR_SC_WORLDBOSS_INFO packet)
    {
        GlobalData.WorldBossInfo = packet;
    }

    /// <summary>
    /// Any buy type other than Gold is treated as Cubic.
    /// </summary>
    private void OnTransform(PKT_MR_SC_TRANSFORM packet)
    {
        if (BuyType.Gold == packet.buyType)
        {
            SingleTon<UserData>.Instance.Gold = packet.remainingValue;
        }
        else
        {
            SingleTon<UserData>.Instance.Cubic = packet.remainingValue;
        }
    }

    /// <summary>
    /// No event sets the ID to 0. Chapter rates are applied only for event type 0.
    /// </summary>
    private void OnTimeEventInfo(PKT_MR_SC_TIME_EVENT_INFO packet)
    {
        if (false == packet.existsTimeEvent)
        {
            // Returning here leaves in place any chapter rates that an earlier event set.
            GlobalData.TimeEventID = 0;
            return;
        }

        // The stored ID is the event type, and only type 0 changes chapter rates.
        GlobalData.TimeEventID = packet.type;

        if (0 == packet.type)
        {
            // With ChapterAll, every chapter type from Chapter1 up to Invalid gets the rates. Otherwise only the
            // matching type gets them, and the loop stops there.
            for (TimeEventChapterType type = TimeEventChapterType.Chapter1; type < TimeEventChapterType.Invalid; ++type)
            {
                // For example, with Chapter2 the loop passes Chapter1 without change, sets
                // Chapter2 and then breaks.
                if (TimeEventChapterType.ChapterAll == packet.chapterType)
                {
                    SingleTon<Chapters>.Instance.SetTimeEvent((int)type, packet.stageGoldRate, packet.stageEXPRate);
                }
                else if (type == packet.chapterType)
                {
                    SingleTon<Chapters>.Instance.SetTimeEvent((int)type, packet.stageGoldRate, packet.stageEXPRate);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// When guild-locked, nothing else is applied. Only the flag is stored.
    /// </summary>
    private void OnStageEnd(PKT_MR_SC_STAGE_END packet)
    {
        MRResult.IsStageEndGuildLocked = packet.guildLocked;
        if (packet.guildLocked)
        {
            return;
        }

        // Everything from here on runs only when the stage was not guild-locked.
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);

        SingleTon<UserData>.Instance.Gold = packet.totalGold;
        MRResult.StageAddGold = packet.addedGold;

        // The list is reused across stages. Clearing it here keeps items from an earlier stage out
        // of this result.
        if (null == MRResult.StageChangedItems) MRResult.StageChangedItems = new List<ChangedItem>();
        MRResult.StageChangedItems.Clear();

        // A null or empty changed-items array leaves the list empty after the clear above.
        if (packet.changedItems != null && 0 != packet.changedItems.Length)
        {
            MRResult.StageChangedItems.AddRange(packet.changedItems);
        }

        // Only a cleared stage is marked in Chapters. A stage that was not cleared still applies
        // the EP, gold and items around this check.
        if (packet.clear)
        {
            SingleTon<Chapters>.Instance.ClearStage(packet.stageID);
        }

        // Each added item goes to the inventory of its type. Items of any other type are skipped.
        foreach (AddedItem add in packet.addedItems)
        {
            switch (add.itemType)
            {
            case ItemType.Character:
                SingleTon<UserData>.Instance.AddCharacter(add);
                break;

            case ItemType.Cardmon:
                SingleTon<UserData>.Instance.AddCardmon(add);
                break;

            case ItemType.Gem:
                SingleTon<UserData>.Instance.AddGem(add);
                break;
            }
        }

        // Each new 25 or 40 collection entry is registered by the table's collection ID, and the
        // level reward is refreshed for that entry.
        foreach (short customizeId in packet.newCardmon25)
        {
            CardmonProperty cp = CardmonTable.GetProperty(customizeId);
            SingleTon<UserData>.Instance.Collection25.AddCardmon((short)(cp.collectionID));
            cp.UpdateLevelReward();
        }
        foreach (short customizeId in packet.newCardmon40)
        {
            CardmonProperty cp = CardmonTable.GetProperty(customizeId);
            SingleTon<UserData>.Instance.Collection40.AddCardmon((short)(cp.collectionID));
            cp.UpdateLevelReward();
        }
        foreach (short customizeId in packet.newCharacter25)
        {
            CharacterProperty cp = CharacterTable.GetProperty(customizeId);
            SingleTon<UserData>.Instance.Collection25.AddCharacter((short)(cp.collectionID));
            cp.UpdateLevelReward();
        }
        foreach (short customizeId in packet.newCharacter40)
        {
            CharacterProperty cp = CharacterTable.GetProperty(customizeId);
            SingleTon<UserData>.Instance.Collection40.AddCharacter((short)(cp.collectionID));
            cp.UpdateLevelReward();
        }

        // The four arrays are also kept in PlayData as received.
        PlayData.NewCardmon25 = packet.newCardmon25;
        PlayData.NewCardmon40 = packet.newCardmon40;
        PlayData.NewCharacter25 = packet.newCharacter25;
        PlayData.NewCharacter40 = packet.newCharacter40;

        // The stage ID comes from PlayData.SelectedStage, not from packet.stageID.
        if (packet.clear && packet.firstClearReward)
        {
            PlayData.StageOnceReward.Add(PlayData.SelectedStage.ID);
        }

        // SelectedRaidData is always replaced: with the boss the stage opened, or with null.
        if (packet.worldRaidbossOpen)
        {
            // Max HP is passed twice, so the new raid starts at full HP.
            RaidData newRaidData = new RaidData(SingleTon<UserData>.Instance.Nickname, packet.worldRaidbossUID, packet.worldRaidbossID, packet.worldRaidbossMaxHp,
                packet.worldRaidbossMaxHp, packet.worldRaidbossExpireTime, packet.worldRaidbossElement, WorldRaidBossType.Involved);

            GlobalData.SelectedRaidData = newRaidData;
        }
        else
        {
            GlobalData.SelectedRaidData = null;
        }
    }

    /// <summary>
    /// Posts arrive in pages of 10. A full page means more may exist. Paging stops before the box
    /// would reach 100. For example, with 80 stored the next request uses index 80. With 90 stored,
    /// 90 + 10 is not below 100, so paging stops and listeners are notified.
    /// </summary>
    private static void OnPostInfo(PKT_MR_SC_POST_INFO packet)
    {
        // Post.Count after AddDatas sets the next index, so AddDatas must grow the stored list for
        // the paging to advance.
        SingleTon<UserData>.Instance.Post.AddDatas(packet.posts);

        // existNext is true only for a page of exactly 10 posts.
        bool existNext = (10 == packet.posts.Length) ? true : false;
        if (100 > (SingleTon<UserData>.Instance.Post.Count + 10) && existNext)
        {
            PKT_MR_CS_POST_INFO packet1 = new PKT_MR_CS_POST_INFO();
            // The index is a byte, so post counts above 255 would wrap. The cap of 100 keeps the
            // index below that.
            packet1.index = (byte)SingleTon<UserData>.Instance.Post.Count;

            MRProtocol[] packets = new MRProtocol[] { packet1 };
            MRNetwork.GameServer.Enqueue(packets);
        }
        else
        {
            // Listeners are notified only once paging ends, not after every page.
            SingleTon<UserData>.Instance.Post.Notify();
        }
    }

    private static void OnPvpEventLastInfo(PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO packet)
    {
        // When notClosed is false, the season info is stored. Otherwise toast 514 shows and
        // nothing is stored.
        if (false == packet.notClosed)
        {
            SingleTon<ColosseumData>.Instance.SetLastSeasonInfo(packet);
        }
        else
        {
            UIManager.Instance.OpenInstantMessageBox(514);
        }
    }

    private void OnCallendar(PKT_MR_SC_ATTENDANCE_CALENDAR packet)
    {
        SingleTon<UserData>.Instance.AttendanceCount = packet.attendanceCount;
        SingleTon<Calendar>.Instance.SetDatas(packet.grade, packet.rewardList, true);
    }

    /// <summary>
    /// Platform login sets the same currencies and timers as plain login. Qihoo360 login also
    /// requests Qihoo info.
    /// </summary>
    private void OnLoginPlatform(PKT_MR_SC_LOGIN_PLATFORM packet)
    {
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);      
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);      
        SingleTon<UserData>.Instance.RP = packet.rp;
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);
        SingleTon<UserData>.Instance.Nickname = packet.NickName;
        // Any nonzero value counts as true.
        SingleTon<UserData>.Instance.IsReview = ((0 == packet.review) ? false : true);     
        // Platform login reads postCount here, while plain login reads postExists.
        SingleTon<UserData>.Instance.IsPostExists = ((0 == packet.postCount) ? false : true);
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;
        // The login time comes from the server, while the refill timers above use the local
        // DateTime.Now.
        SingleTon<MRTimer>.Instance.SetLoginTime(packet.serverTime);

        LoginMode lm = LocalSaveData.Instance.loginMode;

        // Only Qihoo360 login mode takes an extra step. The other modes end here.
        switch (lm)
        {
        case LoginMode.Qihoo360:
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_QIHOO_INFO() };
            MRNetwork.GameServer.Enqueue(packets);
            break;
        }
    }

    private void OnGuildList(PKT_MR_SC_GUILD_LIST packet)
    {
        // The total page count is kept for paging, and the list replaces the previous page.
        MRResult.GuildListMaxPage = packet.totalPage;
        SingleTon<Guild>.Instance.SetGuildList(packet.guildList);
    }

    private void OnGuildJoinRequestSend(PKT_MR_SC_GUILD_JOIN_REQUEST_SEND packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.AlreadyInGuild:
            Log.Info("이미 길드에 가입되어 있습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.DBError:
            Log.Info("DB 에러");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.GuildLocked:
            PKT_MR_CS_GUILD_JOIN_REQUEST_SEND sendPacket1 = new PKT_MR_CS_GUILD_JOIN_REQUEST_SEND();
            sendPacket1.guildName = MRResult.GuildJoinSendNickName;

            MRNetwork.GameServer.Enqueue(sendPacket1);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.UserRequestFull:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 740, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.GuildRequestFull:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 739, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.NotExistsGuild:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 741, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result.Success:
            // Success records the guild name and registers it under "guildname" before toast 742
            // opens.
            SingleTon<UserData>.Instance.JoinSentGuildName = packet.guildName;
            StringMap.RegisterString("guildname", packet.guildName);
            UIManager.Instance.OpenInstantMessageBox(742);
            break;
        }
    }

    private void OnGambleList(PKT_MR_SC_GAMBLE_LIST packet)
    {
        // All three flags are reset first, so a category keeps its flag only if this list holds an
        // event gamble of that type.
        GlobalData.IsGambleEventCharacter = false;
        GlobalData.IsGambleEventCardmon = false;
        GlobalData.IsGambleEventGem = false;

        SingleTon<Gamble>.Instance.SetDatas(packet.gambles);
        foreach (MR.Gamble gamble in packet.gambles)
        {
            if (gamble.bEvent)
            {
                switch (gamble.itemType)
                {
                case ItemType.Character:
                    GlobalData.IsGambleEventCharacter = true;
                    break;
                case ItemType.Cardmon:
                    GlobalData.IsGambleEventCardmon = true;
                    break;
                case ItemType.Gem:
                    GlobalData.IsGambleEventGem = true;
                    break;
                }
            }
        }

        // The stamp is set after the list and the flags are stored.
        SingleTon<MRUpdateTime>.Instance[InfoType.GambleList].UpdateLastTime();
    }

    private void OnAcceptMissionReward(PKT_MR_SC_ACCEPT_MISSION_REWARD packet)
    {
        // The post box is cleared and reloaded from index 0, which restarts the paging in
        // OnPostInfo.
        UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 476, MessageBoxIcon.Notice);

        // Clear receives false here, and OnAcceptMissionRewardAll does the same.
        SingleTon<UserData>.Instance.Post.Clear(false);

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_POST_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    /// <summary>
    /// The battle key, battle count and gold are applied for every result, not only for Success.
    /// </summary>
    private static void OnGuildDefenseStart(PKT_MR_SC_GUILD_DEFENSE_START packet)
    {
        switch (packet.result)
        {
        case MR.GuildDefenseStart.InvalidStartingItemCost:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 787, MessageBoxIcon.Notice);
            break;

        case MR.GuildDefenseStart.DBError:
        case MR.GuildDefenseStart.NotMember:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case MR.GuildDefenseStart.NotInGuild:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 467, MessageBoxIcon.Notice);
            break;

        case MR.GuildDefenseStart.NotEnoughGold:
        case MR.GuildDefenseStart.BattleCountMax:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 788, MessageBoxIcon.Notice);
            break;

        case MR.GuildDefenseStart.isLocked:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 790, MessageBoxIcon.Notice);
            break;

        case MR.GuildDefenseStart.Success:
            //Complete.
            break;
        }

        PlayData.StageKey = packet.battleKey;
        SingleTon<UserData>.Instance.Guild.GuildDefenseBattleCount = packet.battleCount;
        SingleTon<UserData>.Instance.Gold = packet.totalGold;

        MRResult.GuildDefenseStartResult = packet.result;
    }

    private static void OnGuildDefenseInfo(PKT_MR_SC_GUILD_DEFENSE_INFO packet)
    {
        SingleTon<UserData>.Instance.Guild.SetGuildDefenseInfo(packet.gdi);
    }

    /// <summary>
    /// CloseLastLayer runs for every result, including Success. The error results that remove the
    /// selected raid from the list use SelectedRaidData.UID.
    /// </summary>
    private static void OnWorldRaidBattleStart(PKT_MR_SC_WORLD_RAID_BATTLE_START packet)
    {
        switch (packet.result)
        {
        case WorldRaidBattleStartResult.Success:
            SingleTon<UserData>.Instance.Social = packet.currentSocialPoint;
            SingleTon<UserData>.Instance.Gold = packet.remainingGold;
            SingleTon<UserData>.Instance.RP = packet.remainingRP;
            SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.remainingRPSeconds);

            // The boss UID becomes the stage key for the raid battle.
            PlayData.StageKey = packet.bossUID;

            UILoading.NextTransition = "Raid";
            UIManager.Instance.OpenLoadingFrame();
            break;

        // These four results share string 406 and leave the raid list alone.
        case WorldRaidBattleStartResult.NotEnoughRP:
        case WorldRaidBattleStartResult.ExpiredBoss:
        case WorldRaidBattleStartResult.NotOpener:
        case WorldRaidBattleStartResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case WorldRaidBattleStartResult.NotExistsBoss:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 468, MessageBoxIcon.Notice);
            break;

        case WorldRaidBattleStartResult.DeadBoss:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 467, MessageBoxIcon.Notice);
            break;

        case WorldRaidBattleStartResult.NotExistsBossUID:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 724, MessageBoxIcon.Notice);
            // These results drop the selected raid from RaidDatas by its UID, so
            // GlobalData.SelectedRaidData must still be set.
            SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
            break;

        case WorldRaidBattleStartResult.InvalidStartingItemCost:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 464, MessageBoxIcon.Notice);
            SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
            break;

        case WorldRaidBattleStartResult.NotEnoughGold:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 463, MessageBoxIcon.Notice);
            SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
            break;

        case WorldRaidBattleStartResult.OverParticipantCount:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 723, MessageBoxIcon.Notice);
            SingleTon<RaidDatas>.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
            break;
        }

        UIManager.Instance.CloseLastLayer();
    }

    private static void OnWorldBossRanking(PKT_MR_SC_WORLDBOSS_RANKING packet)
    {
        SingleTon<WorldBossRanking>.Instance.SetDatas(packet.rankingInfo);
    }

    private static void OnWorldBossEnd(PKT_MR_SC_WORLDBOSS_END packet)
    {
        // noboss equal to 1 sets IsExistWorldBoss to false, and any other value sets it to true.
        MRResult.IsExistWorldBoss = (1 == packet.noboss ? false : true);
        PlayData.WorldBossTotalScore = packet.totalScore;
        PlayData.WorldBossBattleCount = packet.battleCount;
    }

    private void OnVipInfo(PKT_MR_SC_VIP_INFO packet)
    {
        SingleTon<VIPDatas>.Instance.SetData(packet);
    }

    /// <summary>
    /// Builds the rival deck from card info. The registered value is 1-based and the deck slot is
    /// 0-based, so registered 1 goes into slot 0.
    /// </summary>
    private static void OnPvpNormalStart(PKT_MR_SC_PVP_NORMAL_START packet)
    {
        //추가 된 초이스데이터에 필요한 정보
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSeconds);

        MRResult.PvpRivalNickname = packet.rivalNickName;
        MRResult.PvpRivalScore = packet.rivalScore;
        MRResult.PvpRivalRanking = packet.rivalRanking;

        // A new deck is built for each start, so no card from an earlier rival remains.
        Deck newDeck = new Deck();
        foreach (MR.CardInfo info in packet.cardList)
        {
            ActorData actor = null;
            if (ItemType.Character == info.itemType)
            {
                // For example, a character with registered 3 goes into character slot 2. The
                // cardmon branch fills the cardmon slots the same way.
                actor = new CharacterData(info.id, info.level, info.reinforceLevel, 0, 0L, info.gems);
                newDeck.SetCharacter(info.registered - 1, actor.DataBinder);
            }
            else if (ItemType.Cardmon == info.itemType)
            {
                actor = new CardmonData(info.id, info.level, info.reinforceLevel, 0, 0L, info.transformed, info.gems);
                newDeck.SetCardmon(info.registered - 1, actor.DataBinder);
            }

            if (null != actor)
            {
                // Three gem slots are checked. A slot whose enchant value is 0 or less is skipped,
                // and only one enchant ID per gem is applied.
                for (int i = 0; i < 3; ++i)
                {
                    // For example, enchantedGems {0, 12, -1} applies only slot 1, with enchant ID
                    // 12.
                    if (0 < info.enchantedGems[i])
                    {
                        actor.SetEquipGemData(i, info.gems[i], new int[] { info.enchantedGems[i] });
                    }           
                }
            }
        }

        PlayData.StageKey = packet.pvpKey;
        PlayData.EnemyDeck = newDeck;
    }

    private void OnGuildJoinRequestSent(PKT_MR_SC_GUILD_JOIN_REQUEST_SENT packet)
    {
        switch (packet.result)
        {
        // Both missing cases clear the pending name, and Success sets it from the reply.
        case PKT_MR_SC_GUILD_JOIN_REQUEST_SENT.Result.NotExistsRequeset:
        case PKT_MR_SC_GUILD_JOIN_REQUEST_SENT.Result.NotExistsGuildInfo:
            SingleTon<UserData>.Instance.JoinSentGuildName = string.Empty;
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_SENT.Result.Success:
            SingleTon<UserData>.Instance.JoinSentGuildName = packet.guildName;
            break;
        }
    }

    /// <summary>
    /// NotInGuild clears the guild. Success builds the guild the first time, and afterwards
    /// updates the existing object in place so references to it stay valid.
    /// </summary>
    private void OnGuildInfo(PKT_MR_SC_GUILD_INFO packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_INFO.Result.NotInGuild:
            SingleTon<UserData>.Instance.Guild = null;
            break;

        case PKT_MR_SC_GUILD_INFO.Result.Success:
            if (SingleTon<UserData>.Instance.Guild == null)
            {
                SingleTon<UserData>.Instance.Guild = new GuildInfo(packet);
                // Once a guild exists, any pending join request name is cleared.
                SingleTon<UserData>.Instance.JoinSentGuildName = string.Empty;
            }
            else
            {
                // Each field is overwritten from the reply, and the members and skills are
                // replaced through SetMembers and SetSkills.
                SingleTon<UserData>.Instance.Guild.Level = packet.guildLevel;
                SingleTon<UserData>.Instance.Guild.TotalExp = packet.guildExp;
                SingleTon<UserData>.Instance.Guild.Gold = packet.guildCurrentGold;
                SingleTon<UserData>.Instance.Guild.TotalGold = packet.guildAccumulatedGold;
                SingleTon<UserData>.Instance.Guild.Notice = packet.guildNotice;
                SingleTon<UserData>.Instance.Guild.Mark = GuildMarkTable.GetMarkImage(packet.guildMark);
                SingleTon<UserData>.Instance.Guild.SetMembers(packet.guildMembers);
                SingleTon<UserData>.Instance.Guild.SetSkills(packet.guildSKills);
            }
            break;
        }
    }

    private void OnCollectionInfo(PKT_MR_SC_COLLECTION_INFO packet)
    {
        SingleTon<UserData>.Instance.Collection = packet.collection;

        // The 25 and 40 collections are replaced along with the main collection. OnStageEnd adds
        // new entries to them afterwards.
        SingleTon<UserData>.Instance.Collection25 = packet.collection25;
        SingleTon<UserData>.Instance.Collection40 = packet.collection40;
    }

    private void OnCollectionRewardList(PKT_MR_SC_COLLECTION_REWARD_LIST packet)
    {
        // The reward list is replaced as a whole. A single collection reward only appends to it.
        SingleTon<UserData>.Instance.ClearRewardList();
        SingleTon<UserData>.Instance.AddCollectionReward(packet.collectionIDs);
    }

    private void OnCollectionReward(PKT_MR_SC_COLLECTION_REWARD packet)
    {
        // A single reward is passed as a one-element array to the same AddCollectionReward, so it
        // is appended without clearing.
        SingleTon<UserData>.Instance.AddCollectionReward(new short[] { packet.collectionID });
    }

    private void OnBuyGemSocket(PKT_MR_SC_BUY_GEM_SOCKET packet)
    {
        // Gem type 1 opens socket 0.
        int idx = (int)packet.gemType - 1;
        if (ItemType.Character == packet.itemType)
        {
            var characterData = SingleTon<UserData>.Instance.CharacterInven.GetItem(packet.itemUID);
            characterData.OpenGemSocket(idx);
        }
        else if (ItemType.Cardmon == packet.itemType)
        {
            var cardmonData = SingleTon<UserData>.Instance.CardmonInven.GetItem(packet.itemUID);
            cardmonData.OpenGemSocket(idx);
        }

        // Only Cubic, Gold and SocialPoint update a balance. Other buy types leave the balances as
        // they are.
        if (BuyType.Cubic == packet.buyType)
        {
            SingleTon<UserData>.Instance.Cubic = packet.remainingValue;
        }
        else if (BuyType.Gold == packet.buyType)
        {
            SingleTon<UserData>.Instance.Gold = packet.remainingValue;
        }
        else if (BuyType.SocialPoint == packet.buyType)
        {
            SingleTon<UserData>.Instance.Social = packet.remainingValue;
        }

        UIManager.Instance.OpenInstantMessageBox(383);
    }

    private void OnAcceptVipReward(PKT_MR_SC_ACCEPT_VIP_REWARD packet)
    {
        UIManager.Instance.OpenInstantMessageBox(343);
        VIPData vipData = SingleTon<VIPDatas>.Instance.GetData(packet.rewardVipGrade);
        // GetData's result is used directly, so the grade in the reply must be one that VIPDatas
        // holds.
        vipData.IsAccepted = true;
    }

    private void OnAcceptPost(PKT_MR_SC_ACCEPT_POST packet)
    {
        // The post is removed first, and then every currency, timer and VIP value is replaced.
        SingleTon<UserData>.Instance.Post.RemoveData(packet.postKey, true);
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.RP = packet.rp;

        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);

        // Reset before the switch, so it stays null when the post held no character, cardmon or
        // gem.
        MRResult.AcceptedPostItem = null;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;
        switch (packet.itemType)
        {
        case ItemType.Character:
            MRResult.AcceptedPostItem = SingleTon<UserData>.Instance.AddCharacter(packet.itemUID, packet.itemID, false) as CharacterData;
            break;
        case ItemType.Cardmon:
            MRResult.AcceptedPostItem = SingleTon<UserData>.Instance.AddCardmon(packet.itemUID, packet.itemID, false) as CardmonData;
            break;
        case ItemType.Gem:
            MRResult.AcceptedPostItem = SingleTon<UserData>.Instance.AddGem(packet.itemUID, packet.itemID, true) as GemData;
            break;
        }

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private void OnTutorialInfo(PKT_MR_SC_TUTORIAL_INFO packet)
    {
        // The tutorial info is stored, and the village loading frame opens at once.
        GlobalData.TutorialInfo = packet;

        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }

    private void OnReinforce(PKT_MR_SC_REINFORCE packet)
    {
        SingleTon<UserData>.Instance.Gold = packet.remainingGold;
        if (ItemType.Character == packet.itemType)
        {
            // The consumed material is removed from its inventory. The level and points come from
            // the reply whether or not the reinforce succeeded.
            SingleTon<UserData>.Instance.CharacterInven.RemoveItem(packet.deletedItemUID, true);  
        }
        else if (ItemType.Cardmon == packet.itemType)
        {
            SingleTon<UserData>.Instance.CardmonInven.RemoveItem(packet.deletedItemUID, true);
        }

        MRResult.IsSuccessReinforce = packet.success;
        MRResult.ReinforceLevel = packet.curReinforceLevel;
        MRResult.ReinforcePoint = packet.curReinforcePoint;

        // The mission refresh is queued only when the reinforce succeeded.
        if (packet.success)
        {
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
            MRNetwork.GameServer.Enqueue(packets);
        }
    }

    private static void OnPvpNormalReward(PKT_MR_SC_PVP_NORMAL_REWARD packet)
    {
        UIManager.Instance.OpenInstantMessageBox(421);
        SingleTon<UserData>.Instance.IsExistPVPReward = false;
    }

    private static void OnPvpEventRewardList(PKT_MR_SC_PVP_EVENT_REWARD_LIST packet)
    {
        SingleTon<ColosseumData>.Instance.SetRewardDatas(packet.pvpEventRewardList);
    }

    /// <summary>
    /// Notes come in pages of 15, up to 45. The index is the current count rounded down to a
    /// multiple of 15. For example, 30 notes give index 30, and 37 notes give index 30.
    /// </summary>
    private static void OnNoteInfo(PKT_MR_SC_NOTE_INFO packet)
    {
        SingleTon<UserData>.Instance.Note.SetDatas(packet.notes);

        int current = SingleTon<UserData>.Instance.Note.Count;
        // A short page, or 45 or more stored notes, ends the paging.
        if (15 == packet.notes.Length && 45 > current)
        {
            PKT_MR_CS_NOTE_INFO packet1 = new PKT_MR_CS_NOTE_INFO();
            packet1.index = (current / 15) * 15;

            MRProtocol[] packets = new MRProtocol[] { packet1 };
            MRNetwork.GameServer.Enqueue(packets);
        }
    }

    private void OnLogin(PKT_MR_SC_LOGIN packet)
    {
        // Plain login sets the same fields as platform login, but it reads postExists and queues
        // no extra request.
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);    
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);    
        SingleTon<UserData>.Instance.RP = packet.rp;
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);

        SingleTon<UserData>.Instance.Nickname = packet.NickName;
        SingleTon<UserData>.Instance.IsReview = ((0 == packet.review) ? false : true);
        SingleTon<UserData>.Instance.IsPostExists = ((0 == packet.postExists) ? false : true);
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;
        SingleTon<MRTimer>.Instance.SetLoginTime(packet.serverTime);
    }

    private void OnRegPushIDAnd(PKT_MR_SC_REG_PUSHID_AND packet)
    {
    }

    private void OnGuildSetPosition(PKT_MR_SC_GUILD_SET_POSITION packet)
    {
        // Every result, Success included, is written to MRResult.GuildSetPositionResult. Only
        // NotMaster and AlreadyExistsSubMaster open a dialog.
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_SET_POSITION.Result.DBError:
            Log.Info("DB에러");
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.DBError;
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.GuildLocked:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.GuildLocked;

            PKT_MR_CS_GUILD_SET_POSITION sendPacket1 = new PKT_MR_CS_GUILD_SET_POSITION();
            // The resend takes both the member nickname and the position from MRResult.
            sendPacket1.memberNickname = MRResult.GuildMemberNickName;
            sendPacket1.position = MRResult.GuildPosition;

            MRNetwork.GameServer.Enqueue(sendPacket1);
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.CannotSetMyself:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.CannotSetMyself;
            Log.Info("자기 자신의 포지션을 설정 할 수 없습니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.NotMaster:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.NotMaster;
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 752, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.NotAllowedPosition:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.NotAllowedPosition;
            Log.Info("허용되는 포지션이 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.AlreadyExistsSubMaster:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.AlreadyExistsSubMaster;
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 751, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.InvalidPosition:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.InvalidPosition;
            Log.Info("이상한 포지션 값입니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.SamePositoin:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.SamePositoin;
            Log.Info("같은 포지션으로 설정 할 수 없습니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.NotInGuild:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.NotInGuild;
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.NotExistsMember:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.NotExistsMember;
            Log.Info("길드 마스터가 아니면 불가능.. 이상하다");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.NotMember:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.NotMember;
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_SET_POSITION.Result.Success:
            MRResult.GuildSetPositionResult = PKT_MR_SC_GUILD_SET_POSITION.Result.Success;
            break;
        }
    }

    private void OnGuildCreate(PKT_MR_SC_GUILD_CREATE packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_CREATE.Result.AlreadyInGuild:
            Log.Info("이미 길드에 속해 있습니다.");
            break;

        case PKT_MR_SC_GUILD_CREATE.Result.DBError:
            Log.Info("DB에러");
            break;

        // DuplicatedGuildName, EmptyString and InvalidStringFormat are shown to the player. The
        // other failures only log.
        case PKT_MR_SC_GUILD_CREATE.Result.DuplicatedGuildName:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 312, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_CREATE.Result.EmptyString:
        case PKT_MR_SC_GUILD_CREATE.Result.InvalidStringFormat:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 736, MessageBoxIcon.Notice);
            break;

        case PKT_MR_SC_GUILD_CREATE.Result.NotEnoughMoney:
            Log.Info("길드 생성자금이 부족합니다.");
            break;

        case PKT_MR_SC_GUILD_CREATE.Result.Success:
            // Success replaces gold, clears any pending join name and registers
            // GlobalData.CreateGuildName under "guildname" before toast 738 opens.
            SingleTon<UserData>.Instance.Gold = packet.remainingMoney;
            SingleTon<UserData>.Instance.JoinSentGuildName = string.Empty;

            StringMap.RegisterString("guildname", GlobalData.CreateGuildName);
            UIManager.Instance.OpenInstantMessageBox(738);

            // A guild info request is queued. With no guild object yet, OnGuildInfo creates one
            // and clears the join name again.
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_GUILD_INFO() };
            MRNetwork.GameServer.Enqueue(packets);
            break;
        }
    }

    private void OnGemSocketPrice(PKT_MR_SC_GET_GEM_SOCKET_PRICE packet)
    {
        GlobalData.GemSocketPriceList = packet.gemSocketPrice;
    }

    private void OnFriendListRequestSent(PKT_MR_SC_FRIEND_LIST_REQUEST_SENT packet)
    {
        SingleTon<UserData>.Instance.Friend.SetInviteFriends(packet.friendListRequestSent);
    }

    private void OnFriendRequestCancel(PKT_MR_SC_FRIEND_REQUEST_CANCEL packet)
    {
        switch (packet.result)
        {
        case FriendRequestCancelResult.Success:
            // Success removes the sent invite by the reply's nickname and shows toast 409.
            SingleTon<UserData>.Instance.Friend.RemoveInviteFriend(packet.friendNickName, true);
            UIManager.Instance.OpenInstantMessageBox(409);
            break;

        case FriendRequestCancelResult.DBError:
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, MessageBoxIcon.Notice);
            break;

        case FriendRequestCancelResult.NotExistsRequest:
            // This result drops the invite by the saved nickname and queues a full friend list
            // reload.
            SingleTon<UserData>.Instance.Friend.RemoveInviteFriend(MRResult.LastCancelFriendNickname, true);
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 397, MessageBoxIcon.Notice);

            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_FRIEND_LIST() };
            MRNetwork.GameServer.Enqueue(packets);
            break;
        }
    }

    private void OnCardmonInfo(PKT_MR_SC_CARDMON_INFO packet)
    {
        SingleTon<UserData>.Instance.CardmonInven.ClearItem();
        SingleTon<UserData>.Instance.AddCardmon(packet.cardmons);
    }

    private static void OnPayPlatform(PKT_MR_SC_PAY_PLATFORM packet)
    {
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_MiSSION_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private static void OnWorldRaidBattleEnd(PKT_MR_SC_WORLD_RAID_BATTLE_END packet)
    {
        // RaidResult.Do receives whether the boss HP is 0, along with the HP left.
        RaidResult.Do(packet.bossCurrentHP == 0, packet.bossCurrentHP);
    }

    /// <summary>
    /// After the deck is saved, the edited UIDs are cleared and the saved deck becomes the new
    /// baseline.
    /// </summary>
    private void OnRegisterCardDeck(PKT_MR_SC_REGISTER_CARD_DECK packet)
    {
        // Characters and cardmons are set from the registered UIDs before GetDeckActorUIDs reads
        // them as the new baseline.
        SingleTon<UserData>.Instance.Deck.SetCharacter(packet.registeredCharacterUID);
        SingleTon<UserData>.Instance.Deck.SetCardmons(packet.registeredCardmonUID);

        GlobalData.NewDeckUIDs = null;
        GlobalData.OriginDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();
    }
    private void OnGuildJoinRequestRefusal(PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.DBError:
            Log.Info("DB에러");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.GuildLocked:
            PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL sendPacket = new PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL();
            sendPacket.refusalUserNickname = MRResult.GuildJoinRefusalNickName;

            MRNetwork.GameServer.Enqueue(sendPacket);
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.NoAuth:
            Log.Info("인증실패");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.NotExistsRequest:
            Log.Info("요청이 존재하지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result.Success:
            // Success removes the refused request by the reply's nickname, so UserData.Guild must
            // exist.
            SingleTon<UserData>.Instance.Guild.RemoveJoinRequest(packet.refusalUserNickname);
            break;
        }
    }

    /// <summary>
    /// endTime holds year, month, day, hour, minute and second. When the event is closed, the end
    /// time is set 5 minutes before server time so it reads as already ended.
    /// </summary>
    private void OnFirstPurchaseEventInfo(PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO packet)
    {
        if (packet.isOpened)
        {
            // endTime needs six parts, and the DateTime constructor throws if any part is out of
            // range.
            SingleTon<UserData>.Instance.FirstPurchaseEventTime = new DateTime(packet.endTime[0], packet.endTime[1], packet.endTime[2], packet.endTime[3], packet.endTime[4], packet.endTime[5]);
            SingleTon<UserData>.Instance.IsExistFirstPurchaseInfo = packet.existsPurchaseInfo;
        }
        else
        {
            SingleTon<UserData>.Instance.FirstPurchaseEventTime = MRUtil.AddMinutes(SingleTon<MRTimer>.Instance.ServerTime, -5);
            // A closed event sets IsExistFirstPurchaseInfo to true.
            SingleTon<UserData>.Instance.IsExistFirstPurchaseInfo = true;
        }
    }

    /// <summary>
    /// The price table is cleared before refilling, so products missing from this list are dropped.
    /// On Google Play every product ID is also registered for detail lookup.
    /// </summary>
    private void OnCubicPriceList(PKT_MR_SC_CUBIC_PRICE_LIST packet)
    {
        CubicTable.Clear();
        CubicTable.AddCubicProperties(packet.cubicPriceList);
        CubicTable.AddCubicPackageItem(packet.packageItemList);

        SingleTon<MRUpdateTime>.Instance[InfoType.CubicPrice].UpdateLastTime();

        // The store is chosen by LocalSaveData.inAppType, not by loginMode.
        PlatformType platform = LocalSaveData.Instance.inAppType;
        if (PlatformType.GOOGLE == platform)
        {
            foreach (CubicPrice cubic in packet.cubicPriceList)
            {
                SingleTon<GooglePlay>.Instance.AddSkuForDetailInfo(cubic.productID);
            }
        }
    }

    private void OnAcceptPartTimeGoldAll(PKT_MR_SC_ACCEPT_PART_TIME_GOLD_ALL packet)
    {
        SingleTon<UserData>.Instance.Gold = packet.userGold;
        // Each listed slot's gold and countdown are replaced, and slots not listed keep their
        // values.
        foreach (PartTimeGoldInfo pav in packet.partTimeGoldInfoList)
        {
            PartTimeData partTimeData = SingleTon<PartTime>.Instance.GetData(pav.id);
            partTimeData.Gold = pav.gold;
            partTimeData.SetGoldLeftSecond(pav.goldLeftSec);
        }

        UIManager.Instance.OpenInstantMessageBox(446);
    }

    /// <summary>
    /// Reads one framed reply. The first two bytes are the length. In plain mode the packet ID is
    /// read at offset 2. In crypto mode the ID is the first field of the decrypted reader. The ID
    /// chooses the packet type registered in OnPostStart. An ID that was never registered is
    /// logged, and the dictionary lookup that follows then throws.
    /// </summary>
    protected override void OnReceive(byte[] stream)
    {
        // BitConverter reads in the device's byte order. The length is used only in plain mode,
        // where it is passed to Derialize.
        ushort packetLength = System.BitConverter.ToUInt16(stream, 0);
        if (!m_serverInfo.isCrypto)
        {
            ushort packetID = System.BitConverter.ToUInt16(stream, 2);
            Log.Error(m_packetMap.ContainsKey(packetID), string.Format("(GameServer.OnReceive){0}은 등록된 패킷 ID가 아닙니다.", (MR_PROTOCOL)packetID));

            // Activator creates an empty instance of the registered class, and Derialize fills it
            // from the whole frame and the length.
            CalsaNexProtocol packet = Activator.CreateInstance(m_packetMap[packetID]) as CalsaNexProtocol;
            packet.Derialize(stream, packetLength);
            OnProcPacket(packet);
        }
        else
        {
            // The key and IV come from the base component. The ID must be read from this reader,
            // because the bytes after the length header are not readable as plain text.
            BinaryReader reader = CalsaNexProtocol.CreateCryptoBinaryReader(stream, m_key, m_iv);
            ushort packetID = reader.ReadUInt16();
            // The same ID is logged in the editor and on devices. The editor line only adds color
            // tags.
            if (UnityEngine.Application.isEditor)
            {
                UnityEngine.Debug.Log(string.Format("Packet ID : <color=cyan>{0}</color>    PROTOCOL ID : <color=cyan>{1}</color>", packetID, (MR_PROTOCOL)packetID));
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("Packet ID : {0} PROTOCOL ID : {1}", packetID, (MR_PROTOCOL)packetID));
            }

            Log.Error(m_packetMap.ContainsKey(packetID), string.Format("(GameServer.OnReceive){0}은 등록된 패킷 ID가 아닙니다.", (MR_PROTOCOL)packetID));

            CalsaNexProtocol packet = Activator.CreateInstance(m_packetMap[packetID]) as CalsaNexProtocol;
            // DerializeCrypto receives the ID that was already read, together with the reader.
            packet.DerializeCrypto(packetID, reader);
            OnProcPacket(packet);
            // The reader is closed only after the handler returns, so a handler that throws leaves
            // it open.
            reader.Close();
        }
    }

    /// <summary>
    /// Clears the queue left from an earlier session, then builds the ID tables used by OnReceive
    /// and OnProcPacket. A reply whose ID is missing here cannot be decoded.
    /// </summary>
    protected override void OnPostStart()
    {
        m_sendPacketList.Clear();

        // The disconnect notice is registered like any other packet so it can be decoded, but
        // OnProcPacket handles it before the table lookup.
        this.RegisterPacket<PKT_MR_SC_DISCONNECT>(MR_PROTOCOL.DISCONNECT, OnDisconnect);
        this.RegisterPacket<PKT_MR_SC_LOGIN>(MR_PROTOCOL.LOGIN, OnLogin);
        this.RegisterPacket<PKT_MR_SC_LOGIN_PLATFORM>(MR_PROTOCOL.LOGIN_PLATFORM, OnLoginPlatform);
        this.RegisterPacket<PKT_MR_SC_REG_PUSHID_AND>(MR_PROTOCOL.REG_PUSHID_AND, OnRegPushIDAnd);
        this.RegisterPacket<PKT_MR_SC_CUBIC_PRICE_LIST>(MR_PROTOCOL.CUBIC_PRICE_LIST, OnCubicPriceList);
        this.RegisterPacket<PKT_MR_SC_CUBIC_EVENT_INFO>(MR_PROTOCOL.CUBIC_EVENT_INFO, OnCubicEventInfo);    
        this.RegisterPacket<PKT_MR_SC_ATTENDANCE_CALENDAR>(MR_PROTOCOL.ATTENDANCE_CALENDAR, OnCallendar);
        this.RegisterPacket<PKT_MR_SC_COLLECTION_INFO>(MR_PROTOCOL.COLLECTION_INFO, OnCollectionInfo);
        this.RegisterPacket<PKT_MR_SC_COLLECTION_REWARD_LIST>(MR_PROTOCOL.COLLECTION_REWARD_LIST, OnCollectionRewardList);
        this.RegisterPacket<PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO>(MR_PROTOCOL.FIRST_PURCHASE_EVENT_INFO, OnFirstPurchaseEventInfo);   
        this.RegisterPacket<PKT_MR_SC_GAMBLE_LIST>(MR_PROTOCOL.GAMBLE_LIST, OnGambleList);
        this.RegisterPacket<PKT_MR_SC_GAMBLE>(MR_PROTOCOL.GAMBLE, OnGamble);
        this.RegisterPacket<PKT_MR_SC_CHARACTER_INFO>(MR_PROTOCOL.CHARACTER_INFO, OnCharacterInfo);
        this.RegisterPacket<PKT_MR_SC_CARDMON_INFO>(MR_PROTOCOL.CARDMON_INFO, OnCardmonInfo);
        this.RegisterPacket<PKT_MR_SC_GEM_INFO>(MR_PROTOCOL.GEM_INFO, OnGemInfo);
        this.RegisterPacket<PKT_MR_SC_ENCHANTED_GEM_INFO>(MR_PROTOCOL.ENCHANTED_GEM_INFO, OnEnchantedGemInfo);
        this.RegisterPacket<PKT_MR_SC_TUTORIAL_INFO>(MR_PROTOCOL.TUTORIAL_INFO, OnTutorialInfo);
        this.RegisterPacket<PKT_MR_SC_TUTORIAL_CLEAR>(MR_PROTOCOL.TUTORIAL_CLEAR, OnTutorialClear);
        // Protocol names and packet names do not always match. For example, VIP_LIST maps to
        // PKT_MR_SC_VIP_INFO and MISSION_LIST maps to PKT_MR_SC_MISSION_INFO, so lookups go by the
        // protocol value.
        this.RegisterPacket<PKT_MR_SC_VIP_INFO>(MR_PROTOCOL.VIP_LIST, OnVipInfo);
        this.RegisterPacket<PKT_MR_SC_MiSSION_TYPE_INFO>(MR_PROTOCOL.MISSION_TYPE_LIST, OnMissionTypeInfo);
        this.RegisterPacket<PKT_MR_SC_REVIEW>(MR_PROTOCOL.REVIEW, OnReview);        
        this.RegisterPacket<PKT_MR_SC_MISSION_INFO>(MR_PROTOCOL.MISSION_LIST, OnMissionInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_INFO>(MR_PROTOCOL.PVP_EVENT_INFO, OnPvpEventInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO>(MR_PROTOCOL.PVP_EVENT_NEXT_SEASON_INFO, OnPvpEventNextInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO>(MR_PROTOCOL.PVP_EVENT_LAST_SEASON_INFO, OnPvpEventLastInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_REWARD_LIST>(MR_PROTOCOL.PVP_EVENT_REWARD_LIST, OnPvpEventRewardList);   
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_RANKING_LIST>(MR_PROTOCOL.PVP_EVENT_RANKING_LIST, OnPvpEventRankingList);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_BATTLE_START>(MR_PROTOCOL.PVP_EVENT_BATTLE_START, OnPvpEventBattleStart);
        this.RegisterPacket<PKT_MR_SC_PVP_EVENT_BATTLE_END>(MR_PROTOCOL.PVP_EVENT_BATTLE_END, OnPvpEventBattleEnd);
        this.RegisterPacket<PKT_MR_SC_NOTE_INFO>(MR_PROTOCOL.NOTE_INFO, OnNoteInfo);
        this.RegisterPacket<PKT_MR_SC_PART_TIME_LIST>(MR_PROTOCOL.PART_TIME_LIST, OnPartTimeList);
        this.RegisterPacket<PKT_MR_SC_POST_INFO>(MR_PROTOCOL.POST_INFO, OnPostInfo);
        this.RegisterPacket<PKT_MR_SC_WORLDBOSS_INFO>(MR_PROTOCOL.WORLDBOSS_INFO, OnWorldBossInfo);
        this.RegisterPacket<PKT_MR_SC_WORLDBOSS_RANKING>(MR_PROTOCOL.WORLDBOSS_RANKING, OnWorldBossRanking);
        this.RegisterPacket<PKT_MR_SC_WORLDBOSS_REWARDINFO>(MR_PROTOCOL.WORLDBOSS_REWARDINFO, OnWorldBossRewardInfo);
        this.RegisterPacket<PKT_MR_SC_WORLDBOSS_START>(MR_PROTOCOL.WORLDBOSS_START, OnWorldBossStart);
        this.RegisterPacket<PKT_MR_SC_WORLDBOSS_END>(MR_PROTOCOL.WORLDBOSS_END, OnWorldBossEnd);
        this.RegisterPacket<PKT_MR_SC_UPDATE_EP_BP>(MR_PROTOCOL.UPDATE_EP_BP, OnUpdateEPBP);
        this.RegisterPacket<PKT_MR_SC_UPDATE_RP>(MR_PROTOCOL.UPDATE_RP, OnUpdateRP);  
        this.RegisterPacket<PKT_MR_SC_COLLECTION_REWARD>(MR_PROTOCOL.COLLECTION_REWARD, OnCollectionReward);
        this.RegisterPacket<PKT_MR_SC_TRANSFORM>(MR_PROTOCOL.TRANSFORM, OnTransform);
        this.RegisterPacket<PKT_MR_SC_COMPOSITION_LIST>(MR_PROTOCOL.COMPOSITION_LIST, OnCompositionList);
        this.RegisterPacket<PKT_MR_SC_COMPOSITION>(MR_PROTOCOL.COMPOSITION, OnComposition);
        this.RegisterPacket<PKT_MR_SC_CHECK_COUPON>(MR_PROTOCOL.CHECK_COUPON, OnCoupon);
        this.RegisterPacket<PKT_MR_SC_PAY_GOOGLE>(MR_PROTOCOL.PAY_GOOGLE, OnPayGoogle);   
        this.RegisterPacket<PKT_MR_SC_PAY_TSTORE>(MR_PROTOCOL.PAY_TSTORE, OnPayTStore);
        this.RegisterPacket<PKT_MR_SC_PAY_NAVER>(MR_PROTOCOL.PAY_NAVER, OnPayNaver);
        this.RegisterPacket<PKT_MR_SC_PAY_KT_OLLEH>(MR_PROTOCOL.PAY_KT_OLLEH, OnPayOlleh);   
        this.RegisterPacket<PKT_MR_SC_PAY_IOS>(MR_PROTOCOL.PAY_IOS, OnPayIos);   
        this.RegisterPacket<PKT_MR_SC_REGISTER_CARD_DECK>(MR_PROTOCOL.REGISTER_CARD_DECK, OnRegisterCardDeck);
        this.RegisterPacket<PKT_MR_SC_STAGE_INFO>(MR_PROTOCOL.STAGE_INFO, OnStageInfo);
        this.RegisterPacket<PKT_MR_SC_STAGE_START>(MR_PROTOCOL.STAGE_START, OnStageStart);
        this.RegisterPacket<PKT_MR_SC_STAGE_END>(MR_PROTOCOL.STAGE_END, OnStageEnd);
        this.RegisterPacket<PKT_MR_SC_TIME_EVENT_INFO>(MR_PROTOCOL.TIME_EVENT_INFO, OnTimeEventInfo);
        this.RegisterPacket<PKT_MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST>(MR_PROTOCOL.FACEBOOK_FRIEND_INVITED_FBID_LIST, OnFacebookFriendInvitedFBIDList);
        this.RegisterPacket<PKT_MR_SC_FACEBOOK_FRIEND_INVITE>(MR_PROTOCOL.FACEBOOK_FRIEND_INVITE, OnFacebookFriendInvite);
        this.RegisterPacket<PKT_MR_SC_FACEBOOK_FRIEND_REWARD_INFO>(MR_PROTOCOL.FACEBOOK_FRIEND_REWARD_INFO, OnFacebookFriendRewardInfo);        
        this.RegisterPacket<PKT_MR_SC_FRIEND_ACCEPT>(MR_PROTOCOL.FRIEND_ACCEPT, OnFriendAccept);
        this.RegisterPacket<PKT_MR_SC_FRIEND_CARD_INFO>(MR_PROTOCOL.FRIEND_CARD_INFO, OnFriendCardInfo);
        this.RegisterPacket<PKT_MR_SC_FRIEND_DELETE>(MR_PROTOCOL.FRIEND_DELETE, OnFriendDelete);
        this.RegisterPacket<PKT_MR_SC_FRIEND_LIST>(MR_PROTOCOL.FRIEND_LIST, OnFriendList);
        this.RegisterPacket<PKT_MR_SC_FRIEND_LIST_RECOMMENDED>(MR_PROTOCOL.FRIEND_LIST_RECOMMENDED, OnFriendListRecommanded);
        this.RegisterPacket<PKT_MR_SC_FRIEND_LIST_REQUEST_RECEIVED>(MR_PROTOCOL.FRIEND_LIST_REQUEST_RECEIVED, OnFriendListRequestReceived);
        this.RegisterPacket<PKT_MR_SC_FRIEND_LIST_REQUEST_SENT>(MR_PROTOCOL.FRIEND_LIST_REQUEST_SENT, OnFriendListRequestSent);
        this.RegisterPacket<PKT_MR_SC_FRIEND_REQUEST>(MR_PROTOCOL.FRIEND_REQUEST, OnFriendRequest);
        this.RegisterPacket<PKT_MR_SC_FRIEND_REQUEST_CANCEL>(MR_PROTOCOL.FRIEND_REQUEST_CANCEL, OnFriendRequestCancel);
        this.RegisterPacket<PKT_MR_SC_FRIEND_REQUEST_REFUSAL>(MR_PROTOCOL.FRIEND_REQUEST_REFUSAL, OnFriendRequestRefusal);        
        this.RegisterPacket<PKT_MR_SC_FRIEND_SEARCH>(MR_PROTOCOL.FRIEND_SEARCH, OnFriendSearch);
        this.RegisterPacket<PKT_MR_SC_GUILD_INFO>(MR_PROTOCOL.GUILD_INFO, OnGuildInfo);
        this.RegisterPacket<PKT_MR_SC_GUILD_CREATE>(MR_PROTOCOL.GUILD_CREATE, OnGuildCreate);
        this.RegisterPacket<PKT_MR_SC_GUILD_DELETE>(MR_PROTOCOL.GUILD_DELETE, OnGuildDelete);  
        this.RegisterPacket<PKT_MR_SC_GUILD_LIST>(MR_PROTOCOL.GUILD_LIST, OnGuildList);
        this.RegisterPacket<PKT_MR_SC_GUILD_DONATE>(MR_PROTOCOL.GUILD_DONATE, OnGuildDonate);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL>(MR_PROTOCOL.GUILD_JOIN_REQUEST_CANCEL, OnGuildJoinRequestCancel);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_SEND>(MR_PROTOCOL.GUILD_JOIN_REQUEST_SEND, OnGuildJoinRequestSend);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_SENT>(MR_PROTOCOL.GUILD_JOIN_REQUEST_SENT, OnGuildJoinRequestSent);
        this.RegisterPacket<PKT_MR_SC_GUILD_BAN_MEMBER>(MR_PROTOCOL.GUILD_BAN_MEMBER, OnGuildBanMember);
        this.RegisterPacket<PKT_MR_SC_GUILD_SET_POSITION>(MR_PROTOCOL.GUILD_SET_POSITION, OnGuildSetPosition);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED>(MR_PROTOCOL.GUILD_JOIN_REQUEST_RECEIVED, OnGuildJoinRequestReceived);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL>(MR_PROTOCOL.GUILD_JOIN_REQUEST_REFUSAL, OnGuildJoinRequestRefusal);
        this.RegisterPacket<PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT>(MR_PROTOCOL.GUILD_JOIN_REQUEST_ACCEPT, OnGuildJoinRequestAccept);
        this.RegisterPacket<PKT_MR_SC_GUILD_LEAVE>(MR_PROTOCOL.GUILD_LEAVE, OnGuildLeave);
        this.RegisterPacket<PKT_MR_SC_GUILD_INFO_MODIFY>(MR_PROTOCOL.GUILD_INFO_MODIFY, OnGuildInfoModify);
        this.RegisterPacket<PKT_MR_SC_GUILD_SKILL_UPGRADE>(MR_PROTOCOL.GUILD_SKILL_UPGRADE, OnGuildSkillUpgrade);
        this.RegisterPacket<PKT_MR_SC_GUILD_SEARCH>(MR_PROTOCOL.GUILD_SEARCH, OnGuildSearch);
        this.RegisterPacket<PKT_MR_SC_GUILD_SEARCH_LIST>(MR_PROTOCOL.GUILD_SEARCH_LIST, OnGuildSearchList);
        this.RegisterPacket<PKT_MR_SC_GUILD_SET_MARK>(MR_PROTOCOL.GUILD_SET_MARK, OnGuildSetMark);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_INFO>(MR_PROTOCOL.GUILD_DEFENSE_INFO, OnGuildDefenseInfo);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_START>(MR_PROTOCOL.GUILD_DEFENSE_START, OnGuildDefenseStart);    
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_END>(MR_PROTOCOL.GUILD_DEFENSE_END, OnGuildDefenseEnd);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_GUILD_REWARD>(MR_PROTOCOL.GUILD_DEFENSE_GUILD_REWARD, OnGuildDefenseGuildReward);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_MEMBER_REWARD>(MR_PROTOCOL.GUILD_DEFENSE_MEMBER_REWARD, OnGuildDefenseMemberReward);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_GUILD_RECORD>(MR_PROTOCOL.GUILD_DEFENSE_GUILD_RECORD, OnGuildDefenseGuildRecord);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_MEMBER_RECORD>(MR_PROTOCOL.GUILD_DEFENSE_MEMBER_RECORD, OnGuildDefenseMemberRecord);
        this.RegisterPacket<PKT_MR_SC_GUILD_DEFENSE_OLD_RECORD>(MR_PROTOCOL.GUILD_DEFENSE_OLD_RECORD, OnGuildDefenseOldRecord);
        this.RegisterPacket<PKT_MR_SC_SEND_SOCIAL_POINT>(MR_PROTOCOL.SEND_SOCIAL_POINT, OnSendSocialPoint);
        this.RegisterPacket<PKT_MR_SC_SELL>(MR_PROTOCOL.SELL, OnSell);
        this.RegisterPacket<PKT_MR_SC_SELL_ITEMS>(MR_PROTOCOL.SELL_ITEMS, OnSellItems);
        this.RegisterPacket<PKT_MR_SC_GET_GEM_SOCKET_PRICE>(MR_PROTOCOL.GEM_SOCKET_PRICE_LIST, OnGemSocketPrice);  
        this.RegisterPacket<PKT_MR_SC_BUY_GEM_SOCKET>(MR_PROTOCOL.BUY_GEM_SOCKET, OnBuyGemSocket);
        this.RegisterPacket<PKT_MR_SC_EQUIP_GEM>(MR_PROTOCOL.EQUIP_GEM, OnEquipGem);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_MISSION_REWARD>(MR_PROTOCOL.ACCEPT_MISSION_REWARD, OnAcceptMissionReward);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_MISSION_REWARD_ALL>(MR_PROTOCOL.ACCEPT_MISSION_REWARD_ALL, OnAcceptMissionRewardAll);
        this.RegisterPacket<PKT_MR_SC_BUY_PART_TIME_PLACE>(MR_PROTOCOL.BUY_PART_TIME_PLACE, OnBuyPartTimePlace);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_PART_TIME_BONUS>(MR_PROTOCOL.ACCEPT_PART_TIME_BONUS, OnAcceptPartTimeBonus);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_PART_TIME_GOLD>(MR_PROTOCOL.ACCEPT_PART_TIME_GOLD, OnAcceptPartTimeGold);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_PART_TIME_GOLD_ALL>(MR_PROTOCOL.ACCEPT_PART_TIME_GOLD_ALL, OnAcceptPartTimeGoldAll);
        this.RegisterPacket<PKT_MR_SC_REGISTER_PART_TIME_DECK>(MR_PROTOCOL.REGISTER_PART_TIME_DECK, OnRegisterPartTimeDeck);
        this.RegisterPacket<PKT_MR_SC_UPDATE_PART_TIME_GOLD>(MR_PROTOCOL.UPDATE_PART_TIME_GOLD, OnUpdatePartTimeGold);  
        this.RegisterPacket<PKT_MR_SC_REFRESH_POST>(MR_PROTOCOL.REFRESH_POST, OnRefreshPost);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_POST>(MR_PROTOCOL.ACCEPT_POST, OnAcceptPost);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_POST_ALL>(MR_PROTOCOL.ACCEPT_POST_ALL, OnAcceptPostAll);
        this.RegisterPacket<PKT_MR_SC_CONVERSION>(MR_PROTOCOL.CONVERSION, OnConversion);
        this.RegisterPacket<PKT_MR_SC_CONVERSION_LIST>(MR_PROTOCOL.CONVERSION_LIST, OnConversionList);
        this.RegisterPacket<PKT_MR_SC_SEND_NOTE>(MR_PROTOCOL.SEND_NOTE, OnSendNote);
        this.RegisterPacket<PKT_MR_SC_DELETE_NOTE>(MR_PROTOCOL.DELETE_NOTE, OnDeleteNote);
        this.RegisterPacket<PKT_MR_SC_ENCHANT_GEM>(MR_PROTOCOL.ENCHANT_GEM, OnEnchantGem);
        this.RegisterPacket<PKT_MR_SC_ENCHANT_GEM_INFO>(MR_PROTOCOL.ENCHANT_GEM_INFO, OnEnchantGemInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_NORMAL_END>(MR_PROTOCOL.PVP_NORMAL_END, OnPvpNormalEnd);
        this.RegisterPacket<PKT_MR_SC_PVP_NORMAL_INFO>(MR_PROTOCOL.PVP_NORMAL_INFO, OnPvpNormalInfo);
        this.RegisterPacket<PKT_MR_SC_PVP_NORMAL_RANKING>(MR_PROTOCOL.PVP_NORMAL_RANKING, OnPvpNormalRanking);
        this.RegisterPacket<PKT_MR_SC_PVP_NORMAL_REWARD>(MR_PROTOCOL.PVP_NORMAL_REWARD, OnPvpNormalReward);
        this.RegisterPacket<PKT_MR_SC_PVP_NORMAL_START>(MR_PROTOCOL.PVP_NORMAL_START, OnPvpNormalStart);
        this.RegisterPacket<PKT_MR_SC_PVP_REWARD_LIST>(MR_PROTOCOL.PVP_REWARD_LIST, OnPvpRewardList);
        this.RegisterPacket<PKT_MR_SC_SHOP_BUY>(MR_PROTOCOL.SHOP_BUY, OnShopBuy);
        this.RegisterPacket<PKT_MR_SC_SHOP_LIST>(MR_PROTOCOL.SHOP_LIST, OnShopList);    
        this.RegisterPacket<PKT_MR_SC_WORLD_RAID_BATTLE_START>(MR_PROTOCOL.WORLD_RAID_BATTLE_START, OnWorldRaidBattleStart);
        this.RegisterPacket<PKT_MR_SC_WORLD_RAID_BATTLE_END>(MR_PROTOCOL.WORLD_RAID_BATTLE_END, OnWorldRaidBattleEnd);
        this.RegisterPacket<PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE>(MR_PROTOCOL.WORLD_RAID_BATTLE_UPDATE, OnWorldRaidBattleUpdate);
        this.RegisterPacket<PKT_MR_SC_WORLD_RAID_INFO>(MR_PROTOCOL.WORLD_RAID_INFO, OnWorldRaidInfo);
        this.RegisterPacket<PKT_MR_SC_WORLD_RAID_LIST>(MR_PROTOCOL.WORLD_RAID_LIST, OnWorldRaidList);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_VIP_REWARD>(MR_PROTOCOL.ACCEPT_VIP_REWARD, OnAcceptVipReward);
        this.RegisterPacket<PKT_MR_SC_REINFORCE>(MR_PROTOCOL.REINFORCE, OnReinforce);
        this.RegisterPacket<PKT_MR_SC_REINFORCE_LIST>(MR_PROTOCOL.REINFORCE_LIST, OnReinforceList);
        this.RegisterPacket<PKT_MR_SC_EXTRACT_GEM>(MR_PROTOCOL.EXTRACT_GEM, OnExtractGem);
        this.RegisterPacket<PKT_MR_SC_EXTRACT_GEM_LIST>(MR_PROTOCOL.EXTRACT_GEM_LIST, OnExtractGemList);
        this.RegisterPacket<PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD>(MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD, OnAccepDirecttMissionReward);   
        this.RegisterPacket<PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD_ALL>(MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD_ALL, OnAccepDirecttMissionRewardAll);
        this.RegisterPacket<PKT_MR_SC_QIHOO_INFO>(MR_PROTOCOL.QIHOO_INFO, OnQihooInfo);
        this.RegisterPacket<PKT_MR_SC_GAME_NOTICE>(MR_PROTOCOL.GAME_NOTICE, OnGameNotice);
        this.RegisterPacket<PKT_MR_SC_PAY_PLATFORM>(MR_PROTOCOL.PAY_PLATFORM, OnPayPlatform);
    }

    /// <summary>
    /// When connecting times out, OK retries the connection. If the retry throws synchronously, a
    /// second dialog quits.
    /// </summary>
    protected override void OnConnectTimeOut()
    {
        // The indicator is closed while the dialog waits, and the OK callback reopens it before
        // retrying.
        UIManager.Instance.CloseIndicator();

        UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 392, MessageBoxIcon.Notice, (UIElement ui, DataBinder dataBinder)=>
            {
                UIManager.Instance.OpenIndicator();

                try
                {
                    // The retry passes the same callbacks as a normal connect, so a successful
                    // retry sends the queue head through OnUserConnected.
                    Connect(OnUserConnected, OnUserDisconnected);
                }
                catch (Exception e)
                {
                    UIManager.Instance.CloseIndicator();

                    GlobalData.IsAbleBackButton = false;

                    Log.Warning("(PatchGameServer.OnConnectTimeOut) IsKeepConnect : true");
                    Log.Warning("(PatchGameServer.OnConnectTimeOut) SendPacketQueue Count : " + m_sendPacketList.Count);
                    Log.Error("(PatchGameServer.OnConnectTimeOut) Message : {0}", e.Message);

                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 392, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                }
            });

    }

    /// <summary>
    /// A drop while already connected is not retried. The game quits.
    /// </summary>
    protected override void OnDisconnectWhenConnected()
    {
        UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 392, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
    }

    /// <summary>
    /// The timeout is in seconds (15). The retry count is the total number of attempts (2), and
    /// both are used by the base connector.
    /// </summary>
    public void SetServerInfo(string ip, UInt16 port)
    {
        Debug.Log("IP : " + ip);
        Debug.Log("Port : " + port);

        // These fields are only stored here. A connection that is already open is not changed
        // until the next Connect.
        m_serverInfo.ip = ip;
        m_serverInfo.port = port;
        m_serverInfo.timeOut = 15F;//15초
        m_serverInfo.retryCount = 2;//총 2번 시도함
    }

    /// <summary>
    /// Every Enqueue overload with a callback registers the callback before the packets. The
    /// callback runs after the reply to the last request in the queue, which may be a later request
    /// than the ones passed here.
    /// </summary>
    public void Enqueue(MRProtocol packet1, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, MRProtocol packet11, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10, packet11);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, MRProtocol packet11, MRProtocol packet12, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10, packet11, packet12);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, MRProtocol packet11, MRProtocol packet12, MRProtocol packet13, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10, packet11, packet12, packet13);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, MRProtocol packet11, MRProtocol packet12, MRProtocol packet13, MRProtocol packet14, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10, packet11, packet12, packet13, packet14);
    }

    public void Enqueue(MRProtocol packet1, MRProtocol packet2, MRProtocol packet3, MRProtocol packet4, MRProtocol packet5, MRProtocol packet6, MRProtocol packet7, MRProtocol packet8, MRProtocol packet9, MRProtocol packet10, MRProtocol packet11, MRProtocol packet12, MRProtocol packet13, MRProtocol packet14, MRProtocol packet15, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packet1, packet2, packet3, packet4, packet5, packet6, packet7, packet8, packet9, packet10, packet11, packet12, packet13, packet14, packet15);
    }

    /// <summary>
    /// The list is copied, so later changes to the caller's list do not affect the queue.
    /// </summary>
    public void Enqueue(List<MRProtocol> packets, Action afterAction)
    {
        AddAction(afterAction);
        Enqueue(packets.ToArray());
    }

    /// <summary>
    /// Appends requests to the send queue and starts sending if the queue was idle. Passing null or
    /// an empty array does nothing.
    /// </summary>
    public void Enqueue(params MRProtocol[] packets)
    {
        if (null == packets || 0 == packets.Length) return;

        foreach (MRProtocol packet in packets)
        {
            Log.Info("Enqueue Packet  : " + (MR_PROTOCOL)packet.packetID);
            m_sendPacketList.Add(packet);
        }

        if (false == m_isKeepAlive)
        {
            // The count equals the number just added only when the queue was empty beforehand. In
            // that case nothing is in flight and a connection must be opened. Otherwise the
            // running chain in OnProcPacket will reach these requests.
            if (m_sendPacketList.Count == packets.Length)
            {
                // For example, an empty queue plus 2 new requests gives Count 2, equal to Length,
                // so it connects. A queue that already held 1 gives 3, so nothing more is done
                // here.
                UIManager.Instance.OpenIndicator();

                Connect(OnUserConnected, OnUserDisconnected);
            }
        }
        else
        {
            // With keep-alive, a dropped connection is reopened, and OnUserConnected sends the
            // head.
            if (ConnectState.NotConnected == ConnectState)
            {
                UIManager.Instance.OpenIndicator();

                Connect(OnUserConnected, OnUserDisconnected);
            }
            else if (m_sendPacketList.Count == packets.Length)
            {
                UIManager.Instance.OpenIndicator();

                if (null == m_lastPacket)
                {
                    m_lastPacket = m_sendPacketList[0];
                }

                Send(m_lastPacket);
            }
        }
    }

    /// <summary>
    /// Puts a request at the front and makes it the one sent on connect. This is used to resend
    /// after a disconnect. Requests already queued stay behind it.
    /// </summary>
    public void ReplaceLast(MRProtocol packet)
    {
        m_lastPacket = packet;
        m_sendPacketList.Insert(0, packet);
        // This always reconnects, whatever the current state is.
        Connect(OnUserConnected, OnUserDisconnected);
    }

    /// <summary>
    /// While a disconnect notice is on screen, pausing and resuming change nothing, so the notice
    /// flow keeps control of the connection.
    /// </summary>
    public void OnApplicationPause(bool isPause)
    {
        if (m_isViewDisconnectNote)
            return;

        if (isPause)
        {
            //모든 정보 요청이 끝났는데, 연결이 되어 있다면 연결을 끊는다.
            if (0 == m_sendPacketList.Count && ConnectState.Connected == ConnectState)
            {
                // Pausing with nothing pending and a live connection disconnects.
                Disconnect();
            }
        }
        else
        {
            //요청해야 하는 패킷이 존재하는데, 접속이 끊겨져 있다면 재접속 한다.
            if (0 != m_sendPacketList.Count && ConnectState.NotConnected == ConnectState)
            {
                // Resuming with pending requests and no connection reconnects, and OnUserConnected
                // then sends m_lastPacket or the head.
                Connect(OnUserConnected, OnUserDisconnected);
            }

        }
    }

    /// <summary>
    /// Keep-alive stops OnProcPacket from disconnecting when the queue drains. Turning it off while
    /// idle and connected closes the connection at once.
    /// </summary>
    public bool IsKeepAlive
    {
        get
        {
            return m_isKeepAlive;
        }

        set
        {
            m_isKeepAlive = value;
            //Keep Alive 되어 있다가 Keep Alive 요청을 취소 하였는데 연결은 되어 있고, 요청해야할 패킷이 존재 하지 않는다면
            //서버와 연결을 끊는다.
            if (false == m_isKeepAlive && ConnectState.Connected == ConnectState && 0 == m_sendPacketList.Count)
            {
                Disconnect();
            }
        }
    }

    /// <summary>
    /// The queue and callbacks are cleared before disconnecting, so nothing is resent afterward.
    /// </summary>
    public void OnDestroy()
    {
        m_sendPacketList.Clear();
        m_actionList.Clear();
        Disconnect();
    }

    /// <summary>
    /// Null callbacks are dropped, so the action list holds only callable entries.
    /// </summary>
    private void AddAction(Action action)
    {
        if (null == action) return;

        m_actionList.Add(action);
    }

    /// <summary>
    /// Sends the pending head on connect, or the request that ReplaceLast set. This assumes the
    /// queue is not empty. An empty queue would throw on index 0.
    /// </summary>
    private void OnUserConnected()
    {
        Log.Always("OnUserConnected.. IP : {0} Port : {1}", m_serverInfo.ip, m_serverInfo.port);

        // A fresh connection ends any disconnect notice state, so pause and resume handling works
        // again.
        m_isViewDisconnectNote = false;

        //연결이 되었으니 보낸다.
        if (null == m_lastPacket)
        {
            m_lastPacket = m_sendPacketList[0];
        }

        Log.Info("Send SID : " + m_lastPacket.sid);
        Send(m_lastPacket);
    }

    /// <summary>
    /// Any unexpected drop ends in a dialog whose button quits the game. The back button is
    /// disabled first so the dialog cannot be dismissed another way.
    /// </summary>
    private void OnUserDisconnected()
    {
        GlobalData.IsAbleBackButton = false;
        UIManager.Instance.CloseIndicator();

        UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 392, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
    }

    /// <summary>
    /// Maps a protocol ID to its packet type and handler. Registering the same ID again replaces
    /// both entries.
    /// </summary>
    private void RegisterPacket<T>(MR_PROTOCOL protocolID, PacketFunc<T> func) where T : CalsaNexProtocol
    {
        // The enum value is used as the wire ID in both maps.
        ushort packetID = (ushort)protocolID;
        if (false == m_packetMap.ContainsKey(packetID))
        {
            m_packetMap.Add(packetID, typeof(T));
        }
        else
        {
            m_packetMap[packetID] = typeof(T);
        }

        if (false == m_packetFuncMap.ContainsKey(packetID))
        {
            m_packetFuncMap.Add(packetID, func);
        }
        else
        {
            m_packetFuncMap[packetID] = func;
        }
    }

    /// <summary>
    /// Central dispatch for every reply. m_sendPacketList[0] is always the request in flight. It is
    /// removed only after its reply's handler has run. Anything the handler enqueues is appended
    /// behind it and sent in turn.
    /// </summary>
    private void OnProcPacket(CalsaNexProtocol packet)
    {
        // A disconnect notice skips the queue bookkeeping. The in-flight request stays at the head
        // of the list, so ResetQueue or ReplaceLast decides what happens to it.
        if ((ushort)MR_PROTOCOL.DISCONNECT == packet.packetID)
        {
            OnDisconnect(packet as PKT_MR_SC_DISCONNECT);
            return;
        }

        MRProtocol recvPacket = packet as MRProtocol;
        Log.Info("Recv SID : " + recvPacket.sid);

        // This timestamp feeds the forced-login check in OnDisconnect, so it must be set on every
        // normal reply.
        m_lastReceivedTime = Time.realtimeSinceStartup;
        // m_lastPacket is cleared before the handler runs, so a handler that calls Enqueue or
        // ReplaceLast starts from a clean state.
        m_lastPacket = null;
        // If the handler throws, the code below does not run, so the head stays in the list and no
        // next request is sent.
        m_packetFuncMap[packet.packetID].DynamicInvoke(packet);

        //요청해야 할 패킷이 최종 한개 이고, 등록된 Action이 존재하면 Action을 호출 시켜준다.
        if (1 == m_sendPacketList.Count && 0 != m_actionList.Count)
        {
            // The list is copied and cleared before invoking, so an action that enqueues with a
            // new callback registers that callback for the next batch instead of running it now.
            Action[] actions = m_actionList.ToArray();

            m_actionList.Clear();

            foreach (Action action in actions)
            {
                // Actions run before the head is removed, so Count is still 1 inside them. An
                // Enqueue from an action sees a queue that was not empty and does not reconnect,
                // and the new requests are sent after RemoveAt below.
                action.Invoke();
            }
        }

        // The head is removed only here, after the handler and any actions have run.
        m_sendPacketList.RemoveAt(0);

        //요청을 하여 모두 처리 하였다.
        if (0 == m_sendPacketList.Count)
        {
            UIManager.Instance.CloseIndicator();

            //Keep alive 되어 있다면 연결은 끊지 않는다.

            if (false == m_isKeepAlive)
            {
                // Without keep-alive, each batch opens its own connection and closes it when the
                // queue drains.
                Disconnect();
            }
        }
        else
        {
            //요청해야 할 패킷이 남아 있다면 다음 요청을 보낸다.
            m_lastPacket = m_sendPacketList[0];
            // The next head becomes m_lastPacket and is sent on the same connection.
            Log.Info("Send SID : " + m_lastPacket.sid);
            Send(m_lastPacket);
        }
    }

    /// <summary>
    /// Handles a server-initiated disconnect. The connection is closed first, and then the protocol
    /// and note pair decides between retrying login, resetting the queue or quitting.
    /// </summary>
    private void OnDisconnect(PKT_MR_SC_DISCONNECT packet)
    {
        Log.Info("Protocol : " + (MR_PROTOCOL)packet.protocol);
        Log.Info("Note : " + packet.note);

        // The connection is closed before any branch runs, so each path that retries has to
        // connect again.
        Disconnect();
        UIManager.Instance.CloseIndicator();

        // This flag makes OnApplicationPause ignore pause and resume until the next successful
        // connect.
        m_isViewDisconnectNote = true;

        // A failed receipt check on platform payment retries the login. The counter allows at most
        // 2 retries per run, because the check is less than 2.
        if ((int)MR_PROTOCOL.PAY_PLATFORM == packet.protocol &&
            (int)SC_PAY_PLATFORM.RESULT_RECEIPT_VERIFY_FAIL == packet.note &&
            2 > Selected.RetryVerifyLogin)
        {
            // RetryVerifyLogin lives on Selected and is not reset here, so it counts across
            // disconnects.
            Selected.RetryVerifyLogin++;

            LoginMode loginMode = LocalSaveData.Instance.loginMode;

            // Only Jaguar login mode retries. In any other mode nothing further happens, and the
            // connection stays closed.
            switch (loginMode)
            {
            case LoginMode.Jaguar:
                JaguarLogin.Do(LoginReason.Again);
                break;
            }
        }
        else if ((int)SC_LOGIN_PLATFORM.LOCALCODE_INCOMPATIBLE == packet.note && (int)MR_PROTOCOL.LOGIN_PLATFORM == packet.protocol)
        {
            // A version mismatch drops all queued requests so nothing is resent against the
            // incompatible server.
            ResetQueue();
            // A dynamic message box gets fixed text in its Message child and has no quit callback,
            // so the game keeps running with an empty queue.
            UIRoot ui = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, MessageBoxIcon.Notice);
            UnityTextBox text = ui.FindChild<UnityTextBox>("Message");
            text.Text = "해당 메세지는 게임 서버와, 클라이언트와 버전이 안맞아서 생기는 문제. \\n유니티 클라이언트를 최신으로 유지하세요. 그래도 안되면 홍성준에게 물어보세요.";
        }
        else if ((int)SC_LOGIN_PLATFORM.FORCEPLAY == packet.note || (int)SC_LOGIN.FORCEPLAY == packet.note)
        {
            // If no reply has arrived yet in this session, the elapsed time counts as zero.
            if (0F == m_lastReceivedTime)
            {
                m_lastReceivedTime = Time.realtimeSinceStartup;
            }

            // The elapsed time is measured in seconds since the last normal reply. With
            // DuplicateLogin at 600, a platform FORCEPLAY note more than 10 minutes after the last
            // reply logs in again. Because && binds before ||, a plain-login FORCEPLAY note always
            // takes this branch, whatever the time.
            float finalTime = Time.realtimeSinceStartup - m_lastReceivedTime;
            if (DuplicateLogin < finalTime && (int)SC_LOGIN_PLATFORM.FORCEPLAY == packet.note || (int)SC_LOGIN.FORCEPLAY == packet.note)
            {
                // The indicator opens before login is retried, and the retry itself runs only in
                // Jaguar mode.
                UIManager.Instance.OpenIndicator();

                LoginMode loginMode = LocalSaveData.Instance.loginMode;

                switch (loginMode)
                {
                case LoginMode.Jaguar:
                    JaguarLogin.Do(LoginReason.Again);
                    break;
                }
            }
            else
            {

                // The remaining forced-login case quits through the dialog.
                GlobalData.IsAbleBackButton = false;

                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 449, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
            }
        }
        else if ((int)MR_PROTOCOL.LOGIN == packet.protocol)
        {
            // Notes 3 and 4 show strings 300 and 301 and reset the queue. Other login notes fall
            // through to the error dialog.
            switch (packet.note)
            {
            // For these login notes the queue is reset so the player can try again. The dialog
            // does not quit.
            case 3:
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 300, MessageBoxIcon.Notice);
                ResetQueue();
                break;

            case 4:
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 301, MessageBoxIcon.Notice);
                ResetQueue();
                break;

            default:
                PrintDisconnectNote(packet.protocol, packet.note);
                break;
            }
        }
        else if ((int)MR_PROTOCOL.LOGIN_PLATFORM == packet.protocol)
        {
            //Nothing
        }
        else if (93 == packet.protocol)
        {
            // Only protocol 93 reaches this check. A platform-login protocol whose note matched
            // nothing earlier was stopped by the empty branch above, with the connection closed
            // and the queue kept.
            if (3 == packet.note)
            {
                ResetQueue();
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 300, MessageBoxIcon.Notice);
            }
            else
            {
                PrintDisconnectNote(packet.protocol, packet.note);
            }
        }
        else
        {
            // Any other protocol is handled by its note alone.
            switch (packet.note)
            {
            // OUT_OF_VERSION and MIGRATION disable the back button and quit through dialogs 494
            // and 495.
            case (int)SC_LOGIN_PLATFORM.OUT_OF_VERSION:
                GlobalData.IsAbleBackButton = false;
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 494, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                break;

            case (int)SC_LOGIN_PLATFORM.MIGRATION:
                GlobalData.IsAbleBackButton = false;
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 495, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                break;

            // This note resets the queue and keeps the game running. Note 120 below quits.
            case 124:
                ResetQueue();
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 489, MessageBoxIcon.Notice);
                break;

            case 120:
                GlobalData.IsAbleBackButton = false;
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 491, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                break;

            // The text shown comes from the patch server config, not from the string table.
            case (int)SC_LOGIN_PLATFORM.SUMMARY:
                GlobalData.IsAbleBackButton = false;
                UIRoot ui = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                UnityTextBox text = ui.FindChild<UnityTextBox>("Message");
                text.Text = SingleTon<SharedEngine.Patch.Patch>.Instance.ServerConfig.connectMessage;
                break;

            // This only clears the queue. No dialog is shown.
            case (int)SC_LOGIN_PLATFORM.MemberCancelRequest:
                ResetQueue();//Reset
                break;

            case (int)SC_USER_INFO.GAME_MASTER_ONLY:
                GlobalData.IsAbleBackButton = false;
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 454, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
                break;

            default:
                PrintDisconnectNote(packet.protocol, packet.note);
                break;
            }
        }
    }

    /// <summary>
    /// Drops the in-flight request, all queued requests and all pending callbacks. After this, the
    /// next Enqueue starts a new batch.
    /// </summary>
    private void ResetQueue()
    {
        m_lastPacket = null;
        m_actionList.Clear();
        m_sendPacketList.Clear();
    }

    /// <summary>
    /// Fallback for unrecognised notes. It shows the raw pair as "protocol.note", for example
    /// "Error : 93.5", and quits on OK.
    /// </summary>
    private void PrintDisconnectNote(int protocol, int note)
    {
        GlobalData.IsAbleBackButton = false;
        UIRoot ui = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, MessageBoxIcon.Notice, new ButtonCallback(MRUtil.QuitGame));
        UnityTextBox text = ui.FindChild<UnityTextBox>("Message");
        text.Text = string.Format("Error : {0}.{1}", protocol, note);
    }
    /// <summary>
    /// The next refresh arrives as year, month, day, hour, minute and second. It is stored 5
    /// seconds later, for example 10:00:00 becomes 10:00:05. The DateTime constructor throws on
    /// out-of-range parts.
    /// </summary>
    private static void OnWorldRaidList(PKT_MR_SC_WORLD_RAID_LIST packet)
    {
        Log.Info("ServerTime : {0}", SingleTon<MRTimer>.Instance.ServerTime);
        Log.Info(string.Format("Time :   year : {0}   month : {1}   day : {2}    hour : {3}   minute : {4}    second : {5} "
            , packet.nextAutoRefreshTime[0], packet.nextAutoRefreshTime[1], packet.nextAutoRefreshTime[2], packet.nextAutoRefreshTime[3], packet.nextAutoRefreshTime[4], packet.nextAutoRefreshTime[5]));

        DateTime dt = new DateTime(packet.nextAutoRefreshTime[0], packet.nextAutoRefreshTime[1], packet.nextAutoRefreshTime[2]
            , packet.nextAutoRefreshTime[3], packet.nextAutoRefreshTime[4], packet.nextAutoRefreshTime[5]);

        SingleTon<RaidDatas>.Instance.NextAutoRefreshTime = MRUtil.AddSeconds(dt, 5);

        // The listed results change nothing beyond the refresh time. Every other result updates
        // gold and the raid list.
        switch (packet.result)
        {
        case WorldRaidListResult.PakcetCoolTime:
        case WorldRaidListResult.InvalidManualRefreshRequest:
        case WorldRaidListResult.DBError:
            break;

        default:
            {
                SingleTon<UserData>.Instance.Gold = packet.remainingGold;
                SingleTon<RaidDatas>.Instance.SetRaidDatas(packet.list);
                break;
            }
        }
    }

    private static void OnWorldRaidBattleUpdate(PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE packet)
    {
        MRResult.LastWorldRaidBattleInfo = packet;
    }

    private void OnShopList(PKT_MR_SC_SHOP_LIST packet)
    {
        SingleTon<ShopItems>.Instance.SetItemDatas(packet.shopList, false);
        SingleTon<MRUpdateTime>.Instance[InfoType.ShopList].UpdateLastTime();
    }

    private static void OnPvpEventBattleEnd(PKT_MR_SC_PVP_EVENT_BATTLE_END packet)
    {
        // SetOpenFlag receives the whole packet before the branch, for both outcomes.
        SingleTon<ColosseumData>.Instance.SetOpenFlag(packet);

        if (false == packet.notOpened)
        {
            // Same ordering rule: the score gain is taken before Score is replaced. BattleCount is
            // incremented locally rather than taken from the packet.
            SingleTon<ColosseumData>.Instance.LastAcquireScore = packet.score - SingleTon<ColosseumData>.Instance.Score;
            SingleTon<ColosseumData>.Instance.Score = packet.score;
            SingleTon<ColosseumData>.Instance.WinCount = packet.winCount;
            SingleTon<ColosseumData>.Instance.LoseCount = packet.loseCount;

            ++SingleTon<ColosseumData>.Instance.BattleCount;
        }
        else
        {
            // When the event is not open, OK starts a loading frame to the village.
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 513, MessageBoxIcon.Notice, delegate(UIElement okButton, DataBinder dataBinder)
            {
                UILoading.NextTransition = "Village";

                UIManager.Instance.OpenLoadingFrame();
            });
        }
    }

    private static void OnPayTStore(PKT_MR_SC_PAY_TSTORE packet)
    {
        SingleTon<UserData>.Instance.Cubic = packet.totalCubic;
        SingleTon<UserData>.Instance.VipGrade = packet.vipGrade;
        SingleTon<UserData>.Instance.VipPoint = packet.vipPoint;

        UIManager.Instance.OpenInstantMessageBox(444);
    }

    private void OnGuildDonate(PKT_MR_SC_GUILD_DONATE packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_DONATE.Result.DBError:
            Log.Info("DB 에러");
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.GuildLocked:
            PKT_MR_CS_GUILD_DONATE sendPacket = new PKT_MR_CS_GUILD_DONATE();
            sendPacket.donationGold = MRResult.GuildDonationGold;

            MRNetwork.GameServer.Enqueue(sendPacket);
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.InvalidDonationGold:
            Log.Info("기부 리스트에 존재하지 않는 금액입니다.");
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.NotEnoughGold:
            Log.Info("내 현재 보유 골드가 충분하지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.NotMember:
            Log.Info("본 길드의 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_DONATE.Result.OverMaxDonatoinCount:
            // Only OverMaxDonatoinCount opens a dialog. The other failures only log.
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 776, MessageBoxIcon.Notice);
            break;

        // The guild gold totals are increased locally by the donated amount instead of being
        // reloaded from the server.
        case PKT_MR_SC_GUILD_DONATE.Result.Success:
            SingleTon<UserData>.Instance.Gold = packet.remainingGold;
            SingleTon<UserData>.Instance.Guild.UpdateDonationGold(SingleTon<UserData>.Instance.Nickname, packet.addDonationGold);
            SingleTon<UserData>.Instance.Guild.Gold += packet.addDonationGold;
            SingleTon<UserData>.Instance.Guild.TotalGold += packet.addDonationGold;
            // Contribution data is recomputed after the member and guild totals change.
            SingleTon<UserData>.Instance.Guild.UpdateCurrentContributionData();
            break;
        }
    }

    private static void OnPartTimeList(PKT_MR_SC_PART_TIME_LIST packet)
    {
        SingleTon<PartTime>.Instance.SetDatas(packet.partTimeList);
    }

    private void OnGuildLeave(PKT_MR_SC_GUILD_LEAVE packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_LEAVE.Result.DBError:
            Log.Info("DB 에러");
            break;

        case PKT_MR_SC_GUILD_LEAVE.Result.GuildLocked:
            // The leave request is resent with no fields.
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_GUILD_LEAVE() };
            MRNetwork.GameServer.Enqueue(packets);
            break;

        case PKT_MR_SC_GUILD_LEAVE.Result.NotAllowLeave:
            Log.Info("길드에서 탈퇴할 수 없습니다.");
            break;

        case PKT_MR_SC_GUILD_LEAVE.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_LEAVE.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        // Leaving clears the guild and any pending join request name.
        case PKT_MR_SC_GUILD_LEAVE.Result.Success:
            SingleTon<UserData>.Instance.Guild = null;
            SingleTon<UserData>.Instance.JoinSentGuildName = string.Empty;
            break;
        }
    }

    private void OnGuildJoinRequestReceived(PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result.NoAuth:
            Log.Info("권한 없음");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result.Success:
            // Success replaces the join request list in UserData.Guild, which must exist.
            SingleTon<UserData>.Instance.Guild.SetJoinRequestPerson(packet.joinRequests);
            break;
        }
    }

    private void OnGuildDelete(PKT_MR_SC_GUILD_DELETE packet)
    {
        switch (packet.result)
        {
        case PKT_MR_SC_GUILD_DELETE.Result.DBError:
            Log.Info("DB에러");
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.ExistMembers:
            // ExistMembers shows toast 756. The other failures only log.
            UIManager.Instance.OpenInstantMessageBox(756);
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.GuildLocked:
            // A delete request with no fields is resent.
            MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_GUILD_DELETE() };
            MRNetwork.GameServer.Enqueue(packets);
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.NotInGuild:
            Log.Info("어떤 길드에도 속해있지 않습니다.");
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.NotMaster:
            Log.Info("길드 마스터가 아니면 할 수 없는 명령입니다.");
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.NotMember:
            Log.Info("본 길드에 속한 멤버가 아닙니다.");
            break;

        case PKT_MR_SC_GUILD_DELETE.Result.Success:
            SingleTon<UserData>.Instance.Guild = null;
            break;
        }
    }

    /// <summary>
    /// Same deck building as PvP start. This path passes -1L where PvP passes 0L.
    /// </summary>
    private void OnFriendCardInfo(PKT_MR_SC_FRIEND_CARD_INFO packet)
    {
        Deck newDeck = new Deck();
        foreach (MR.CardInfo info in packet.cardList)
        {
            ActorData actor = null;
            if (ItemType.Character == info.itemType)
            {
                actor = new CharacterData(info.id, info.level, info.reinforceLevel, 0, -1L, info.gems);
                newDeck.SetCharacter(info.registered - 1, actor.DataBinder);
            }
            else if (ItemType.Cardmon == info.itemType)
            {
                actor = new CardmonData(info.id, info.level, info.reinforceLevel, 0, -1L, info.transformed, info.gems);
                newDeck.SetCardmon(info.registered - 1, actor.DataBinder);
            }

            if (null != actor)
            {
                for (int i = 0; i < 3; ++i)
                {
                    if (0 < info.enchantedGems[i])
                    {
                        actor.SetEquipGemData(i, info.gems[i], new int[] { info.enchantedGems[i] });
                    }
                }
            }
        }

        // The deck is stored as GlobalData.SelectedDeck, and FriendDeckFrame opens.
        GlobalData.SelectedDeck = newDeck;
        UIManager.Instance.Open("FriendDeckFrame", null, true);
    }

    private void OnAcceptMissionRewardAll(PKT_MR_SC_ACCEPT_MISSION_REWARD_ALL packet)
    {
        UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 476, MessageBoxIcon.Notice);

        // Same steps as OnAcceptMissionReward: dialog 476 opens, the post box is cleared and posts
        // reload from index 0.
        SingleTon<UserData>.Instance.Post.Clear(false);

        MRProtocol[] packets = new MRProtocol[] { new PKT_MR_CS_POST_INFO() };
        MRNetwork.GameServer.Enqueue(packets);
    }

    private static void OnGuildDefenseMemberRecord(PKT_MR_SC_GUILD_DEFENSE_MEMBER_RECORD packet)
    {
        SingleTon<GuildDefenseRecord>.Instance.SetMemberRankingDatas(packet.memberRecordList);
    }

    private static void OnGuildDefenseGuildReward(PKT_MR_SC_GUILD_DEFENSE_GUILD_REWARD packet)
    {
        SingleTon<GuildDefenseReward>.Instance.SetGuildRewardDatas(packet.guildRewardList);
    }

    private void OnAccepDirecttMissionRewardAll(PKT_MR_SC_ACCEPT_DIRECT_MISSION_REWARD_ALL packet)
    {
        // Sets the same balances and timers as the single direct reward, but adds no item, sets no
        // MRResult item and queues no mission refresh.
        SingleTon<UserData>.Instance.Cubic = packet.cubic;
        SingleTon<UserData>.Instance.Gold = packet.gold;
        SingleTon<UserData>.Instance.Social = packet.socialPoint;
        SingleTon<UserData>.Instance.EP = packet.ep;
        SingleTon<UserData>.Instance.BP = packet.bp;
        SingleTon<UserData>.Instance.RP = packet.rp;

        SingleTon<UserData>.Instance.SetNextEPTime(DateTime.Now, packet.epLeftSec);
        SingleTon<UserData>.Instance.SetNextBPTime(DateTime.Now, packet.bpLeftSec);
        SingleTon<UserData>.Instance.SetNextRPTime(DateTime.Now, packet.rpLeftSec);
    }
}
