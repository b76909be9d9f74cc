/*
 * Builds per-grade VIP data from a server VipInfo record and exposes it both as typed benefit
 * values and as lists the UI can bind to. The constructor stores each benefit in a dictionary
 * through SetData. SetData also adds each nonzero, displayable benefit to the benefit list. The
 * constructor then splits the reward list into a gold amount and item rows, each wrapped by the
 * nested RewardItem. The top-level binder is built on first access and exposes the points, gold,
 * images, both lists and the object itself.
 */
using MR;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.UI;

class VIPData
{
	#region Data Class
	/// <summary>
	/// Unlike the outer class, it builds its binder in the constructor, because the owner adds that
	/// binder to its list right away.
	/// </summary>
	class RewardItem
	{
		#region Private Members
		DataBinder m_dataBinder;
		DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
		DataSource<int> m_itemCount = new DataSource<int>(0);
		DataSource<int> m_descID = new DataSource<int>(0);
		#endregion

		#region Public Properties
		public DataBinder DataBinder { get { return m_dataBinder; } }
		#endregion

		#region Constructor
		public RewardItem(RewardSet reward)
		{
			m_itemCount.Data = reward.itemCount;

			m_dataBinder = new DataBinder();
			m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
			m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
			m_dataBinder.SetDelegator("DescID", m_descID.Delegator);

			m_icon.Data = MRUtil.GetItemIcon(reward.itemType, reward.itemID);
			m_itemCount.Data = reward.itemCount;
			m_descID.Data = MRUtil.GetNameID(reward.itemType, reward.itemID);
		}
		#endregion
	}
	#endregion


	#region Private Members	
	int m_grade;
	bool m_isAccepted = false;
	DataBinder m_dataBinder;

	/// <summary>
	/// Holds every benefit the constructor sets, including zero values, so the typed properties
	/// below always find their key. The display lists hold only the subset that is shown.
	/// </summary>
	Dictionary<VIPBenefit, int> m_datas = new Dictionary<VIPBenefit, int>();
	
	List<RewardItem> m_rewardItems = new List<RewardItem>();
	DataBinderList m_rewardItemDatas = new DataBinderList();

	/// <summary>
	/// Holds the row binders for the UI, kept in step with m_benefitList. That list keeps the row
	/// objects themselves so that UpdateDesc can reach them.
	/// </summary>
	DataBinderList m_benefitDataList = new DataBinderList();
	List<VIPBenefitData> m_benefitList = new List<VIPBenefitData>();

	DataSource<int> m_point = new DataSource<int>(0);
	DataSource<int> m_gold = new DataSource<int>(0);

	// Compositor
	DataSource<ImageCompositor> m_nameImage = new DataSource<ImageCompositor>(null);	
	DataSource<ImageCompositor> m_vipMark = new DataSource<ImageCompositor>(null);
	#endregion


	#region Self
	DataSource<VIPData> m_self = new DataSource<VIPData>(null);
	#endregion


	#region Public Properties
	internal int Grade { get { return m_grade; } }
	internal int ReinforceRate { get { return m_datas[VIPBenefit.ReinforceRate]; } }
	internal int AlbaGoldRate { get { return m_datas[VIPBenefit.AlbaGoldRate]; } }
	internal int AlbaBonusMutiple { get { return m_datas[VIPBenefit.AlbaBonusMultiple]; } }
	internal int SellGoldRate { get { return m_datas[VIPBenefit.SellGoldRate]; } }
	internal int SetDeckBuffRate { get { return m_datas[VIPBenefit.SetDeckBuffRate]; } }

	/// <summary>
	/// Flag benefits are stored as 1 or 0, and only exactly 1 counts as true.
	/// </summary>
	internal bool IsFreeAttackUp { get { if (1 == m_datas[VIPBenefit.AttackUP]) { return true; } return false; } }
	internal bool isFreeDefenseUp { get { if (1 == m_datas[VIPBenefit.DefenseUp]) { return true; } return false; } }
	internal bool IsAutoRooting { get { if (1 == m_datas[VIPBenefit.AutoRooting]) { return true; } return false; } }
	internal bool IsFreeRaidBattleItem { get { if (1 == m_datas[VIPBenefit.FreeRaidBattleItem]) { return true; } return false; } }
	/// <summary>
	/// Example: this grade 3, with a user grade of 5 and the reward not yet accepted, gives true;
	/// this grade 6 gives false whatever the flag says.
	/// </summary>
	internal bool IsExistReward
	{
		get
		{
			// 내 등급보다 아래에 있으나 받지 않았다면..
			if (m_grade <= SingleTon<UserData>.Instance.VipGrade && IsAccepted == false)
				return true;
			return false;
		}
	}
	internal int HeroGambleAddCount { get { return m_datas[VIPBenefit.HeroGambleAddCount]; } }
	internal int CardmonGambleAddCount { get { return m_datas[VIPBenefit.MonsterGambleAddCount]; } }
	internal int ShopItemAddCount { get { return m_datas[VIPBenefit.ShopItemAddCount]; } }
	internal int FriendCoolTime { get { return m_datas[VIPBenefit.FriendCoolTime]; } }
	internal int ReinforceGoldRate { get { return m_datas[VIPBenefit.ReinforceGoldRate]; } }
	internal int CalendarGrade { get { return m_datas[VIPBenefit.CalendarGrade]; } }
	
	internal int Point { get { return m_point.Data; } }
	internal bool IsAccepted
	{
		get { return m_isAccepted; }
		set { m_isAccepted = value; }
	}
	#endregion


	#region Public Property
	public DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("MaxPointNumber", m_point.Delegator);
				m_dataBinder.SetDelegator("GoldCountNumber", m_gold.Delegator);
				m_dataBinder.SetDelegator("VIPMark", m_vipMark.Delegator);
				m_dataBinder.SetDelegator("NameImage", m_nameImage.Delegator);
				m_dataBinder.SetDelegator("Items", m_rewardItemDatas.Delegator);
				m_dataBinder.SetDelegator("VIPBenefitList", m_benefitDataList.Delegator);
				m_dataBinder.SetDelegator("Self", m_self.Delegator);
			}
			return m_dataBinder;
		}
	}
	#endregion


	#region Constructor
	public VIPData(VipInfo info)
	{
		m_grade = info.grade;
		m_point.Data = info.point;

		// Benefits are appended to the display list in the order of these calls.
		SetData(VIPBenefit.CalendarGrade, info.calendarGrade);
		SetData(VIPBenefit.ExpRate, info.expRate);
		SetData(VIPBenefit.DungeonGoldRate, info.dungeonGoldRate);
		SetData(VIPBenefit.AlbaGoldRate, info.albaGoldRate);
		SetData(VIPBenefit.AlbaBonusMultiple, info.albalBonusMultiple);
		SetData(VIPBenefit.FriendCoolTime, info.subFriendCoolTime);
		SetData(VIPBenefit.BattleGetSocialPoint, info.addBattleSocialPoint);
		SetData(VIPBenefit.ReinforceRate, info.addReinforceRate);
		SetData(VIPBenefit.ReinforceGoldRate, info.reinforceGoldRate);
		SetData(VIPBenefit.SellGoldRate, info.sellGoldRate);
		SetData(VIPBenefit.ReinforceChancePoint, info.addReinforcePoint);
		SetData(VIPBenefit.ShopItemAddCount, info.addShopItemNum);
		SetData(VIPBenefit.HeroGambleAddCount, info.addHeroGambleNum);
		SetData(VIPBenefit.MonsterGambleAddCount, info.addMonsterGambleNum);
		// Boolean benefits are turned into 1 or 0 so that they fit the int dictionary.
		SetData(VIPBenefit.AttackUP, info.freeStageAtkItem ? 1 : 0);
		SetData(VIPBenefit.DefenseUp, info.freeStageDefItem ? 1 : 0);
		SetData(VIPBenefit.AutoRooting, info.freeStageAutoRootingItem ? 1 : 0);
		SetData(VIPBenefit.SetDeckBuffRate, info.setBuffRate);
		SetData(VIPBenefit.FreeRaidBattleItem, info.freeRaidBattleItem ? 1 : 0);

		// Called once, after all benefit rows have been added.
		m_benefitDataList.Notify();

		foreach (RewardSet reward in info.rewardList)
		{
			// Invalid entries are skipped. Gold goes into its own value, and if several gold
			// entries appear the last one wins. Every other item type becomes a row in the item
			// list.
			switch (reward.itemType)
			{
				case ItemType.Invalid:
					break;
				case ItemType.Gold: // 골드는 따로 받음
					m_gold.Data = reward.itemCount;
					break;
				default:
					RewardItem rewardItem = new RewardItem(reward);
					m_rewardItemDatas.AddData(rewardItem.DataBinder);
					
					break;
			}
		}

		m_rewardItemDatas.Notify();

		m_vipMark.Data = MRUtil.GetVIPGradeImage(m_grade);
		// The grade is padded to two digits in the image name, so grade 7 gives
		// mp_ui_text_tab_vip07.
		m_nameImage.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_text_tab_vip{0:00}", m_grade));
		m_self.Data = this;
	}
	#endregion


	#region Method
	/// <summary>
	/// Writes or overwrites the dictionary entry first, so typed lookups work even for values that
	/// are not displayed. A zero value is not shown, and neither is an alba multiplier of 1. A
	/// repeated call with a nonzero value adds a second row, because nothing checks the list for
	/// duplicates.
	/// </summary>
	void SetData(VIPBenefit benefit, int value)
	{
		if (!m_datas.ContainsKey(benefit))
			m_datas.Add(benefit, value);
		else
			m_datas[benefit] = value;

        if (value == 0)
            return;

		// 배틀 2배가 1이면 안보여 줌.
		if (VIPBenefit.AlbaBonusMultiple == benefit && 1 == value)
			return;

		// List에 추가
		VIPBenefitData benefitData = new VIPBenefitData(benefit, value);
		m_benefitDataList.AddData(benefitData.DataBinder);
		m_benefitList.Add(benefitData);
	}

	/// <summary>
	/// Asks each displayed benefit row to rebuild its description; benefits that SetData left out
	/// of the list are not included.
	/// </summary>
	internal void UpdateDesc()
	{
		m_benefitList.ForEach((VIPBenefitData rhs) => { rhs.UpdateDesc(); });
	}
	#endregion
}
