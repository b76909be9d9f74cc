/*
 * Static helpers for battle, UI and account screens, with no state of their own beyond the
 * GlobalData sort settings that the inventory sorts write. Target searches get enemy or friend
 * tags from RelationMatrix and query World for MRCharacters near a point. The array overload then
 * removes exclusions, drops targets blocked on the NavMesh, sorts and trims the list. Factory
 * methods wrap status objects and pass them to AssetManager.RetrieveCharacter, and the remaining
 * lookups map enums and ids to string-table ids or ImageCompositor icons. Starting-item helpers
 * share one bit mask: bit 0 is AutoAcquireItem, bit 1 IncreaseAtk and bit 2 IncreaseDef.
 */
using MR;
using static MRSort;
using Element = MR.Element;
using Shared;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.Tables;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class MRUtil
{
    #region CreateObject
	/// <summary>
	/// Returns every MRCharacter within range of origin whose tag RelationMatrix marks as an enemy
	/// of the given tag. The list comes straight from World.GetAllObject, so callers may edit it.
	/// </summary>
	public static List<MRCharacter> FindEnemiesInRange(String tag, Vector3 origin, float range)
	{
		List<String> tags = new List<String>();
		RelationMatrix.Instance.GetTagsWithRelation(tag, Relation.Enemy, ref tags);
		Log.Error(0 != tags.Count, "(PlayData.FindEnemiesInRange) (tags.Count == 0) RelationMatrix 에서 Tag {0}에 대한 Enemy정보를 찾을 수 없습니다.", tag);

		List<MRCharacter> retEnemies = World.Instance.GetAllObject<MRCharacter>(tags, origin, range);

		return retEnemies;
	}

	/// <summary>
	/// Runs the steps in a fixed order: exclusions, then line of sight, then sort, then cap. The
	/// cap therefore keeps the best-ranked visible targets. For example, maxCount 1 with four
	/// visible enemies sorted by Distance keeps only the nearest. A maxCount of -1 or 0 means no
	/// cap.
	/// </summary>
	public static MRCharacter[] FindEnemiesInRange(String tag, Vector3 origin, float range, TargetSort sort, Boolean isRayCast, Int32 maxCount, params MRCharacter[] exclusions)
	{
		List<MRCharacter> enemies = FindEnemiesInRange(tag, origin, range);

		// An empty search skips every step and returns an empty array, not null.
		if (0 != enemies.Count)
		{
			// 타겟에서 제외
			if (exclusions != null && 0 < exclusions.Length)
			{
				// List.Remove drops only the first match, which is enough because each character
				// appears once in the search result.
				foreach(MRCharacter exclusion in exclusions)
				{
					enemies.Remove(exclusion);
				}
			}

			// Ray로 체크해서 지형에 가려지지 않는 대상만 남겨둔다.
			if (isRayCast)
			{
				NavMeshHit hit;
				// NavMesh.Raycast returns true when the walkable surface is interrupted between
				// the two points, so those targets count as hidden and are removed. The mask 1
				// limits the test to the first area bit.
				enemies.RemoveAll((rhs) => {
					return NavMesh.Raycast(origin, rhs.transform.position, out hit, 1);
				});
			}

			Sort(enemies, sort, origin);

			// The -1 test is redundant with 0 < maxCount, but together they mean that only a
			// positive count trims. RemoveRange(maxCount, Count - maxCount) cuts the tail, so 5
			// enemies with maxCount 2 gives RemoveRange(2, 3).
			if (-1 != maxCount && 0 < maxCount && enemies.Count > maxCount)
			{
				enemies.RemoveRange(maxCount, enemies.Count - maxCount);
			}
		}

		return enemies.ToArray();
	}

	/// <summary>
	/// Mirror of the enemy search using Relation.Friend. The result comes from the same World
	/// query, so it may include the caller's own character if its tag counts as friendly to itself.
	/// </summary>
	public static List<MRCharacter> FindFriendsInRange(String tag, Vector3 origin, float range)
	{
		List<String> tags = new List<String>();
		RelationMatrix.Instance.GetTagsWithRelation(tag, Relation.Friend, ref tags);
		Log.Error(0 != tags.Count, "(PlayData.FindEnemiesInRange) (tags.Count == 0) RelationMatrix 에서 Tag {0}에 대한 Friend정보를 찾을 수 없습니다.", tag);

		List<MRCharacter> retEnemies = World.Instance.GetAllObject<MRCharacter>(tags, origin, range);

		return retEnemies;
	}
    #endregion
    #region LoadObject

    /// <summary>
    /// Convenience overload that builds a fresh CharacterStatus from the saved data before
    /// spawning.
    /// </summary>
    internal static Character CreateCharacter(CharacterData characterData, Vector3 initPos, Quaternion initRotation)
    {
        CharacterStatus status = new CharacterStatus(characterData);
        return CreateCharacter(status, initPos, initRotation);
    }

    internal static Character CreateCharacter(CharacterStatus status, Vector3 initPos, Quaternion initRotation)
    {
        // The argument array order (status, position, rotation, flag) must match what the spawned
        // component expects. The trailing true is passed through unchanged.
        Character actor = AssetManager.RetrieveCharacter(status.Property, new object[] { status, initPos, initRotation, true }) as Character;
        Log.Error(null != actor, string.Format("Character 생성 오류 !! ID : {0}" , status.Property.id));
        return actor;
    }

    /// <summary>
    /// Same pattern as CreateCharacter, but with CardmonStatus. The cast yields null if the
    /// retrieved asset is not a Cardmon.
    /// </summary>
    internal static Cardmon CreateCardmon(CardmonData cardmonData, Vector3 initPos, Quaternion initRotation)
    {
        CardmonStatus status = new CardmonStatus(cardmonData);
        Cardmon cardmon = AssetManager.RetrieveCharacter(status.Property, new object[] { status, initPos, initRotation, true }) as Cardmon;
        Log.Error(null != cardmon, string.Format("Cardmon 생성 오류!!! ID : {0}",
            status.Property.id));
        return cardmon;
    }

    /// <summary>
    /// Only two spawn kinds produce an object: characters whose role is "Monster", and triggers.
    /// Any other role or type reaches the final return null.
    /// </summary>
    public static UnityEngine.Component CreateObject(SpawnInfo spawnInfo)
    {
        switch (spawnInfo.type)
        {
            case SpawnObjectType.Character:
                {
                    // The role check is an exact, case-sensitive string comparison.
                    if ("Monster" == spawnInfo.role)
                    {
                        MonsterStatus status = new MonsterStatus(spawnInfo.id);
                        return CreateMonster(status, spawnInfo.position, Quaternion.Euler(spawnInfo.rotation), spawnInfo.aiName);
                    }
                } break;
            case SpawnObjectType.Trigger:
                {
                    // A trigger is placed with world position but local rotation. The two only
                    // agree when the trigger has no rotated parent.
                    Trigger trigger = AssetManager.Trigger.Retrieve(spawnInfo.name);
                    trigger.transform.position = spawnInfo.position;
                    trigger.transform.localRotation = Quaternion.Euler(spawnInfo.rotation);
                    return trigger;
                }
        }

        return null;
    }

    /// <summary>
    /// The monster argument array carries aiName and isEquipDefault instead of the boolean used for
    /// characters, so its layout differs from CreateCharacter's.
    /// </summary>
    public static Monster CreateMonster(MonsterStatus status, Vector3 position, Quaternion rotation, string aiName, bool isEquipDefault=true)
    {
        Monster monster = AssetManager.RetrieveCharacter(status.Property, new object[] { status, position, rotation, aiName, isEquipDefault }) as Monster;
        Log.Error(null != monster, string.Format("Monster 생성 오류!!! ID : {0}",
            status.Property.id));
        return monster;
    }

    /// <summary>
    /// Builds a display copy of a character rather than a fighting one. Its AI is switched off, it
    /// is parented under the given transform, and it is placed at a fixed local offset chosen by
    /// role.
    /// </summary>
    public static MRCharacter LoadCharacter<T>(string name, Transform parent, T property) where T : BaseCharacterProperty
    {
        MRCharacter character = AssetManager.Character.Retrieve(name, property, true) as MRCharacter;
        
        character.AIStateManager.enabled = false;
        character.transform.parent = parent;

            // Role strings are matched exactly. Any role other than "Character" or "Cardmon" gets
            // the monster offset.
            if ("Character" == property.role)
            {
                character.transform.localPosition = Constant.CharacterRenderActorPos;
            }
            else if ("Cardmon" == property.role)
            {
                character.transform.localPosition = Constant.CardmonRenderActorPos;
            }
            else
            {
                character.transform.localPosition = Constant.MonsterRenderActorPos;
            }

        // Pointing forward at -Z turns the model toward a camera on the parent's -Z side.
        character.transform.forward = new Vector3(0.0f, 0.0f, -1.0f);

        return character;
    }
    #endregion
    #region SampleDatas

    /// <summary>
    /// Builds a test deck from two NameHolder resources whose names hold numeric ids. At most 9
    /// characters and 18 cardmons are read, and fewer if a list is shorter.
    /// </summary>
    internal static Deck GetSampleDeck(string characterHolderName, string cardmonHolderName)
    {
        Debug.Log("characterHolderName : " + characterHolderName);
        Debug.Log("cardmonHolderName : " + cardmonHolderName);

        NameHolder charHolder = Resources.Load(characterHolderName) as NameHolder;

        List<CharacterData> chars = new List<CharacterData>();
        for (int i = 0; i < 9; i++)
        {
            if (charHolder.names.Count <= i)
                break;

            // int.Parse throws on any entry that is not an integer, so the resource lists must
            // contain only numbers.
            int charID = int.Parse(charHolder.names[i]);
            // The extra constructor arguments are fixed sample values shared by every generated
            // entry.
            CharacterData charData = new CharacterData(charID, 55, 0, 0, 0, null);
            chars.Add(charData);
        }

        NameHolder cardholder = Resources.Load(cardmonHolderName) as NameHolder;

        List<CardmonData> cards = new List<CardmonData>();
        for (int i = 0; i < 18; i++)
        {
            if (cardholder.names.Count <= i)
                break;

            int cardID = int.Parse(cardholder.names[i]);
            // A cardmon id of 0 marks an empty slot. It is skipped but still counts toward the 18
            // positions read.
            if (cardID == 0)
                continue;

            CardmonData cardData = new CardmonData(cardID, 55, 0, 0, 0, true, null);
            cards.Add(cardData);
        }

        return new Deck(chars.ToArray(), cards.ToArray());
    }

    /// <summary>
    /// Reads a sample friend from a fixed resource. Entry 0 is the character id and entry 1 its
    /// level. An empty list returns null.
    /// </summary>
    internal static FriendData GetSampleFriend()
    {
        NameHolder infoHolder = Resources.Load("Global/character_friend") as NameHolder;

        if (infoHolder.names.Count == 0)
        {
            return null;
        }

        FriendDetailed friend = new FriendDetailed();

        int charID = int.Parse(infoHolder.names[0]);
        int charLevel = int.Parse(infoHolder.names[1]);

        friend.nickName = "테스트친구";
        // The id is narrowed to short and the level to byte, so values beyond those ranges wrap.
        friend.characterID = (short)charID;
        friend.characterLevel = (byte)charLevel;
        // The time fields are six-element short arrays filled with fixed values.
        friend.lastLoginTime = new short[] { 2013, 7, 17, 0, 0, 0 };
        friend.lastSentTime = new short[] { 2013, 7, 17, 0, 0, 0 };
        friend.lastSummonedTime = new short[] { 2013, 7, 17, 0, 0, 0 };

        FriendData data = new FriendData(friend);

        return data;

    }
    #endregion
    #region DateTime
    /// <summary>
    /// Subtracting and then re-adding the 1970 base cancels out, so the result equals date plus
    /// addDays whole days. The returned DateTime has Kind Unspecified whatever the input's Kind
    /// was.
    /// </summary>
    public static DateTime AddDays(DateTime date, int addDays)
    {
        DateTime baseTime = new DateTime(1970, 1, 1);
        long ticks = date.Ticks - baseTime.Ticks;
        // An int multiplied by the long TicksPerDay is computed in long, so large day counts don't
        // overflow int. A result outside DateTime's range makes the constructor throw.
        ticks += addDays * TimeSpan.TicksPerDay;
        DateTime result = new DateTime(baseTime.Ticks + ticks);
        return result;
    }

    /// <summary>
    /// Same base-offset pattern with TicksPerHour. For example, adding 25 hours moves the date one
    /// day and one hour forward.
    /// </summary>
    public static DateTime AddHours(DateTime date, int addHours)
    {
        DateTime baseTime = new DateTime(1970, 1, 1);
        long ticks = date.Ticks - baseTime.Ticks;
        ticks += addHours * TimeSpan.TicksPerHour;
        DateTime result = new DateTime(baseTime.Ticks + ticks);
        return result;
    }

    /// <summary>
    /// Same pattern with TicksPerMinute. Negative values move the date backward.
    /// </summary>
    public static DateTime AddMinutes(DateTime date, int addMinutes)
    {
        DateTime baseTime = new DateTime(1970, 1, 1);
        long ticks = date.Ticks - baseTime.Ticks;
        ticks += addMinutes * TimeSpan.TicksPerMinute;
        DateTime result = new DateTime(baseTime.Ticks + ticks);
        return result;
    }

    /// <summary>
    /// Same pattern with TicksPerSecond.
    /// </summary>
    public static DateTime AddSeconds(DateTime date, int addSeconds)
    {
        DateTime baseTime = new DateTime(1970, 1, 1);
        long ticks = date.Ticks - baseTime.Ticks;
        ticks += addSeconds * TimeSpan.TicksPerSecond;
        DateTime result = new DateTime(baseTime.Ticks + ticks);
        return result;
    }
    #endregion
    #region TypeChanger
    // Buy타입의 아이템타입 가져오기
	public static ItemType GetItemTypeFromBuyType(BuyType buyType)
    {
		// Only the three currencies map to an item type. Any other BuyType becomes
		// ItemType.Invalid, which IsEnoughItem then does not prompt for.
		switch (buyType)
        {
			case BuyType.Cubic:					return ItemType.Cubic;
			case BuyType.Gold:					return ItemType.Gold;
			case BuyType.SocialPoint:			return ItemType.SocialPoint;
			default:							return ItemType.Invalid;
        }
    }

    /// <summary>
    /// Maps actor kinds to their inventory item type. Anything other than Character or Cardmon
    /// gives Invalid.
    /// </summary>
    public static ItemType GetItemTypeFromActorType(ActorType actorType)
    {
        switch (actorType)
        {
            case ActorType.Character:           return ItemType.Character;
			case ActorType.Cardmon:				return ItemType.Cardmon;
			default:							return ItemType.Invalid;
        }
    }
    #endregion
    #region Util
    /// <summary>
    /// Healer, Util and Range attack only when a target is already in range, or when they can
    /// take the nearest visible enemy within AtkRange and the current action allows Attack.
    /// Otherwise they get "". Every other type always gets "Attack".
    /// </summary>
    public static string GetAttackTransition(MRCharacter owner)
    {
        // Melee, like Tanker, falls into the default branch and always returns "Attack". Only the
        // three listed types search for a target first.
        switch( owner.BattleType )
        {
            case BattleType.Healer:
            case BattleType.Util:
            case BattleType.Range:
                {
                    if (owner.IsTargetInAttackRange())
                    {
                        return "Attack";
                    }

					// 사거리 안에 타겟 검색
                    MRCharacter[] targets = MRUtil.FindEnemiesInRange(owner.tag, owner.transform.position, owner.Status.AtkRange, TargetSort.Distance, true, 1);
					// The target is assigned only when the current action accepts "Attack".
					// Otherwise the owner's TargetCharacter stays unchanged and the method falls
					// through to "".
					if (0 != targets.Length && owner.ActionStateManager.Current.IsTransitionable("Attack"))
					{
						MRCharacter target = targets[0];
						// This assignment is a side effect that callers depend on: it picks the
						// target the Attack state will use.
						owner.TargetCharacter = target;
						return "Attack";
					}
                }
                break;
            case BattleType.Tanker:
            default:
                {
                    return "Attack";
                }
        }

        return "";
    }
	
    #endregion

    #region StartingItem
    /// <summary>
    /// Adds the table price of each selected bit. For example, a mask of 6 (bits 1 and 2) sums the
    /// IncreaseAtk and IncreaseDef prices, and 0 gives 0. Higher bits are ignored.
    /// </summary>
    public static int StartingItemTotalPrice(int item)
    {
        int totalPrice = 0;
        if( (item & (1<<0)) != 0 )
        {
			totalPrice += StartingItemTable.GetProperty(StartingItem.AutoAcquireItem).Price;
        }
        if( (item & (1<<1)) != 0 )
        {
			totalPrice += StartingItemTable.GetProperty(StartingItem.IncreaseAtk).Price;
        }
        if( (item & (1<<2)) != 0 )
        {
			totalPrice += StartingItemTable.GetProperty(StartingItem.IncreaseDef).Price;
        }

        return totalPrice;
    }

    /// <summary>
    /// Returns the cost per item in bit order: index 0 is auto acquire, 1 is attack and 2 is
    /// defense. Unselected slots stay 0.
    /// </summary>
    public static short[] GetStartingItemCost(int item)
    {
        short[] ret = new short[3];
        if ((item & (1 << 0)) != 0)
        {
			// The price is cast to short before the sign check, so a table price above short's
			// range wraps first and may then be clamped to 0.
			short temp = (short)StartingItemTable.GetProperty(StartingItem.AutoAcquireItem).Price;
            ret[0] = (short)((temp >= 0) ? temp : 0);
        }
        if ((item & (1 << 1)) != 0)
        {
			short temp = (short)StartingItemTable.GetProperty(StartingItem.IncreaseAtk).Price;
            ret[1] = (short)((temp >= 0) ? temp : 0);
        }
        if ((item & (1 << 2)) != 0)
        {
			short temp = (short)StartingItemTable.GetProperty(StartingItem.IncreaseDef).Price;
            ret[2] = (short)((temp >= 0) ? temp : 0);
        }

        return ret;
    }
    #endregion

    #region Guild
    /// <summary>
    /// Looks up the localized name of a guild rank in the string table. A position outside the
    /// three listed cases returns string.Empty.
    /// </summary>
    public static string GetPositionString(GuildPosition position)
    {
        string hostName = string.Empty;
        switch (position)
        {
            case GuildPosition.Master:
                Shared.Data.StringTable.GetProperty(777, ref hostName);
                break;
            case GuildPosition.SubMaster:
                Shared.Data.StringTable.GetProperty(779, ref hostName);
                break;
            case GuildPosition.Normal:
                Shared.Data.StringTable.GetProperty(778, ref hostName);
                break;
        }
        return hostName;
    }

    #endregion

    #region Stage
    /// <summary>
    /// Harder difficulties allow more rewards: Normal 1, Hard 2, Hell 3. Unknown values default to
    /// 1.
    /// </summary>
    public static int GetStageMaxRewardCount(Difficulty difficulty)
    {
        switch (difficulty)
        {
            case Difficulty.Normal:			return 1;
            case Difficulty.Hard:			return 2;
            case Difficulty.Hell:		return 3;
			default:						return 1;
        }
    }

    /// <summary>
    /// Collects buff names for the attack and defense starting items. A buff is added when its bit
    /// is set or when the VIP perk makes it free, so VIP players get it even with a mask of 0. Bit
    /// 0 never adds a buff here.
    /// </summary>
    public static List<string> GetStartingBuff(int key)
    {
        List<string> list = new List<string>();
        if ((key & (1 << 1)) != 0 || SingleTon<VIPDatas>.Instance.IsFreeAttackUp())
        {
			list.Add(StartingItemTable.GetProperty(StartingItem.IncreaseAtk).buffName);
        }
        if ((key & (1 << 2)) != 0 || SingleTon<VIPDatas>.Instance.IsFreeDefenseUp())
        {
			list.Add(StartingItemTable.GetProperty(StartingItem.IncreaseDef).buffName);
        }
        return list;
    }
    #endregion

    #region Item
    /// <summary>
    /// Returns a string-table id for an item's name. Table-backed types look up itemID, currencies
    /// use fixed ids, and any unlisted type returns 0.
    /// </summary>
    public static int GetNameID(ItemType itemType, int itemID = 0)
    {
        int rtn = 0;
        switch (itemType)
        {
            case ItemType.Character:
                rtn = CharacterTable.GetNameID(itemID);
                break;
            case ItemType.Cardmon:
                rtn = CardmonTable.GetNameID(itemID);
                break;
            case ItemType.Gem:
                rtn = GemTable.GetNameID(itemID);
                break;
            case ItemType.Cubic:
                rtn = 70;
                break;
            case ItemType.Gold:
                rtn = 71;
                break;
            case ItemType.SocialPoint:
                rtn = 390;  //[우정포인트]
                break;
            case ItemType.Gamble:
                // Gamble names come from the gamble data's description id, not from a name table.
                rtn = FindGambleDescID(itemType, itemID);
                break;
            case ItemType.EP:
                rtn = 393;
                break;
            case ItemType.BP:
                rtn = 394;  //[보너스 큐빅]
                break;
            case ItemType.RP:
                rtn = 560;  //[레이드토큰]
                break;
        }
        return rtn;
    }

    /// <summary>
    /// The itemType parameter is not used. Only the id selects the gamble entry.
    /// </summary>
    public static int FindGambleDescID(ItemType itemType, int id)
    {
        GambleData data = SingleTon<Gamble>.Instance.FindData(id);
        Log.Error(null != data, string.Format("GetGambleDescError!!! ID : {0}", id));
        return data.DescID;
    }

	/// <summary>
	/// Builds an id by adding a per-type base to min * 10 + max. For example, Cardmon with min 3
	/// and max 5 gives 0x2774 + 35. Other types use base 0. The scheme only stays distinct while
	/// max is a single digit.
	/// </summary>
	public static int GetGambleDescID(ItemType itemType, int min, int max)
    {
        int retDescID = 0;
        if(ItemType.Character == itemType)
        {
            retDescID += 0x2710;
        }
        else if(ItemType.Cardmon == itemType)
        {
			retDescID += 0x2774;
        }
        else if(ItemType.Gem == itemType)
        {
            retDescID += 0x27D8;
        }

        retDescID += min * 10 + max;
        
        return retDescID;
    }

    #region SortType
    /// <summary>
    /// Maps an inventory sort mode to its label's text id. Unlisted modes return 0.
    /// </summary>
    public static int GetSortTypeTextID(MRSort.SortType sortType)
    {
        switch (sortType)
        {
            case SortType.Grade:		return 112;
            case SortType.UID:			return 110;
            case SortType.Element:		return 111;
            case SortType.Level:		return 299;
        }
        return 0;
    }

    /// <summary>
    /// Same mapping for gem sort modes. UID and Grade share their ids with the actor sort labels
    /// above.
    /// </summary>
    public static int GetGemSortTypeTextID(MRSort.GemSortType sortType)
    {
        switch (sortType)
        {
            case GemSortType.UID:			return 110;
            case GemSortType.Grade:			return 112;
            case GemSortType.GemType:		return 500;
        }
        return 0;
    }
    #endregion
    #region Grade
    /// <summary>
    /// Grades 1 to 6 map to consecutive ids 273 to 278. Any other grade falls back to the grade 1
    /// text.
    /// </summary>
    public static int GetGradeTextID(int grade)
    {
        switch (grade)
        {
            case 1:
                return 273;
            case 2:
                return 274;
            case 3:
                return 275;
            case 4:
                return 276;
            case 5:
                return 277;
            case 6:
                return 278;
        }

        return 273;
    }

    /// <summary>
    /// Phases 1 to 4 map to 481 to 484. Any other phase falls back to the phase 1 text.
    /// </summary>
    public static int GetPhaseTextID(int phase)
    {
        switch (phase)
        {
            case 1:
                return 481;
            case 2:
                return 482;
            case 3:
                return 483;
            case 4:
                return 484;
        }

        return 481;
    }
    #endregion
	#region Icon
	/// <summary>
	/// The explicit Invalid case and the default return the same placeholder image.
	/// </summary>
	internal static SharedEngine.UI.ImageCompositor GetBuyTypeIcon(BuyType buyType)
    {
        switch (buyType)
        {
            case BuyType.Cubic:				return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_cubic");
            case BuyType.Gold:				return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_gold");
            // The SocialPoint currency icon reuses the reward-gold image, unlike GetItemIcon,
            // which has a separate friend-point icon.
            case BuyType.SocialPoint:		return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_reward_gold");
            case BuyType.Invalid:				return AssetManager.ImageCompositor.Retrieve("empty");
            default:						return AssetManager.ImageCompositor.Retrieve("empty");
        }
    }
    internal static SharedEngine.UI.ImageCompositor GetItemIcon(ItemType itemType, int itemID = 0)
    {
        switch (itemType)
        {
			case ItemType.BP:		return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_bp");
            case ItemType.EP:		return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_ep");
            case ItemType.RP:		return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_rp");		// 레이드
            case ItemType.Gold:				return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_reward_gold");
            case ItemType.Cubic:			return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_cubic");
            case ItemType.SocialPoint:		return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_friendpoint");
            // The gamble icon comes from the gamble data itself, looked up by itemID.
            case ItemType.Gamble:
			{
				GambleData data = SingleTon<Gamble>.Instance.FindData(itemID);
				Log.Error(null != data, string.Format("GetGambleIconError!!! ID : {0}", itemID));				
				return data.Icon;
			}
            case ItemType.Character:
				// An itemID of 0 means no specific character, so a generic coupon image is used
				// instead of a portrait. Cardmon and Gem follow the same rule below.
				if (0 != itemID)
				{
					return CharacterTable.GetPortrait(itemID);
				}
				return AssetManager.ImageCompositor.Retrieve("mp_ui_coupon03");
            case ItemType.Cardmon:
				if (0 != itemID)
				{
					return CardmonTable.GetPortrait(itemID);
				}
				return AssetManager.ImageCompositor.Retrieve("mp_ui_coupon06");
            case ItemType.Gem:
				if (0 != itemID)
				{
					return GemTable.GetIconImage(itemID);
				}

				return AssetManager.ImageCompositor.Retrieve("mp_ui_coupon09");
			case ItemType.VIPPoint:				return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_side_vip01");
			default:						return AssetManager.ImageCompositor.Retrieve("empty");
        }
    }

	/// <summary>
	/// Builds the icon name from the lower-cased enum name, so these three enum names must match
	/// the asset names exactly. Every other element gets the neutral icon.
	/// </summary>
	internal static SharedEngine.UI.ImageCompositor GetElementIcon(Element element)
	{
		string str = "";

		switch (element)
		{
			case Element.Tree:
			case Element.Water:
			case Element.Fire:
				str = string.Format("mp_ui_icon_element_{0}", element.ToString().ToLower());
				break;
			default:
				str = "mp_ui_icon_element_none01";
				break;
		}

		return AssetManager.ImageCompositor.Retrieve(str);
	}

    /// <summary>
    /// Produces the same images as GetElementIcon, but with fixed names instead of formatted ones.
    /// </summary>
    internal static SharedEngine.UI.ImageCompositor GetRecommendElementIcon(Element element)
    {
        switch (element)
        {
            case Element.Water:     return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_element_water");
            case Element.Fire:      return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_element_fire");
            case Element.Tree:      return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_element_tree");
            default:				return AssetManager.ImageCompositor.Retrieve("mp_ui_icon_element_none01");
        }
    }

    /// <summary>
    /// Unlike the neighboring helpers, this formats any element value, including ones with no
    /// matching asset.
    /// </summary>
    internal static SharedEngine.UI.ImageCompositor GetElementBGIcon(Element element)
    {
        string str = string.Format("mp_ui_button_album_{0}01", element.ToString().ToLower());
        return AssetManager.ImageCompositor.Retrieve(str);
    }
	
	internal static SharedEngine.UI.ImageCompositor GetGuildRelationIcon(string imageName)
    {
        return AssetManager.ImageCompositor.Retrieve(imageName);
    }

	/// <summary>
	/// Only the three elements have card frames. Any other value gets the "empty" image.
	/// </summary>
	internal static SharedEngine.UI.ImageCompositor GetActorElement(Element element)
    {
        string str = "";

        switch (element)
        {
            case Element.Tree:
            case Element.Water:
            case Element.Fire:
                {
                    str = string.Format("mp_ui_card_{0}01", element.ToString().ToLower());
                }
                break;
            default:
                {
                    str = "empty";
                }
                break;
        }

        return AssetManager.ImageCompositor.Retrieve(str);
    }

    /// <summary>
    /// Builds the same album-button names as GetElementBGIcon, but falls back to "empty" for
    /// elements other than the three listed.
    /// </summary>
    internal static SharedEngine.UI.ImageCompositor GetFriendElementBG(Element element)
    {
        string str = "";
        switch (element)
        {
            case Element.Tree: 
            case Element.Water:
            case Element.Fire:
                str = string.Format("mp_ui_button_album_{0}01", element.ToString().ToLower());
                break;
            default:
                str = "empty";
                break;
        }

        return AssetManager.ImageCompositor.Retrieve(str);
    }

    internal static SharedEngine.UI.ImageCompositor GetVIPGradeImage(int value)
    {
        // The {0:00} format pads the grade to two digits, so 3 becomes "03" and 12 stays "12".
        return AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_icon_vip{0:00}", value));
    }

    internal static SharedEngine.UI.ImageCompositor GetBattleTypeIcon(MR.BattleType battleType)
    {
        SharedEngine.UI.ImageCompositor image = null;
        switch ( battleType )
        {
            case BattleType.Tanker:     image = AssetManager.ImageCompositor.Retrieve("mp_ui_class_tanker"); break;
            case BattleType.Healer:     image = AssetManager.ImageCompositor.Retrieve("mp_ui_class_healer"); break;
            // Range and Melee share the dealer icon. Unknown types reuse the tanker icon.
            case BattleType.Range:     
            case BattleType.Melee: image = AssetManager.ImageCompositor.Retrieve("mp_ui_class_dealer"); break;
            case BattleType.Util:  image = AssetManager.ImageCompositor.Retrieve("mp_ui_class_util"); break;
            default: image = AssetManager.ImageCompositor.Retrieve("mp_ui_class_tanker"); break;
        }

        return image;
    }
    #endregion
    #endregion

    /// <summary>
    /// Points a camera at a new render texture and wraps that texture as a single-piece UI atlas,
    /// so a 3D view can be drawn as an ImageOne. The texture uses an 8-bit depth buffer and 16-bit
    /// ARGB4444 colour.
    /// </summary>
    internal static SharedEngine.UI.ImageOne CreateRenderTexture(Camera camera, string name, int width, int height)
    {
        RenderTexture renderTexture = null;
        renderTexture = new RenderTexture(width, height, 8, RenderTextureFormat.ARGB4444);
        renderTexture.anisoLevel = 0;
        camera.targetTexture = renderTexture;
        // The pixel rect is set after targetTexture so the viewport covers the whole texture.
        camera.pixelRect = new Rect(0, 0, width, height);

        Material material = new Material(Shader.Find("CalsaNex/GUI2DAlphaBlending"));
        material.mainTexture = renderTexture;

        SharedEngine.UI.AtlasPiece piece = new SharedEngine.UI.AtlasPiece(name);
        piece.material = material;
        // The UV rect (0, 0, 1, 1) maps the full texture onto the piece.
        piece.uvRect = new SharedEngine.UI.UIRect(0, 0, 1, 1);

        SharedEngine.UI.ImageAtlas atlas = ScriptableObject.CreateInstance<SharedEngine.UI.ImageAtlas>();
        atlas.AddAtlasPiece(piece);

        SharedEngine.UI.ImageOne image = ScriptableObject.CreateInstance<SharedEngine.UI.ImageOne>();
        image.ImageAtlas = atlas;
        image.AtlasPieceNames = new string[1];
        // The image finds its piece by name, so this entry must equal the piece's name.
        image.AtlasPieceNames[0] = piece.name;

        // Renders one frame immediately so the texture has content before the image is first
        // shown. Later frames depend on the camera staying enabled.
        camera.Render();

        return image;
    }

    /// <summary>
    /// Plays a shake animation through a CameraShaker on the main camera's parent. It silently does
    /// nothing if there is no parent or no shaker.
    /// </summary>
    public static void ShakeCamera(string animationName)
    {
        Camera camera = Camera.main;
		
		if (null == camera.transform.parent)
		{
			return;
		}
        
		SharedEngine.Game.CameraShaker shaker = camera.transform.parent.GetComponent<SharedEngine.Game.CameraShaker>();
		
        if (null == shaker)
        {
            return;
        }

        shaker.Shake(animationName);
    }


    /// <summary>
    /// Clamps the requested point to a valid sector position, asks for the MoveTouch transition and
    /// shows the tap effect at the clamped point.
    /// </summary>
    public static void MoveTouch(MRCharacter subject, Vector3 targetPosition)
    {
        targetPosition = PlayData.Sector.GetValidPos(subject.transform.position, targetPosition);

        subject.ActionStateManager.SetTransition("MoveTouch");

        EffectPlayer.Play("fx_ui_movingpoint_01", targetPosition);

        // The target is stored only if the transition actually happened. A state that rejects
        // MoveTouch leaves the old destination, although the effect has already played.
        if( "MoveTouch" == subject.Action )
        {
            subject.MoveController.TargetPosition = targetPosition;
        }
    }

    /// <summary>
    /// Same flow as MoveTouch, using the MoveTouchAuto state.
    /// </summary>
    public static void MoveTouchAuto(MRCharacter subject, Vector3 targetPosition)
    {
        targetPosition = PlayData.Sector.GetValidPos(subject.transform.position, targetPosition);

        subject.ActionStateManager.SetTransition("MoveTouchAuto");

        EffectPlayer.Play("fx_ui_movingpoint_01", targetPosition);

        if (subject.Action == "MoveTouchAuto")
        {
            subject.MoveController.TargetPosition = targetPosition;
        }
    }

    /// <summary>
    /// A live enemy target is attacked if in range, or chased otherwise. A live non-enemy makes the
    /// subject walk to its position, and so does a dead target.
    /// </summary>
    public static void MoveTarget(MRCharacter subject, MRCharacter target)
    {
        if (null == target || target.IsDead == true)
        {
            // A null target returns without doing anything.
            if (null != target) MoveTouch(subject, target.transform.position);
            return;
        }

        // Relation is looked up from the subject's tag to the target's tag.
        RelationMatrix.RelationShip relationShip = RelationMatrix.Instance.GetRelationShip(subject.tag, target.tag);

        Relation relation = relationShip.relation;

        if (Relation.Enemy == relation)
        {
            // The target is set before the range test because IsTargetInAttackRange works on
            // TargetCharacter.
            subject.TargetCharacter = target;

            if (true == subject.IsTargetInAttackRange())
            {
                subject.ActionStateManager.SetTransition("AttackTarget");
            }
            else
            {
                subject.ActionStateManager.SetTransition("MoveTarget");
            }
        }
        else
        {
            MoveTouch(subject, target.transform.position);
        }
    }

    /// <summary>
    /// Returns a living character to a neutral state: AI off, action state reset, target cleared.
    /// Dead characters are left as they are.
    /// </summary>
    public static void ResetCharacterState(MRCharacter character)
    {
        if (character.IsDead == true)
        {
            return;
        }

        character.AIStateManager.enabled = false;
        character.ActionStateManager.ResetState();
        character.TargetCharacter = null;
    }

    /// <summary>
    /// Button-callback signature, used as the Yes action in IsEnoughItem prompts.
    /// </summary>
    static void OpenItemShop(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        SharedEngine.UI.UIManager.Instance.Open("ItemShopFrame");
    }

    static void OpenCubicShop(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        SharedEngine.UI.UIManager.Instance.Open("CubicShopFrame");
    }

    static void OpenGoldShop(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        SharedEngine.UI.UIManager.Instance.Open("GoldShopFrame");
    }

    /// <summary>
    /// Opens a modal login chooser. Clicking its background closes it, and the two named child
    /// buttons start the game's own login and the Facebook login.
    /// </summary>
    public static void RequestJoin(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        SharedEngine.UI.UIRoot messageBox = SharedEngine.UI.UIManager.Instance.Open("SelectLoginIPhoneFrame02", null, true);
        // The button on the frame root catches clicks outside the two login buttons.
        SharedEngine.UI.Button emptyButton = messageBox.GetComponent<SharedEngine.UI.Button>();
        emptyButton.ButtonCallback = OnEmptyClick;

        SharedEngine.UI.Button mainButton = messageBox.FindChild<SharedEngine.UI.Button>("WeldatoLoginButton");
        mainButton.ButtonCallback = OnMainLogin;

        SharedEngine.UI.Button fbButton = messageBox.FindChild<SharedEngine.UI.Button>("FacebookLoginButton");
        fbButton.ButtonCallback = OnFacebookLogin;
    }

    static void OnEmptyClick(SharedEngine.UI.UIElement button, Shared.Data.DataBinder databinder)
    {
        SharedEngine.UI.UIManager.Instance.CloseLastLayer();
    }

    static void OnMainLogin(SharedEngine.UI.UIElement button, Shared.Data.DataBinder databinder)
    {
        SharedEngine.UI.UIManager.Instance.Open("LoginFrame");
    }

    static void OnFacebookLogin(SharedEngine.UI.UIElement button, Shared.Data.DataBinder databinder)
    {
        FacebookLogin.Do(LoginReason.Normal);
    }

    public static void GoToVillage(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        // The next scene name must be set before the loading frame opens so the loader knows where
        // to go.
        UILoading.NextTransition = "Village";
        SharedEngine.UI.UIManager.Instance.OpenLoadingFrame();
    }

    public static void GoToTitle(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        UILoading.NextTransition = "Title";
        SharedEngine.UI.UIManager.Instance.OpenLoadingFrame();
    }

    public static void RequestLogin(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
    }

    /// <summary>
    /// Mode and callback are static, so they must be set before the frame opens. A second call
    /// overwrites the first one's values.
    /// </summary>
    public static void OpenTutorial(TutorialMode mode, TutorialCallback callback = null)
    {
        UITutorial.Mode = mode;
        UITutorial.TutorialCallback = callback;

        SharedEngine.UI.UIManager.Instance.Open("TutorialFrame", null, true);
    }

    public static void QuitGame(SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder)
    {
        // In the editor the call returns without quitting.
        if (Application.isEditor == true)
        {
            return;
        }

        Application.Quit();
    }

    #region Target Search Sort
    /// <summary>
    /// Orders by BattleType enum value ascending. Equal types compare as 0.
    /// </summary>
    public static int SortTargetByBattleType(MRCharacter lhs, MRCharacter rhs)
    {
        if (lhs.BattleType < rhs.BattleType)
        {
            return -1;
        }
        else if (lhs.BattleType > rhs.BattleType)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Orders by current HP ratio ascending, so the most damaged target comes first unless Inverse
    /// is used.
    /// </summary>
    public static int SortTargetByHP(MRCharacter lhs, MRCharacter rhs)
    {
        if (lhs.Status.CurrentHPRatio < rhs.Status.CurrentHPRatio)
            return -1;
        else if (lhs.Status.CurrentHPRatio > rhs.Status.CurrentHPRatio)
            return 1;
        return 0;
    }
    #endregion

    /// <summary>
    /// The Inverse flag is ignored when picking the sort key, then reverses the result.
    /// </summary>
    public static void Sort(MRCharacter[] src, TargetSort sort, Vector3 origin)
    {
        // A sort key other than HP or Distance leaves the order unchanged. Inverse can still
        // reverse it.
        switch (sort & ~TargetSort.Inverse)
        {
            case TargetSort.HP:			Array.Sort(src, SortTargetByHP); break;
            case TargetSort.Distance:	Array.Sort(src, new DistanceCompare<MRCharacter>(origin)); break;
        }
        if ((sort & TargetSort.Inverse) != 0)
        {
            Array.Reverse(src);
        }
    }

    /// <summary>
    /// Sorts the list in place; the Inverse flag is ignored when picking the sort key, then reverses the result.
    /// </summary>
    public static void Sort(List<MRCharacter> src, TargetSort sort, Vector3 origin)
    {
        // List.Sort is not stable, so targets with equal keys may come out in any order.
        switch (sort & ~TargetSort.Inverse)
        {
            case TargetSort.HP:			src.Sort(SortTargetByHP); break;
            case TargetSort.Distance:   src.Sort(new DistanceCompare<MRCharacter>(origin)); break;
        }
        if ((sort & TargetSort.Inverse) != 0)
        {
            src.Reverse();
        }
    }

    /// <summary>
    /// Fisher-Yates shuffle: each index i swaps with a random index from i to the end, giving each
    /// permutation equal chance. The array is shuffled in place.
    /// </summary>
    public static void Shuffle<T>(T[] array)
    {
        System.Random rng = new System.Random();

        for (int i = 0; i < array.Length; i++)
        {
            int r = rng.Next(i, array.Length);
            T temp = array[i];
            array[i] = array[r];
            array[r] = temp;
        }
    }

	#region Sort
    /// <summary>
	/// 캐릭터/카드몬 정렬
    /// </summary>
    public static void SortActorInven(string key)
    {
        // An unknown key leaves the stored sort type unchanged, and both inventories are still
        // re-sorted with it.
        switch (key)
        {
            case "Grade": GlobalData.InvenSortType = MRSort.SortType.Grade; break;
            case "Element": GlobalData.InvenSortType = MRSort.SortType.Element; break;
            case "UID": GlobalData.InvenSortType = MRSort.SortType.UID; break;
			case "Level": GlobalData.InvenSortType = MRSort.SortType.Level; break;
        }

        // Characters and cardmons always share one sort mode.
        SingleTon<UserData>.Instance.CharacterInven.Sort(GlobalData.InvenSortType);
        SingleTon<UserData>.Instance.CardmonInven.Sort(GlobalData.InvenSortType);
    }

    /// <summary>
    /// 젬 정렬
    /// </summary>
    public static void SortGemInven(string key)
    {
        // The key "Type" maps to GemType. Unknown keys keep the previous mode.
        switch (key)
        {
            case "Grade": GlobalData.GemSortType = MRSort.GemSortType.Grade; break;
            case "UID": GlobalData.GemSortType = MRSort.GemSortType.UID; break;
            case "Type": GlobalData.GemSortType = MRSort.GemSortType.GemType; break;
        }

        SingleTon<UserData>.Instance.GemInven.Sort(GlobalData.GemSortType);
    }
	#endregion
    #region Check Time

    /// <summary>
    /// A lastTime of 0 means never recorded and counts as over. For example, lastTime 10 with
    /// overTime 5 is over once realtimeSinceStartup reaches 15.
    /// </summary>
    public static bool IsTimeOver(float lastTime, float overTime)
    {
        if ((0.0f == lastTime) || (UnityEngine.Time.realtimeSinceStartup - lastTime >= overTime))
        {
            return true;
        }

        return false;
    }
    #endregion
	#region Validator
	/// <summary>
	/// Rejects anything longer than 50 characters before running the regex. The pattern has no
	/// ignore-case option, so uppercase letters fail wherever it lists only a-z.
	/// </summary>
	public static bool IsEMailID(string id)
    {
        if( id.Length > 50 )
        {
            return false;
        }
        return Regex.IsMatch(id, "^(?(\")(\"[^\"]+?\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9]{2,17}))$");
    }

    public static bool IsValidJaguarAccountID(string accountID)
    {
        // Accepts 4 to 12 ASCII letters or digits. The regex alone would accept an empty string,
        // but the length check rejects it.
        if (!Regex.IsMatch(accountID, "^[a-zA-Z0-9]*$") || accountID.Length < 4 || accountID.Length > 12)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only the length is checked: 6 to 12 characters of any kind.
    /// </summary>
    public static bool IsValidJaguarPassword(string password)
    {
        if (password.Length < 6 || password.Length > 12)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies the same 6 to 12 length rule as the account password check.
    /// </summary>
    public static bool IsValidPassword(string password)
    {
        if (password.Length < 6 || password.Length > 12)
        {
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Compares against local DateTime.Now. The result is true only when the given time is strictly
    /// earlier than now.
    /// </summary>
    public static bool IsExpireTime(DateTime time)
    {
        TimeSpan span = DateTime.Now - time;
        if ( 0 >= span.Ticks )
        {
            return false;
        }
        return true;
    }

    #region CheckItem
    /// <summary>
    /// Converts the currency to its item type first. A BuyType with no mapping becomes Invalid and
    /// ends up returning true.
    /// </summary>
    public static bool IsEnoughItem(BuyType buyType, int price)
    {
        ItemType itemType = GetItemTypeFromBuyType(buyType);
        return IsEnoughItem(itemType, price);
    }

    public static bool IsEnoughItem(ItemType itemType, int price)
    {
		int lack;
        // When the user is short, lack is passed to the message box. Each listed currency shows a
        // prompt and returns false. Any other item type falls through to return true.
        if (UserData.IsEnoughItem(itemType, price, out lack) == false)
        {
            switch (itemType)
            {
                case ItemType.Cubic:
					// Cubic and Gold offer a Yes button that opens their own shop.
					SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, lack, 21, 14, OpenCubicShop, null);
                    return false;

                case ItemType.Gold:
					SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, lack, 21, 14, OpenGoldShop, null);
                    return false;

                case ItemType.SocialPoint:
					// SocialPoint only shows an OK box, with no shop link.
					SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, lack, 21);
                    return false;

				case ItemType.BP:
                case ItemType.EP:
					// BP and EP both send the user to the item shop.
					SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, lack, 21, 14, OpenItemShop, null);
                    return false;

                case ItemType.RP:
					SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, lack, 21, 14, OpenItemShop, null);
                    return false;
            }
        }
        return true;
    }
    #endregion
    #region StartingItemButton
    /// <summary>
    /// Refreshes the three starting-item buttons from the selection mask and returns false if the
    /// paid selection costs more than the user's Gold. All buttons are reset to Idle first, so any
    /// button not marked Selected below ends up deselected. The auto button may be null.
    /// </summary>
    public static bool UpdateStartingItemBtns(SharedEngine.UI.Button atk, SharedEngine.UI.Button def, SharedEngine.UI.Button auto, int parameter)
    {
        atk.SetTransition("Idle");
        def.SetTransition("Idle");
        if (null != auto)
        {
            auto.SetTransition("Idle");
        }


        int totalPrice = 0;

        // vip 버전일 경우 시작아이템 버튼 3종이 선택되어있고, 비활성화 되어있음.
        bool isBuyAttackHide = SingleTon<VIPDatas>.Instance.IsFreeAttackUp();
        // Each VIP perk makes its item free. Its button is forced to Selected, locked, and its bit
        // is removed so the price check doesn't charge for it.
        bool isBuyDefenseHide = SingleTon<VIPDatas>.Instance.IsFreeDefenseUp();
        bool isFreeAutoGold = SingleTon<VIPDatas>.Instance.IsAutoRooting();

        if (true == isBuyAttackHide)
        {
            // XOR would set a bit that is clear, so it only runs when the bit is set. For example,
            // a mask of 7 with free attack becomes 5.
            if ((parameter & (1 << 1)) != 0)
            {
                parameter ^= 1 << 1;
            }

            atk.SetTransition("Selected");
            atk.IsTouchable = false;
        }

        if (true == isBuyDefenseHide)
        {
            if ((parameter & (1 << 2)) != 0)
            {
                parameter ^= 1 << 2;
            }

            def.SetTransition("Selected");
            def.IsTouchable = false;
        }

        if (true == isFreeAutoGold)
        {
            if ((parameter & (1 << 0)) != 0)
            {
                parameter ^= 1 << 0;
            }

            if (null != auto)
            {
                auto.SetTransition("Selected");
                auto.IsTouchable = false;
            }
        }

        // 돈체크
        totalPrice = StartingItemTotalPrice(parameter);
        // On failure, only the VIP-locked buttons stay Selected. Paid choices are left Idle.
        if (totalPrice > SingleTon<UserData>.Instance.Gold)
        {
            return false;
        }

        // Only the remaining paid bits are marked Selected here.
        if ((parameter & (1 << 1)) != 0)
        {
            atk.SetTransition("Selected");
        }

        if ((parameter & (1 << 2)) != 0)
        {
            def.SetTransition("Selected");
        }
        // The null check covers screens without an auto-acquire button. Its price is still counted
        // if bit 0 is set.
        if (null != auto && (parameter & (1 << 0)) != 0)
        {
            auto.SetTransition("Selected");
        }

        return true;
    }
    #endregion
}
