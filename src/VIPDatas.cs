/*
 * Stores the VIP grade table from a VIP info packet as a list of VIPData plus a "GradeList"
 * DataBinderList for UI, both rebuilt on every SetData. Grade 0 rows are dropped, and grades in
 * the packet's accepted list are flagged afterwards. The getters look up the row for the user's
 * current VipGrade on each call. They fall back to false or 0 when there is no row, which includes
 * grade 0.
 */
using Shared.Data;
using SharedEngine.Game;
using Shared.Helper;
using System.Collections.Generic;
using UnityEngine;

internal class VIPDatas : SingleTon<VIPDatas>
{
	private VIPDatas() { }

	private List<VIPData> m_datas = new List<VIPData>();
	public int ItemCount { get { return m_datas.Count; } }

	private DataBinderList m_dataBinders = new DataBinderList("GradeList");
	public Shared.Data.DataBinder DataBinder { get { return m_dataBinders.SelfDataBinder; } }

	public void SetData(PKT_MR_SC_VIP_INFO packet)
	{
		m_dataBinders.Clear(false);
		m_datas.Clear();

		foreach (var info in packet.infoList)
		{
			// Grade 0 gets no row, so GetData returns null for it.
			if (0 == info.grade)
				continue;

			var vipData = new VIPData(info);
			m_datas.Add(vipData);

			m_dataBinders.AddData(vipData.DataBinder, false);
		}

		// Runs after every row is added, so each accepted grade can find its VIPData.
		foreach (var grade in packet.acceptedList)
		{
			if (0 == grade)
				continue;

			var vipData = m_datas.Find(rhs => rhs.Grade == grade);
			vipData.IsAccepted = true;
		}

		// Notifies once after the whole rebuild instead of once per added row.
		m_dataBinders.Notify();
	}

	public VIPData GetData(int grade)
	{
		if (0 == grade)
			return null;

		return m_datas.Find(rhs => rhs.Grade == grade);
	}

	/// <summary>
	/// Every VIP query below follows this pattern; a benefit read from a missing row counts as
	/// disabled.
	/// </summary>
	internal bool IsFreeAttackUp()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null && curData.IsFreeAttackUp;
	}

	internal bool IsFreeDefenseUp()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null && curData.isFreeDefenseUp;
	}

	internal bool IsAutoRooting()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null && curData.IsAutoRooting;
	}

	internal bool IsFreeRaidBattleItem()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null && curData.IsFreeRaidBattleItem;
	}

	internal int GetHeroGambleAddCount()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.HeroGambleAddCount : 0;
	}

	internal int GetCardmonGambleAddCount()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.CardmonGambleAddCount : 0;
	}

	internal int GetShopItemAddCount()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.ShopItemAddCount : 0;
	}

	internal int GetFriendCoolTime()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.FriendCoolTime : 0;
	}

	internal int GetReinforceRate()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.ReinforceRate : 0;
	}

	internal int GetReinforceGoldRate()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.ReinforceGoldRate : 0;
	}

	internal int GetCalendarGrade()
	{
		var curData = GetData(UserData.Instance.VipGrade);
		return curData != null ? curData.CalendarGrade : 0;
	}
}
