/*
 * Declares enumerations for notes, reward items, social point sending, stage play and its results,
 * shop kinds and VIP bonuses; all but VIPBonusType are stored in a byte.
 */
namespace MR
{
	/// <summary>
	/// Count comes last and so equals 3, the number of members before it, including Invalid.
	/// </summary>
	public enum NoteType : byte
	{
		Invalid,
		User,
		System,
		Count,
	}

	public enum RewardItemType : byte
	{
		Invalid,
		Character,
		Cardmon,
		Gem,
		Gold,
	}

	public enum SendNoteResult : byte
	{
		Success,
		DBError,
		MyNickName,
		InvalidNickNameFormat,
		NotExistsUserInfo,
	}

	public enum SendSocialPointResult : byte
	{
		Success,
		DBError,
		SendCoolDownTime,
		NotFriend,
	}

	public enum StageClearState : byte
	{
		None,
		Clear,
		Failure,
	}

	public enum StageResult : byte
	{
		Success,
		DBError,
		InvalidDeckIndex,
		InvalidStageID,
		LockedStage,
		NotEnoughGold,
		NotEnoughEP,
		FriendSummonCoolDownTime,
		NotFriend,
		NoCharacterInDeck,
	}

	public enum ShopType : byte
	{
		Gold,
		Cubic,
		Item,
	}

	public enum VIPBonusType
	{
		Invalid,
		PartTime,
		EXP,
		GoldAcquire,
		Calendar,
	}
}
