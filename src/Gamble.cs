/*
 * Turns gamble entries into bindable rows and sorts them into character, cardmon and gem lists,
 * with not-for-sale entries kept aside in an unbound list. GambleData formats a name, price,
 * description ID, currency and coupon icon once at construction and keeps the raw entry for ID and
 * grade lookups. Gamble is a singleton: SetDatas rebuilds every list, FindData searches them all
 * by ID, and the bonus methods raise the shown item count of rows whose base count meets a
 * threshold.
 */
using System.Collections.Generic;

using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

internal class GambleData : IData
{
	private DataBinder m_dataBinder;
	private DataSource<MR.Gamble> m_self = new DataSource<MR.Gamble>(null);
	private DataSource<int> m_price = new DataSource<int>(0);
	private DataSource<int> m_descID = new DataSource<int>(0);
	private DataSource<int> m_itemCount = new DataSource<int>(0);
	private DataSource<string> m_gambleName = new DataSource<string>(string.Empty);
	private DataSource<SharedEngine.UI.ImageCompositor> m_currency = new DataSource<SharedEngine.UI.ImageCompositor>(null);
	private DataSource<SharedEngine.UI.ImageCompositor> m_icon = new DataSource<SharedEngine.UI.ImageCompositor>(null);
	private MR.ItemType m_itemType;
	/// <summary>
	/// Count from the entry as built; VIP bonuses never change it, so ItemCount and the bonus
	/// thresholds always compare against this base value.
	/// </summary>
	private int m_originalItemCount;
	private int m_vipAddCount;
	private bool m_isEvent;



	public GambleData(MR.Gamble gamble)
	{
		string format = string.Empty;
		// The format receives description, count, minimum grade and maximum grade as arguments 0
		// to 3.
		StringTable.GetProperty(161, ref format);

		string description = string.Empty;
		string rslt = string.Empty;

		MR.ItemType item_type = MRUtil.GetItemTypeFromBuyType(gamble.buyType);
		m_currency.Data = MRUtil.GetItemIcon(item_type);

		// Buy types other than the three listed leave description empty, so argument 0 of the name
		// format is blank for them.
		switch (gamble.buyType)
		{
		case MR.BuyType.Gold:
			StringTable.GetProperty(159, ref description);
			break;
		case MR.BuyType.Cubic:
			StringTable.GetProperty(160, ref description);
			break;
		case MR.BuyType.SocialPoint:
			StringTable.GetProperty(188, ref description);
			break;
		}

		rslt = string.Format(format, description, gamble.count, gamble.minGrade, gamble.maxGrade);

		m_gambleName.Data = rslt;
		m_price.Data = gamble.price;
		m_self.Data = gamble;

		m_descID.Data = MRUtil.GetGambleDescID(m_self.Data.itemType, m_self.Data.minGrade, m_self.Data.maxGrade);

		// The image index is zero-padded to two digits, so index 3 retrieves "mp_ui_coupon03" and
		// index 12 retrieves "mp_ui_coupon12".
		m_icon.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_coupon{0:00}", gamble.imageIndex));

		m_itemCount.Data = gamble.count;

		m_originalItemCount = gamble.count;

		m_itemType = gamble.itemType;

		m_isEvent = gamble.bEvent;
	}

	public DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator<MR.Gamble>("Self", m_self.Delegator);
				m_dataBinder.SetDelegator<int>("PriceNumber", m_price.Delegator);
				m_dataBinder.SetDelegator<int>("ItemCountNumber", m_itemCount.Delegator);
				m_dataBinder.SetDelegator<int>("DescID", m_descID.Delegator);
				m_dataBinder.SetDelegator<string>("TextString", m_gambleName.Delegator);
				m_dataBinder.SetDelegator<SharedEngine.UI.ImageCompositor>("Currency", m_currency.Delegator);
				m_dataBinder.SetDelegator<SharedEngine.UI.ImageCompositor>("GambleIcon", m_icon.Delegator);
			}
			return m_dataBinder;
		}
	}

	public int ID
	{
		get
		{
			return m_self.Data.id;
		}
	}

	public SharedEngine.UI.ImageCompositor Icon
	{
		get
		{
			return m_icon.Data;
		}
	}

	public int DescID
	{
		get
		{
			return m_descID.Data;
		}
	}

	public MR.ItemType ItemType
	{
		get
		{
			return m_itemType;
		}
	}

	public int MinGrade
	{
		get
		{
			return m_self.Data.minGrade;
		}
	}

	public int MaxGrade
	{
		get
		{
			return m_self.Data.maxGrade;
		}
	}

	public int ItemCount
	{
		get
		{
			return m_originalItemCount;
		}
	}

	public int ItemCountWithVIP
	{
		get
		{
			return m_itemCount.Data;
		}
	}

	public bool IsEvent
	{
		get
		{
			return m_isEvent;
		}
	}

	/// <summary>
	/// The bonus replaces any earlier one rather than stacking: base 10 with value 2 gives 12, and
	/// a later call with 3 gives 13, not 15. Passing isNotify relies on DataBinder having been read
	/// at least once, since it notifies through the binder that getter creates.
	/// </summary>
	public void SetVIPAddCount(int value, bool isNotify = false)
	{
		m_vipAddCount = value;
		m_itemCount.Data = m_originalItemCount + m_vipAddCount;

		if (isNotify)
		{
			m_dataBinder.SelfDelegator.Notify();
		}
	}
}

internal class Gamble : SingleTon<Gamble>
{
	/// <summary>
	/// Each collection is named after the view it feeds; m_notForSaleList has no binder, so its
	/// entries are only reachable through FindData and IsExistGambleData.
	/// </summary>
	private DataSources<GambleData> m_characterData = new DataSources<GambleData>("CharacterGambleView");
	private DataSources<GambleData> m_cardmonData = new DataSources<GambleData>("CardmonGambleView");
	private DataSources<GambleData> m_gemData = new DataSources<GambleData>("GemGambleView");
	private List<GambleData> m_notForSaleList = new List<GambleData>();

	private Gamble()
	{
	}

	public DataBinder CharacterDataBinder
	{
		get
		{
			return m_characterData.DataBinder;
		}
	}

	public DataBinder CardmonDataBinder
	{
		get
		{
			return m_cardmonData.DataBinder;
		}
	}

	public DataBinder GemDataBinder
	{
		get
		{
			return m_gemData.DataBinder;
		}
	}

	public void SetDatas(MR.Gamble[] datas)
	{
		// Every list is emptied first, so each call replaces the previous set instead of adding to
		// it; Clear and Add take false here, and each bound list gets one Notify call after the
		// loop.
		m_characterData.Clear(false);
		m_cardmonData.Clear(false);
		m_gemData.Clear(false);
		m_notForSaleList.Clear();

		foreach (MR.Gamble gamble in datas)
		{
			GambleData data = new GambleData(gamble);

			if (MR.BuyType.NotForSale == gamble.buyType)
			{
				m_notForSaleList.Add(data);
				continue;
			}

			switch (gamble.itemType)
			{
			case MR.ItemType.Character:
				m_characterData.Add(data, false);
				break;
			case MR.ItemType.Cardmon:
				m_cardmonData.Add(data, false);
				break;
			case MR.ItemType.Gem:
				m_gemData.Add(data, false);
				break;
			// An entry with any other item type is logged and then dropped, so FindData will not
			// find it.
			default:
				Log.Error("GambleManager AddData Error !!!  ItemType : " + gamble.itemType);
				break;
			}
		}
		m_characterData.Notify();
		m_cardmonData.Notify();
		m_gemData.Notify();
	}


	/// <summary>
	/// Lists are searched in character, cardmon, gem, not-for-sale order and the first row with a
	/// matching ID wins; null means no list holds it.
	/// </summary>
	public GambleData FindData(int id)
	{
		GambleData ret = null;

		ret = m_characterData.Find(rhs => { return rhs.ID == id; });
		if (null != ret)
		{
			return ret;
		}

		ret = m_cardmonData.Find(rhs => { return rhs.ID == id; });
		if (null != ret)
		{
			return ret;
		}

		ret = m_gemData.Find(rhs => { return rhs.ID == id; });
		if (null != ret)
		{
			return ret;
		}

		ret = m_notForSaleList.Find(rhs => { return rhs.ID == id; });

		return ret;
	}

	public bool IsExistGambleData()
	{
		if (0 != m_characterData.Count ||
			0 != m_cardmonData.Count ||
			0 != m_gemData.Count ||
			0 != m_notForSaleList.Count )
		{
			return true;
		}

		return false;
	}

	/// vip 보너스 더뽑기 아이템 갯수 수정
	public void AddCharacterBonusCount(int overCount, int addCount)
	{
		// Matches on the base ItemCount, so earlier bonuses never push a row over the threshold,
		// and rows below overCount keep whatever bonus they had. Example: overCount 10 with
		// addCount 1 turns a 10-count row into 11 and leaves a 5-count row at 5.
		List<GambleData> dataLists = m_characterData.FindAll(rhs => { return overCount <= rhs.ItemCount; });
		foreach (GambleData data in dataLists)
		{
			data.SetVIPAddCount(addCount, true);
		}
	}

	public void AddCardmonBonusCount(int overCount, int addCount)
	{
		List<GambleData> dataLists = m_cardmonData.FindAll(rhs => { return overCount <= rhs.ItemCount; });
		foreach (GambleData data in dataLists)
		{
			data.SetVIPAddCount(addCount, true);
		}
	}
}
