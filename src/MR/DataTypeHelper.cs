/*
 * Defines the one-byte codes used across the game for ability, gem, grade, job, battle and item
 * categories, purchase currencies and tags, and the result codes for friend, coupon and
 * guild-defense requests. Every enum except Difficulty is backed by a byte, so a value read from a
 * stream can be cast straight back, as PKT_MR_SC_BUY_VIP_GIFT does for BuyType. The numbers
 * themselves are the stored values: most are pinned explicitly, and inserting or reordering an
 * implicitly numbered member shifts every value after it.
 */
using System;

namespace MR
{
	/// <summary>
	/// With no Invalid member, default(AbilityType) is Atk, so an unset field reads as attack.
	/// </summary>
	public enum AbilityType : byte
	{
		Atk = 0,
		Def = 1,
		HP = 2,
		AtkSpeed = 3,
		CriticalChance = 4,
		CriticalDamage = 5,
		HourlyPay = 6,
		RespawnTime = 7,
	}
	
	public enum GemType : byte
	{
		Invalid = 0x00,
		
		Triangle = 0x01,
		Square = 0x02,
		Circle = 0x03,
	}
	
	/// <summary>
	/// Grades rise with rank, D = 1 up to SSS = 7; Variable.MaxGrade is 7, the value of SSS, and
	/// Variable.CharacterMaxGrade is 6, the value of SS.
	/// </summary>
	public enum Grade : byte
	{
		Invalid = 0x00,
		
		D = 0x01,
		C = 0x02,
		B = 0x03,
		A = 0x04,
		S = 0x05,
		SS = 0x06,
		SSS = 0x07,
	}

	public enum GuildMarkDecisionType : byte
	{
		Invalid = 0x00,
		Level = 0x01,
	};
	
	/// <summary>
	/// Knight is 0, so default(Job) and an unset byte both read as Knight; there is no Invalid
	/// member to tell them apart.
	/// </summary>
	public enum Job : byte
	{
		Knight = 0x00,
		DragonKnight = 0x01,
		Paladin = 0x02,
		
		Gunner = 0x03,
		Launcher = 0x04,
		Mechanic = 0x05,
		
		Warlock = 0x06,
		Wizard = 0x07,
		Priest = 0x08,
		
		Assassin = 0x09,
		Ninja = 0x0A,
		Monk = 0x0B,
		Musician = 0x0C,
	}

	/// <summary>
	/// DT_PART_COUNT comes out as 6, one past DT_SECOND, and equals Variable.DTPartCount; adding a
	/// part here moves the count.
	/// </summary>
	public enum DATETIME_PART : Byte
	{
		DT_YEAR = 0,
		DT_MONTH,
		DT_DAY,
		DT_HOUR,		
		DT_MINUTE,		
		DT_SECOND,
		
		DT_PART_COUNT,
	}
	
	public enum BuyTag : byte
	{
		Invalid = 0x00,
	
		BuyTagNo,
		BuyTagSale,
		BuyTagNew,
		BuyTagHot,
		
		/// <summary>
		/// Count is 5, one past BuyTagHot, because members run consecutively from Invalid = 0.
		/// </summary>
		Count,
	}
	
	public enum BuyType : byte
	{
		Invalid = 0x00,
		
		Gold = 0x01,
		Cubic = 0x02,	
		SocialPoint = 0x03,

		// 구매 할 수 없음
		NotForSale = 0x04,	
	}

	public enum ItemType : byte 
	{
		Invalid = 0x00,
		
		Character = 1,
		Cardmon = 2,
		Gem = 3,
		Gold = 4,
		Cubic = 5,
		SocialPoint = 6,
		Gamble = 7,
		EP = 8,
		BP = 9,
		RP = 10,
		VIPPoint = 11,
		NickNameChange = 12,
		GuildNameChange = 13,
	};
	
	/// <summary>
	/// Result numbers are set per enum: MyNickName is 1 here, 2 in FriendAcceptResult and
	/// FriendRequestResult, and 1 in the refusal and cancel results, so a raw byte must be read
	/// with the enum of the request that produced it.
	/// </summary>
	public enum FriendSearchResult : byte
	{
		Success,
	
		MyNickName,
		DBError,
		NotExistFriendInfo,
	};
	
	public enum FriendAcceptResult : byte
	{
		Success = 0x00,
		
		DBError = 0x01,
		MyNickName = 0x02,
		AlreadyFriend = 0x03,
		MaxCountFriendListOfUser = 0x04,
		MaxCountFriendListOfFriend = 0x05,
		NotExistRequest = 0x06,
		RecentlyDeletedFriend = 0x07,
		InvalidNickNameFormat = 0x08,
		NotExistNickName = 0x09,
	};
	
	public enum FriendRequestResult : byte
	{
		Success = 0x00,
		
		DBError = 0x01,
		MyNickName = 0x02,
		AlreadyFriend = 0x03,
		MaxCountFriendListOfUser = 0x04,
		MaxCountFriendListOfFriend = 0x05,
		AlreadySentRequest = 0x06,
		AlreadyReceivedRequest = 0x07,
		MaxSentRequestCountOfUser = 0x08,
		MaxReceivedRequestCountOfFriend = 0x09,
		RecentlyDeletedFriend = 0x0A,
		InvalidNickNameFormat = 0x0B,
	};
	
	public enum FriendRequestRefusalResult : byte
	{
		Success = 0x00,
		
		MyNickName = 0x01,
		
		DBError = 0x02,
		NotExistRequest = 0x03,
	};
	
	public enum FriendRequestCancelResult : byte
	{
		Success = 0x00,
		
		MyNickName = 0x01,	
		
		DBError = 0x02,
		AlreadyFriend = 0x03,
		
		NotExistsRequest = 0x04,
	};
	
	public enum FriendDeleteResult : byte
	{
		Success, 
		
		MyNickName,
		DBError,
		NotExistFriendInfo,
		MaxDeleteFriendCount
	};
	
	public enum CubicPurchasePositionType : byte
	{
		Invalid = 0,
		
		Shop = 1,
		Login = 2,
		StageEnd = 3,
		PVPEnd = 4,
		WorldBossEnd = 5,
		RaidBossEnd = 6,

		Count = 7
	}

	public enum MissionProperty : byte
	{
		Invalid = 0,
		
		Daily = 1,
		Weekly = 2,
		Chaining = 3,
		Event = 4,
	}

	/// <summary>
	/// Unlike the byte enums, Difficulty is an int and puts Invalid last at 3 instead of 0, so
	/// default(Difficulty) is Normal.
	/// </summary>
	public enum Difficulty : int
	{
		Normal,
		Hard,
		Hell,
		Invalid,
	}

	public enum BattleType : byte
	{
		Invalid = 0,
		Tanker = 1,
		Healer = 2,
		Range = 3,
		Melee = 4,
		Util = 5,
		// PVP attack modes that CharacterActionAttack checks; no table or reply sets them here.
		PVPPowerAttackTarget,
		PVPPowerAttackOnlyTarget,
		PVPBasicAttackOnlyTarget,
	}

	public enum Element : byte
	{
		NoElement = 0x00,
		Water = 0x01,
		Fire = 0x02,
		Tree = 0x03,	
	}

	public enum CheckCouponResult : byte
	{
		Success = 0,
		DBError = 1,
		InvalidCoupon = 2,		//	쿠폰 번호 잘못됨
		AlreadyUsedCoupon = 3,	//	자신이 사용했음
		AlreadyUsedUser = 4,	// 다른 사용자가 사용했음
	}

	public enum GuildPosition : byte
	{
		Invalid = 0x00,
		
		Master = 0x01,
		SubMaster = 0x02,
		Normal = 0x03,
	}

	public enum GuildDefenseStart : byte
	{
		Success,
		DBError,
		NotInGuild,
		OldSeason,
		InvalidStartingItemCost,
		NotEnoughGold,
		NotMember,
		BattleCountMax,
		isLocked,
	}
	
	public enum GuildDefenseEnd : byte
	{
		Success,
		DBError,
		NotInGuild,
		NotMember,
		OldSeason,
		InvalidBattleKey,
		isLocked,
	}
}
