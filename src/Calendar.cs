using UnityEngine;
using Shared;
using Shared.Helper;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Tables;
using SharedEngine.Game;
using MR;
using Data = Shared.Data;
using UI = SharedEngine.UI;

/// <summary>
/// One day cell of the reward calendar; the binder is built on first access, after the field
/// initializers have run.
/// </summary>
class CalendarData : Data.IData
{
    Data.DataBinder m_dataBinder;
	public Data.DataBinder DataBinder
    {
        get 
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new Data.DataBinder();
                m_dataBinder.SetDelegator("DayNumber", m_day.Delegator);
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_itemIcon.Delegator);
            }

            return m_dataBinder; 
        }
    }
	Data.DataSource<int> m_day = new Data.DataSource<int>(0);
	Data.DataSource<int> m_itemCount = new Data.DataSource<int>(0);
	Data.DataSource<SharedEngine.UI.ImageCompositor> m_itemIcon = new Data.DataSource<UI.ImageCompositor>(null);
    ItemType m_itemType;

    /// <summary>
    /// Gold rewards use a fixed gold icon; every other item type looks up its icon by type and
    /// item ID.
    /// </summary>
    public CalendarData(int day, RewardSet rewardSet)
    {
        m_itemType = rewardSet.itemType;
        m_itemCount.Data = rewardSet.itemCount;
        m_day.Data = day;

        if (ItemType.Gold == m_itemType)
        {
            m_itemIcon.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_icon_gold");
        }
        else
        {
            m_itemIcon.Data = MRUtil.GetItemIcon(m_itemType, rewardSet.itemID);
        }
	}
}

/// <summary>
/// Singleton holding the calendar grade and the list of day cells.
/// </summary>
class Calendar : SingleTon<Calendar>
{
	int m_grade = 0;
    public Data.DataBinder DataBinder{ get { return m_data.DataBinder; } }
	DataSources<CalendarData> m_data = new DataSources<CalendarData>("DayList");
    public Data.DataBinder GradeDataBinder{ get { return m_gradeImage.SelfDataBinder; } }
	Data.DataSource<SharedEngine.UI.ImageCompositor> m_gradeImage = new Data.DataSource<UI.ImageCompositor>(null, "GradeTextImage");
	
	private Calendar()
	{}
	internal int Grade{get{ return m_grade; }}

	/// <summary>
	/// Grade is zero-based, while the grade image name is one-based and two digits, so grade 0
	/// loads "mp_ui_text_box_present01" and grade 9 loads "...10".
	/// </summary>
	public void SetDatas(int grade, RewardSet[] datas, bool isNotify = false)
	{
		m_grade = grade;
		m_gradeImage.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_text_box_present{0:00}", grade + 1));
		// Clear and Add are called with false and a single Notify follows, so bound views refresh
		// once per call instead of once per day.
		m_data.Clear(false);

        foreach (RewardSet rewardSet in datas)
        {
			// Days are numbered from 1 in array order: the first reward is day 1, the third is day
			// 3.
			var calendarData = new CalendarData(m_data.Count + 1, rewardSet);
			m_data.Add(calendarData, false);
		}
		m_data.Notify();
	}
}
