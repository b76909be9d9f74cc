/*
 * Turns either a guild member record or a friend record into display data that the UI can bind to.
 * Both constructors fill the name, the login time, the portrait and the element image. The member
 * constructor also fills position and contribution values, while the friend constructor fills the
 * grade image and level instead. The DataBinder getter registers its keys once but rebuilds the
 * last-login text on every read, from the time elapsed since login. UpdateContributiveness takes
 * guild-wide totals and turns this member's weighted share into a percentage string.
 */
using MR;
using System;
using UnityEngine;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.Game;

public class GuildMember
{
	#region Private Members
	DataBinder m_dataBinder;
	GuildPosition m_guildPosition;
	/// <summary>
	/// Kept as a plain DateTime rather than a data source, because the displayed text is rebuilt
	/// from it each time the binder is read.
	/// </summary>
	DateTime m_lastLoginTime;
	#endregion


	#region Compositor
	DataSource<ImageCompositor> m_portrait = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_element = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_grade = new DataSource<ImageCompositor>(null);
	#endregion


	#region DataSources
	DataSource<string> m_name = new DataSource<string>(string.Empty);
	DataSource<string> m_positionString = new DataSource<string>(string.Empty);
	DataSource<string> m_lastLoginTimeString = new DataSource<string>(string.Empty);
	DataSource<string> m_contributionExpString = new DataSource<string>(string.Empty);

	DataSource<int> m_level = new DataSource<int>(0);
	DataSource<int> m_donationGold = new DataSource<int>(0);
	DataSource<int> m_donationCountPerDay = new DataSource<int>(0);
	DataSource<int> m_contributionExp = new DataSource<int>(0);
	#endregion
	
	
	#region Self
	/// <summary>
	/// Lets bound UI reach the member object itself through the Self key. It is filled only when
	/// the binder is first built.
	/// </summary>
	DataSource<GuildMember> m_self = new DataSource<GuildMember>(null);
	#endregion

	
	#region Constructors
	public GuildMember(MR.GuildMember memberInfo)
	{
		m_name.Data = memberInfo.name;
		m_positionString.Data = MRUtil.GetPositionString(memberInfo.position);

		m_guildPosition = memberInfo.position;
		m_contributionExp.Data = memberInfo.contributionExp;
		m_donationGold.Data = memberInfo.donationGold;
		m_donationCountPerDay.Data = (int)memberInfo.donationCountPerDay;
		// The login time array is read as year, month, day, hour and minute, with seconds fixed at
		// 0. An out-of-range component makes the DateTime constructor throw. The result is then
		// passed through MRUtil.AddMinutes with 2.
		m_lastLoginTime = new DateTime((int)memberInfo.lastLoginTime[0], (int)memberInfo.lastLoginTime[1], (int)memberInfo.lastLoginTime[2], (int)memberInfo.lastLoginTime[3], (int)memberInfo.lastLoginTime[4], 0);
		m_lastLoginTime = MRUtil.AddMinutes(m_lastLoginTime, 2);
		// Left empty here; UpdateLastTime fills it in when DataBinder is read.
		m_lastLoginTimeString.Data = "";

		CharacterProperty prop = CharacterTable.GetProperty((int)memberInfo.characterID);
		m_portrait.Data = CharacterTable.GetPortrait(prop.id);
		m_element.Data = MRUtil.GetElementBGIcon(prop.element);
	}
	/// <summary>
	/// Friend records carry no position, contribution or donation values, so those keep their
	/// defaults.
	/// </summary>
	public GuildMember(FriendSimple memberInfo)
	{    
		m_name.Data = memberInfo.nickName;

		m_lastLoginTime = new DateTime(
			(int)memberInfo.lastLoginTime[0], (int)memberInfo.lastLoginTime[1], (int)memberInfo.lastLoginTime[2], (int)memberInfo.lastLoginTime[3], (int)memberInfo.lastLoginTime[4], 0);
		m_lastLoginTime = MRUtil.AddMinutes(m_lastLoginTime, 2);
		m_lastLoginTimeString.Data = "";

		CharacterProperty prop = CharacterTable.GetProperty((int)memberInfo.characterID);
		m_portrait.Data = CharacterTable.GetPortrait(prop.id);
		m_element.Data = MRUtil.GetElementBGIcon(prop.element);
        // The grade is padded to two digits in the image name, so grade 3 gives
        // mp_ui_card_class03.
        m_grade.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_card_class{0:00}", prop.grade));

        m_level.Data = (int)memberInfo.characterLevel;
    }
    #endregion


    #region Public Properties
    public DataBinder DataBinder 
	{	
		get 
		{
			if (null == m_dataBinder)
			{
				m_self.Data = this;

				m_dataBinder = new DataBinder();

				m_dataBinder.SetDelegator("NickNameString", m_name.Delegator);
				m_dataBinder.SetDelegator("MemberGradeString", m_positionString.Delegator);
                m_dataBinder.SetDelegator("LastLoginTimeString", m_lastLoginTimeString.Delegator);
                m_dataBinder.SetDelegator("PointString", m_contributionExpString.Delegator);
                m_dataBinder.SetDelegator("LevelNumber", m_level.Delegator);
                m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
                m_dataBinder.SetDelegator("ElementalImage", m_element.Delegator);
                m_dataBinder.SetDelegator("Grade02", m_grade.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }

			// Runs on every read, not just the first, so the elapsed-time text is current whenever
			// a view binds.
			UpdateLastTime();

			return m_dataBinder;
		}
	}
	public string Name
	{
		get { return m_name.Data; }		
	}
	public int ContributeExp
	{
		get { return m_contributionExp.Data; }  
	}
	public GuildPosition Position
	{
		get { return m_guildPosition; }
		// Rebuilds the position text along with the enum so that bound labels follow the change.
		set
		{
			m_guildPosition = value;
			m_positionString.Data = MRUtil.GetPositionString(m_guildPosition);
		}
	}
	public int DonationGold
	{
		get { return m_donationGold.Data; }
		set { m_donationGold.Data = value; }
	}
	#endregion


	#region Public Methods
	public void UpdateContributiveness(int totalexp, int totalgold)
	{
		string statemString = string.Empty;
		StringTable.GetProperty(769, ref statemString);

		// Experience is weighted 40% and gold 60%, both for the member and for the guild totals.
		// Example: a member with exp 100 and gold 50, against totals of 1000 and 500, gives (40 +
		// 30) / (400 + 300) = 0.1, shown as 10.00. The NaN check covers 0/0, when the member
		// values and the totals are all zero.
		float weightedRatio = ((0.4f * m_contributionExp.Data) + (0.6f * m_donationGold.Data)) / ((0.4f * totalexp) + (0.6f * totalgold));
		float sum = 100 * weightedRatio;
		if (float.IsNaN(sum))
			sum = 0;
		// String 769 is used as the format, with the two-decimal percentage as its argument {0}.
		m_contributionExpString.Data = string.Format(statemString, sum.ToString("0.00"));
	}
	#endregion


	#region Private Methods
	/// <summary>
	/// Shows the coarsest unit that applies. Any whole days show days only (string 27); otherwise
	/// any hours show hours and minutes (string 26); otherwise minutes are shown with string 258.
	/// Minutes have a floor of 1, so a login 20 seconds ago shows 1.
	/// </summary>
	void UpdateLastTime()
	{
		TimeSpan time = SingleTon<MRTimer>.Instance.GetElapsedTime(m_lastLoginTime);
		string statement = string.Empty;
		if (time.Days > 0)
		{
			StringTable.GetProperty(27, ref statement);
			m_lastLoginTimeString.Data = string.Format(statement, time.Days);
			return;
		}
		if (time.Hours > 0)
		{
			StringTable.GetProperty(26, ref statement);
			m_lastLoginTimeString.Data = string.Format(statement, time.Hours, time.Minutes);
			return;
		}
		StringTable.GetProperty(258, ref statement);
		m_lastLoginTimeString.Data = string.Format(statement, Mathf.Max(1, time.Minutes));
	}
	#endregion
}
