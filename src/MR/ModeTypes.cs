/*
 * Declares byte-backed enumerations for game modes: outcomes and reward bases for PVP and world
 * boss play, raid and world raid boss states and request results, mission kinds, monster kinds and
 * time event chapters. Each member's number comes from its position, starting at zero. A default
 * value is therefore whichever member is listed first: Invalid for several types, and Success for
 * the result types.
 */
namespace MR
{
	public enum PVPResultType : byte
	{
		Invalid,
		Win,
		Lose,
	}

	public enum PVPRewardType : byte
	{
		Invalid,
		Ranking,
		Percentage,
		BattleCount,
	}

	public enum RaidBossStartResult : byte
	{
		Success,
		DBError,
		HackUser,
		InvalidRaidBoss,
		NotFriendOpenerUID,
		ExpiredRaidBoss,
		DeadRaidBoss,
		NotEnoughGold,
		NotEnoughRP,
	}

	/// <summary>
	/// Invalid is 0, so an unset state reads as Invalid, followed by Dead 1, Expired 2, Discover 3
	/// and Open 4.
	/// </summary>
	public enum RaidBossState : byte
	{
		Invalid,
		Dead,
		Expired,
		Discover,
		Open,
	}

	/// <summary>
	/// Count is the last member, so it equals the number of members before it, 57 here with Invalid
	/// at 0. Adding a member before Count raises it, and inserting one in the middle renumbers
	/// every member after it.
	/// </summary>
	public enum MissionType : byte
	{
		Invalid,
		Login,
		Explore,
		ExploreNormal,
		ExploreHard,
		ExploreHell,
		WithFriend,
		Gamble,
		Gambles,
		SendSocialPt,
		TryComposition,
		SuccessReinforce,
		GetNewDing,
		Get4thDing,
		Get5thDing,
		GetNewHero,
		Get4thHero,
		Get5thHero,
		Normal1ChapterClear,
		Normal2ChapterClear,
		Normal3ChapterClear,
		Normal4ChapterClear,
		Normal5ChapterClear,
		Normal6ChapterClear,
		Hard1ChapterClear,
		Hard2ChapterClear,
		Hard3ChapterClear,
		Hard4ChapterClear,
		Hard5ChapterClear,
		Hard6ChapterClear,
		Hell1ChapterClear,
		Hell2ChapterClear,
		Hell3ChapterClear,
		Hell4ChapterClear,
		Hell5ChapterClear,
		Hell6ChapterClear,
		GetVIP,
		GetFriend,
		SevenPVPWin,
		SevenPVPJoin,
		ThreePVPWin,
		ThreePVPJoin,
		WorldBossJoin,
		Get6thDing,
		Get6thHero,
		TryGemComposition,
		TryEvolution,
		ColosseumFireJoin,
		ColosseumFireWin,
		ColosseumWaterJoin,
		ColosseumWaterWin,
		ColosseumTreeJoin,
		ColosseumTreeWin,
		WorldRaidJoin,
		WorldRaidOpen,
		GuildDefense,
		DailyRaidJoin,
		Count,
	}

	public enum MonsterType : byte
	{
		Normal
	}

	/// <summary>
	/// ChapterAll takes 0, so ChapterN has value N (Chapter3 is 3), and Invalid is 8, the highest
	/// value rather than the default.
	/// </summary>
	public enum TimeEventChapterType : byte
	{
		ChapterAll,
		Chapter1,
		Chapter2,
		Chapter3,
		Chapter4,
		Chapter5,
		Chapter6,
		Chapter7,
		Invalid,
	}

	public enum WorldBossRewardType : byte
	{
		Invalid,
		TotalScoreRanking,
		TotalScorePercentage,
		BattleCount,
	}

	public enum WorldRaidInfoResult : byte
	{
		Success,
		NotExistsUserInfo,
		NotExistsBossUID,
		NotExistsBoss,
		DeadBoss,
		ExpiredBoss,
		FailedToImportTableInfo,
	}

    public enum WorldRaidRewardType : byte
    {
        Invalid,
        Discovery,
        Participation,
        LastDamage,
        Ranking,
	}

	public enum WorldRaidBattleStartResult : byte
	{
		Success,
		DBError,
		NotExistsBossUID,
		NotOpener,
		NotEnoughRP,
		NotEnoughGold,
		InvalidStartingItemCost,
		NotExistsBoss,
		DeadBoss,
		ExpiredBoss,
		OverParticipantCount,
	}

	public enum WorldRaidListResult : byte
	{
		Success,
		DBError,
		PakcetCoolTime,
		NotEnoughGold,
		InvalidManualRefreshRequest,
		NotExistsBossInServer,
		ManualRefreshMeansNothing,
	}

	/// <summary>
	/// Discovered is 0, so an unset state reads as Discovered; this enum has no Invalid member.
	/// </summary>
	public enum WorldRaidBossState : byte
	{
		Discovered,
		Opened,
		Dead,
		Expired,
	}

	public enum WorldRaidBossType : byte
	{
		Involved,
		Joinable,
	}
}
