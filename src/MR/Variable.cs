/*
 * Holds the game's fixed limits as constants: string and buffer lengths, slot and inventory
 * capacities, level and grade caps, currency maxima, point recovery timers, and per-page or
 * per-list counts for friends, mail, guilds and Facebook friends. Because they are const, each
 * value is compiled into the code that uses it, so a change reaches other assemblies only after
 * they are rebuilt. Several values are derived from one another or from enums in DataTypeHelper.cs
 * and must be changed together; GuildMaxNameLength also feeds the fixed size of the guild search
 * request.
 */
using System;
using MR;

namespace MR
{
	public class Variable 
	{
		/// <summary>
		/// -1 lies outside every zero-based index, so it can mark an empty or absent position.
		/// </summary>
		public const Int32							InvalidIndex = -1;
	
		public const Int32							NickNameLength = 18;

		public const Int32							GemPerCard = 3;	
		public const Int32							MaxCharacterSlot = 9;
		public const Int32							MaxCardmonSlot = 18;
		public const Int32							MaxCharacterSlotPerDeck = 3;
		public const Int32							CardmonSlotInDeck = 6;
		public const Int32							MaxItemCountInDeck = 7;
		public const Int32							MaxSlotCount = 4;
		
		public const int							MaxGrade = 7;	//	SSS
		/// <summary>
		/// 6 is the value of Grade.SS in DataTypeHelper.cs, one below MaxGrade.
		/// </summary>
		public const Int32							CharacterMaxGrade = 6;

		/// <summary>
		/// The three caps step by 15: 25 + 5 × 3 = 40 and 40 + 5 × 3 = 55, the products of
		/// MaxReinforceLevel or MaxTranscendenceLevel with LevelPerReinforce.
		/// </summary>
		public const Int32							MaxLevelNoReinforce = 25;
		public const Int32							MaxLevelReinforce = 40;
		public const Int32 							MaxLevelTranscendence = 55;	
		public const Int32 							CompositionLevel = 40;
	
		public const Int32							MaxReinforceLevel = 5;
		public const Int32							MaxTranscendenceLevel = 5;
		public const Int32							LevelPerReinforce = 3;

		
		public const Int32							GambleImageLength = 20;

		
		public const Int32							MaxCharacterSkillSlot = 4;
		
		public const Int32							MaxSellItemCount = 50;
		
		/// <summary>
		/// 99,999,999 is far below Int32's 2,147,483,647, so even the sum of two capped amounts,
		/// under 200 million, cannot overflow.
		/// </summary>
		public const Int32							MaxGold = 99999999;
		public const Int32							MaxCubic = 99999999;

		public const Int32							MaxRewardCount = 3;
		
		/// <summary>
		/// Must equal DATETIME_PART.DT_PART_COUNT, which also comes out as 6.
		/// </summary>
		public const Int32							DTPartCount = 6;
		
		public const Int32							PostMessageLength = 50;

		public const Int32							NoteMessageLength = 100;
		
		public const Int32							MissionMessageLength = 64;
		
		public const Int32							FriendSummonCoolDownTime = 20;
		public const Int32							FriendSocialPointCoolDownTime = 20;
		
		public const Int32							MinNicknameLen = 3;
		/// <summary>
		/// Same 18 as NickNameLength, so a nickname may run from 3 to 18 long.
		/// </summary>
		public const Int32							MaxNicknameLen = 18;
		
		public const Int32							MaxCardmonInvenCnt = 100;
		public const Int32							MaxCharacterInvenCnt = 50;
		public const Int32							MaxGemInvenCnt = 50;
		
		public const Int32							EPDurationSec = 600;	// 10 분 당 1개 회복
		public const Int32							BPDurationSec = 1200;	// 20 분 당 회복
		public const Int32							RPDurationSec = 1200;	// 20 분 당 회복
		public const Int32							MaxEP = 20000;
		public const Int32							MaxBP = 20000;
		public const Int32							MaxRP = 20000;
		
		public const Int32							MaxFriendRequestCnt = 10;
		
		
		public const Int32							MaxRecvPostCount = 10;
		public const Int32							MaxSavePostCount = 100;
		
		public const Int32							MaxRecvNoteCount = 15;
		public const Int32							MaxSaveNoteCount = 45;

		
		public const Int32							MaxVipRewardCount = 5;

		public const Int32							ColMaxCharacterCount = 320;
		public const Int32							ColMaxCardmonCount = 560;
		/// <summary>
		/// Collection flags pack eight to a byte: 320 / 8 = 40 and 560 / 8 = 70 give the two buffer
		/// sizes below, which must be recomputed if either maximum count changes.
		/// </summary>
		public const Int32							ColFlagPerByte = 8;
		public const Int32							ColCharacterBufSize = 40;
		public const Int32							ColCardmonBufSize = 70;

		
		public const Int32							MaxDeckCount = 3;
		public const Int32							SendMissionTypeInfoAtOnce = 10;	//	테스트용 (기획팀의 요구)
		

		
		public const Int32							MaxPartTImeSlot = 6;
		
		public const Int32							PartTimeGoldDurationSec = 60;	//	1분당 100골드
		public const Int32							MinGetGoldMount = 100;	
		public const Int32							StartingItemCount = 3; // 국가간 시작시 지급할 아이템수.
		public const Int32							CouponLength = 16;	
		//friend
		public const Int32							MaxFriendCount = 30;
		public const Int32							RaidRewardCount = 5;
		public const Int32							EnchantMaxMaterialCount = 4;
		public const Int32							EnchantMinMaterialCount = 2;
		
		//olleh tr ID
		public const Int32							OllehTrIDLength = 64;
		
		//Raid
		public const Int32							RaidRefreshGold = 5000;
		
		//enchant
		public const Int32							ExchangeLevel = 40;

		public const Int32							FacebookFriendMaxAddCount = 10;
		public const Int32							FacebookFriendMaxDeleteCount = 30;
		public const Int32							FacebookFriendFBIDPerPage = 30;	//	한페이지 최대 요청 수
		public const Int32							FacebookFriendInfoPerPage = 10;	//	한페이지 반환 수
		public const Int32							FacebookInviteMaxCount = 100;
		

		//GUILD
		public const Int32							GuildMaxNoticeLength = 300;
		/// <summary>
		/// PKT_MR_CS_GUILD_SEARCH_LIST passes this 48 to MRPacketUtil.StringToBinaryWriter, and its
		/// fixed BodySize of 61 is 12 + 1 + 48, so changing it changes that packet's size too.
		/// </summary>
		public const Int32							GuildMaxNameLength = 48;

		public const Int32 							GuildCountPerGuildListPage = 10;
		public const Int32							GuildSkillMaxLevel = 20;
		
		//COMMON			
		public const int							PackateItemMaxCount = 5;
		public const Int32							ProductIDLength = 40;
		
		//TUTORIAL	
		public const Int32							MaxTutorialCount = 320;
		/// <summary>
		/// 40 is MaxTutorialCount 320 divided by ColFlagPerByte 8, the same packing as the
		/// collection buffers.
		/// </summary>
		public const Int32							TutorialBuFSize = 40;


		public const Int32							ServerNameMaxLength = 20;
		public const Int32							ServerStatusMaxLength = 20;
	}
}
