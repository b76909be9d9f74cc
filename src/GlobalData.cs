/*
 * Holds state shared across game screens as static properties in three classes. GlobalData keeps
 * current game state and user selections, Selected keeps market and server configuration and a
 * retry count, and MRResult keeps values from server replies, grouped by feature. No property
 * validates or derives anything. Each keeps whatever was last assigned for the life of the
 * process; reference types are null, and numbers and flags are 0 or false, until first set.
 */
using System;
using System.Collections.Generic;
using MR;
using Shared;
using Shared.Data;

static class GlobalData
{
    public static Village   Village       { get; set; }
    public static Raid      Raid          { get; set; }

	public static GameStateMode GameStateMode { get; set; }

    /// <summary>
    /// Explicit backing field for TutorialInfo; the property behaves the same as the
    /// auto-properties around it.
    /// </summary>
    private static PKT_MR_SC_TUTORIAL_INFO s_tutorialInfo;

    public static PKT_MR_SC_TUTORIAL_INFO TutorialInfo { get { return s_tutorialInfo; } set { s_tutorialInfo = value; } }

    public static PKT_MR_SC_WORLDBOSS_INFO WorldBossInfo { get; set; }
    public static PKT_MR_CS_STAGE_END LastStageEndPacket { get; set; }
    public static bool IsTutorial { get; set; }
    public static Composition[] Compositions { get; set; }
    public static Reinforce[] Reinforces { get; set; }
    public static ExtractGem[] ExtractGems { get; set; }
    public static GemSocketPrice[] GemSocketPriceList { get; set; }

    public static Conversion[] Conversions { get; set; }

    /// <summary>
    /// The Selected properties carry a choice from one screen to the next. Nothing here clears
    /// them, so an old selection stays readable until it is replaced.
    /// </summary>
    public static InventoryType SelectedInventory { get; set; }
    public static Deck SelectedDeck { get; set; }
    public static DeckSlot SelectedDeckSlot { get; set; }
    public static ActorData SelectedActorData { get; set; }
    public static StageGroup SelectedStageGroup { get; set; }
    public static PartTimeData SelectedPartTimeData { get; set; }
    public static PartTimeDeckSlot SelectedPartTimeDeckSlot { get; set; }
    public static RaidData SelectedRaidData { get; set; }
    /// <summary>
    /// Int32 is the same type as int.
    /// </summary>
    public static Int32 SelectedRaidMyDamage { get; set; }
   
    public static GemData SelectedGemData { get; set; }

    public static MRSort.SortType InvenSortType { get; set; }
    public static MRSort.GemSortType GemSortType { get; set; }

    public static string PreviousGameState { get; set; }

    public static bool IsAbleBackButton { get; set; }

    public static AnimationUIType AniUIType { get; set; }

    public static bool IsUpdateGameInfo { get; set; }

    /// <summary>
    /// Both lists start null, so a caller must assign a list before adding to either.
    /// </summary>
    public static List<Int64> OriginDeckUIDs { get; set; }
    public static List<Int64> NewDeckUIDs { get; set; }

    public static bool IsViewNotice { get; set; }
    public static Int32 ConversionOldItemID { get; set; }

    public static bool IsGambleEventCharacter { get; set; }
    public static bool IsGambleEventCardmon { get; set; }
    public static bool IsGambleEventGem { get; set; }

    public static bool IsCollosseumOpen { get; set; }

    public static ChatMode ChatMode { get; set; }

    /// <summary>
    /// These strings stay in static memory until overwritten.
    /// </summary>
    public static string TempID { get; set; }
    public static string TempPassword { get; set; }

    public static string CreateGuildName { get; set; }

    public static int TimeEventID { get; set; }
}


/// <summary>
/// Has only static members, so an instance would carry no state of its own.
/// </summary>
internal sealed class Selected
{
    public static MarketConfig MarketConfig { get; set; }
    public static ServerConfig ServerConfig { get; set; }

    /// <summary>
    /// 버전체크나 로그인에서 에러의 경우 버전체크 API호출을 할 횟수
    /// </summary>
    public static int RetryVerifyLogin { get; set; }
}

/// <summary>
/// Each commented group below keeps the values for one feature from when they are stored until they
/// are read. A new value overwrites the old one.
/// </summary>
internal sealed class MRResult
{
    // 합성
    public static ItemType CompositionItemType { get; set; }
    public static ActorData CompositionItem { get; set; }

    // 뽑기
    public static List<ItemData> GambleItems { get; set; }
    public static ItemType GambleItemType { get; set; }

    // SNS
    public static List<string> AddFBIDs { get; set; }
    /// <summary>
    /// Index properties here start at 0, and no code ties them to the lengths of the related lists.
    /// </summary>
    public static int AddFBIDSendIdx { get; set; }
    public static List<string> RemoveFBIDs { get; set; }
    public static int RemoveFBIDSendIdx { get; set; }

    // 젬강화
    public static byte[]    EnchantGemRates { get; set; }
    /// <summary>
    /// Assigned separately from EnchantGemRates; nothing here keeps the two arrays the same length.
    /// </summary>
    public static int[]     EnchantGemPrices { get; set; }
    public static bool      IsSuccessEnchantGem { get; set; }
    public static int       AddGemID { get; set; }

    // Post
    public static ItemData AcceptedPostItem { get; set; }

    // Mission
    public static ItemData AcceptedMissionRewardItem { get; set; }

    // Pvp
    public static string    PvpRivalNickname { get; set; }
    public static int       PvpRivalScore { get; set; }
    public static int       PvpRivalRanking { get; set; }
    public static int       PvpAcquireScore { get; set; }
    public static int       PvpAcquireSocialPoint { get; set; }

    // 강화
    public static bool    IsSuccessReinforce { get; set; }
    public static int     ReinforceLevel { get; set; }
    public static int     ReinforcePoint { get; set; }

    // Tutorial
    public static bool      IsSuccessTutorial { get; set; }

    // FB Friend
    public static bool      IsFBInviteSuccess { get; set; }

    //스테이지
    public static int StageAddGold { get; set; }
    //갱신된 아이템 정보
    public static List<ChangedItem> StageChangedItems { get; set; }

    //월드레이드
    public static WorldRaidInfoResult WorldRaidInfoResult { get; set; }
    public static bool IsExistWorldBoss { get; set; }
    /// <summary>
    /// Holds the whole last update packet as assigned, not fields copied out of it.
    /// </summary>
    public static PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE LastWorldRaidBattleInfo { get; set; }

    //길드
    public static PKT_MR_SC_GUILD_SET_POSITION.Result GuildSetPositionResult { get; set; }
    public static GuildDefenseEnd GuildDefenseEndResult { get; set; }
    public static int GuildDefenseScore { get; set; }
    public static GuildDefenseStart GuildDefenseStartResult { get; set; }
    public static PKT_MR_SC_GUILD_SEARCH.Result GuildSearchResult { get; set; }
    public static int GuildListMaxPage { get; set; }
    public static bool IsStageEndGuildLocked { get; set; }
    public static string LastRequestFriendNickname { get; set; }
    public static string LastCancelFriendNickname { get; set; }
    public static string LastAcceptFriendNickname { get; set; }
    public static string LastDeleteFriendNickname { get; set; }
    public static string SelectedNickname { get; set; }
    public static string GuildBanMemberNickName { get; set; }
    public static string GuildNotice { get; set; }
    public static int GuildDonationGold { get; set; }
    public static string GuildJoinAcceptNickName { get; set; }
    public static string GuildJoinRefusalNickName { get; set; }
    public static string GuildJoinSendNickName { get; set; }
    /// <summary>
    /// A byte, so the mark value is limited to 0 to 255.
    /// </summary>
    public static byte GuildMark { get; set; }
    public static string GuildMemberNickName { get; set; }
    public static GuildPosition GuildPosition { get; set; }
    /// <summary>
    /// A short, so IDs above 32767 do not fit.
    /// </summary>
    public static short GuildSkillID { get; set; }
}
