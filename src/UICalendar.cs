/*
 * Shows the attendance calendar and marks each attended day. When the cached calendar grade no
 * longer matches the grade from VIP data, it first refreshes the calendar from the server, then
 * binds it.
 */
using UnityEngine;

using SharedEngine.UI;
using SharedEngine.States;

using Shared.Data;
using Shared.Helper;


public class UICalendar : StateEventScript {
	private UIRoot m_uiRoot;
	private ImageBox m_gradeTextImage;

	public void Awake()
	{
		m_uiRoot           = GetComponent<UIRoot>();
		m_gradeTextImage   = m_uiRoot.FindChild<ImageBox>("GradeTextImage");
	}

	public override void OnEnableUI()
	{
		if(Calendar.Instance.Grade != VIPDatas.Instance.GetCalendarGrade())
		{
			// SetData runs as the reply callback, so the screen is bound only after the request
			// completes.
			MRNetwork.GameServer.Enqueue(new PKT_MR_CS_ATTENDANCE_CALENDAR(), SetData);
			return;
		}

		SetData();
	}

	public override void OnDisableUI()
	{}

	public override void OnFocus()
	{}

	public override void OnLostFocus()
	{}

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	private void SetData()
	{
		m_uiRoot.DataBinder            = Calendar.Instance.DataBinder;
		m_gradeTextImage.DataBinder    = Calendar.Instance.GradeDataBinder;

		ListBox dayList = m_uiRoot.FindChild<ListBox>("DayList");

		for(int i = 0; i < dayList.Children.Count; ++i)
		{
			ImageBox getMarkImage = dayList.Children[i].FindChild<ImageBox>("GetIcon");

			// E.g. with AttendanceCount 3, the first three day entries show Active and the rest
			// show Deactive.
			if(i < UserData.Instance.AttendanceCount)
				getMarkImage.SetTransition("Active");
			else
				getMarkImage.SetTransition("Deactive");
		}
	}
}
