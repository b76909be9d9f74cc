/*
 * Client-side model of guild data for UI binding. GuildBaseInfo holds the name, level, mark and a
 * "members / maximum" string shared by list and search results. GuildInfo extends it with master,
 * notice, gold, experience, member, join-request and buff-skill lists, plus guild defense data.
 * Each list is kept twice: as a List of GuildMember or GuildSkill for lookups by name or ID, and
 * as a DataBinderList for the UI, and the setters update both. Experience is stored as a running
 * total that UpdateNextLvExp turns into progress within the level, and
 * UpdateCurrentContributionData recomputes contribution totals from the members.
 */
using Shared.Data;
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.UI;
using MR;
using Shared.Helper;

public class GuildBaseInfo
{
    protected DataBinder m_dataBinder = null;

    protected DataSource<string> m_name         = new DataSource<string>(string.Empty);
    protected DataSource<string> m_memberCount  = new DataSource<string>(string.Empty);
    protected DataSource<int>	 m_level	    = new DataSource<int>(0);
    protected DataSource<ImageCompositor> m_mark = new DataSource<ImageCompositor>(null);
    protected DataSource<GuildBaseInfo> m_self = new DataSource<GuildBaseInfo>(null);

    /// <summary>
    /// m_self is filled here only; the parameterless constructor leaves it null, and GuildInfo's
    /// DataBinder sets it itself to cover that.
    /// </summary>
    public GuildBaseInfo(MR.GuildBaseInfo baseInfo)
    {
        m_name.Data = baseInfo.name;
        m_level.Data = baseInfo.level;
        m_mark.Data = GuildMarkTable.GetMarkImage(baseInfo.mark);
        // E.g. 12 members with a maximum of 30 shows "12 / 30".
        m_memberCount.Data = string.Format("{0} / {1}", baseInfo.memberCount, MRSettingTable.GuildMaxMemberCount);
        m_self.Data = this;
    }

    public GuildBaseInfo()
    {
    }

    public string Name
    {
        get { return m_name.Data; }
    }

    /// <summary>
    /// Created on first access and cached in m_dataBinder.
    /// </summary>
    public virtual DataBinder DataBinder
    {
        get
        {
            if (m_dataBinder == null)
            {
                m_dataBinder = new DataBinder();

                m_dataBinder.SetDelegator("GuildMark", m_mark.Delegator);
                m_dataBinder.SetDelegator("GuildNameTextString", m_name.Delegator);
                m_dataBinder.SetDelegator("MemberCountString", m_memberCount.Delegator);
                m_dataBinder.SetDelegator("LevelTextNumber", m_level.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }

            return m_dataBinder;
        }
    }
};

class GuildInfo : GuildBaseInfo
{
    DataSource<string> m_masterNickname = new DataSource<string>(string.Empty);
    DataSource<string> m_notice         = new DataSource<string>(string.Empty);
    DataSource<int>    m_gold           = new DataSource<int>(0);
    DataSource<int>    m_totalGold      = new DataSource<int>(0);                       // 누적 길드 금고
    /// <summary>
    /// m_currentExp and m_nextExp are derived from m_totalExp by UpdateNextLvExp and are both 0 at
    /// maximum level.
    /// </summary>
    CryptoInt          m_totalExp       = new CryptoInt(0);                      // 길드 총 경험치
    CryptoInt          m_currentExp     = new CryptoInt(0);                      // 현재 길드 경험치               
    CryptoInt          m_nextExp        = new CryptoInt(0);                      // 다음 레벨 도달 경험치

    /// <summary>
    /// Sums over m_members rebuilt by UpdateCurrentContributionData; they are not bound in
    /// DataBinder.
    /// </summary>
    CryptoInt          m_currentAccumulateGold = new CryptoInt(0);             // 현재 누적골드
    CryptoInt          m_currentAccumulateExp  = new CryptoInt(0);             // 현재 누적 경험치

    List<GuildMember> m_members                      = new List<GuildMember>();
    DataBinderList    m_memberDataBinderList         = new DataBinderList("MemberList");
    /// <summary>
    /// Holds the same GuildMember binders as MemberList, minus the local player matched by
    /// nickname.
    /// </summary>
    DataBinderList    m_memberAdminDataBinderList    = new DataBinderList("MemberAdminList");

    List<GuildMember> m_addMembers = new List<GuildMember>();
    DataBinderList m_memberAddDataBinderList = new DataBinderList("MemberAddList");

    List<GuildSkill>      m_skills            = new List<GuildSkill>();
    DataBinderList        m_buffskillDataBinderList = new DataBinderList("BuffList");

    GuildDefenseInfo m_guildDefenseInfo;


    /// <summary>
    /// Only the base fields are set; member, skill and defense data stay empty until the setters
    /// below are called.
    /// </summary>
    public GuildInfo(MR.GuildBaseInfo guildInfo)
        : base(guildInfo) { }

    public GuildInfo(PKT_MR_SC_GUILD_INFO info)
    {
        m_name.Data = info.guildName;
        m_level.Data = info.guildLevel;
        m_mark.Data = GuildMarkTable.GetMarkImage(info.guildMark);
        m_masterNickname.Data = info.guildMasterNickname;
        m_notice.Data = info.guildNotice;
        m_totalExp.Data = info.guildExp;
        m_gold.Data = info.guildCurrentGold;
        m_totalGold.Data = info.guildAccumulatedGold;
        m_memberCount.Data = string.Format("{0} / {1}", info.guildMembers.Length, MRSettingTable.GuildMaxMemberCount);

        // 길드 멤버 초기화
        foreach (MR.GuildMember member in info.guildMembers)
        {
            // A name already added is skipped, so the first entry for a name wins.
            GuildMember target = m_members.Find((GuildMember rhs) => rhs.Name == member.name);

            if (target == null)
            {
                target = new GuildMember(member);

                m_members.Add(target);
                m_memberDataBinderList.AddData(target.DataBinder, false);

                if (UserData.Instance.Nickname != member.name)
                {
                    m_memberAdminDataBinderList.AddData(target.DataBinder, false);
                }
            }
        }

        // update to current contribution data.
        UpdateCurrentContributionData();

        // 길드 스킬 데이터 초기화(주어지는 버프에 대한 정보)
        foreach (MR.GuildSkill skill in info.guildSKills)
        {
            GuildSkill data = new GuildSkill(skill);

            m_skills.Add(data);
            m_buffskillDataBinderList.AddData(data.DataBinder, false);
        }
        m_buffskillDataBinderList.Notify();


        // Runs last because it reads both m_level and m_totalExp set above.
        UpdateNextLvExp();
    }

    /// <summary>
    /// Search results carry no experience, members or skills, so those stay at their defaults and
    /// the experience bar values remain 0.
    /// </summary>
    public GuildInfo(PKT_MR_SC_GUILD_SEARCH info)
    {
        m_name.Data = info.guildName;
        m_level.Data = info.guildLevel;
        m_mark.Data = GuildMarkTable.GetMarkImage(info.guildMark);
        m_masterNickname.Data = info.guildMasterNickname;
        m_notice.Data = info.guildNotcie;
        m_gold.Data = info.guildCurrentGold;        
        m_memberCount.Data = string.Format("{0} / {1}", info.guildMemberCount, MRSettingTable.GuildMaxMemberCount);
    }

    public override DataBinder DataBinder
    {
        get
        {
            if (m_dataBinder == null)
            {
                // Set here as well because the packet constructors use the parameterless base
                // constructor, which leaves m_self empty.
                m_self.Data = this;

                m_dataBinder = new DataBinder();

                m_dataBinder.SetDelegator("GuildMark", m_mark.Delegator);
                m_dataBinder.SetDelegator("GuildNameTextString", m_name.Delegator);
                m_dataBinder.SetDelegator("GMTextString", m_masterNickname.Delegator);
                m_dataBinder.SetDelegator("NoticeTextString", m_notice.Delegator);
                // Uses the same m_memberCount source as the base binder's "MemberCountString",
                // under a different key.
                m_dataBinder.SetDelegator("MemberTextString", m_memberCount.Delegator);
                m_dataBinder.SetDelegator("LevelTextNumber", m_level.Delegator);
                m_dataBinder.SetDelegator("GoldTextNumber", m_gold.Delegator);
                m_dataBinder.SetDelegator("TotalGoldTextNumber", m_totalGold.Delegator);
                m_dataBinder.SetDelegator("ExpBarCurrent", m_currentExp.Delegator);
                m_dataBinder.SetDelegator("ExpBarMax", m_nextExp.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }

            return m_dataBinder;
        }
    }

    public DataBinder GuildMemberDataBinder
    {
        get { return m_memberDataBinderList.SelfDataBinder; }
    }

    public DataBinder GuildMemberAdminDataBinder
    {
        get { return m_memberAdminDataBinderList.SelfDataBinder; }
    }

    public DataBinder GuildMemberAddDataBinder
    {
        get { return m_memberAddDataBinderList.SelfDataBinder; }
    }

    public DataBinder GuildSkillDataBinder
    {
        get { return m_buffskillDataBinderList.SelfDataBinder; }
    }

    public List<GuildSkill> Skill
    {
        get { return m_skills; }
    }

    public string Notice
    {
        get { return m_notice.Data; }
        set { m_notice.Data = value; }
    }

    /// <summary>
    /// Changing Level does not recompute the experience bar, so set Level before TotalExp for
    /// UpdateNextLvExp to see the new level.
    /// </summary>
    public int Level
    {
        get { return m_level.Data; }
        set { m_level.Data = value; }
    }

    public int Gold
    {
        get { return m_gold.Data; }
        set { m_gold.Data = value; }
    }

    public int TotalGold
    {
        get { return m_totalGold.Data; }
        set { m_totalGold.Data = value; }
    }

    public int TotalExp
    {
        get { return m_totalExp.Data; }
        // Each assignment recomputes CurrentExp and NextExp from the new total.
        set
        {
            m_totalExp.Data = value;
            UpdateNextLvExp();
        }
    }

    public int CurrentExp
    {
        get { return m_currentExp.Data; }
        set { m_currentExp.Data = value; }
    }

    public int NextExp
    {
        get { return m_nextExp.Data; }
        set { m_nextExp.Data = value; }
    }

    public ImageCompositor Mark
    {
        get { return m_mark.Data; }
        set { m_mark.Data = value; }
    }

    /// <summary>
    /// Counts the loaded member list, not the server count shown in the string, so a guild built
    /// from a search result reports 0.
    /// </summary>
    public int MemberCount
    {
        get { return m_members.Count; }
    }

    /// <summary>
    /// Guild Defense
    /// </summary>
    public int GuildDefenseScore
    {
        // These GuildDefense members read and write the value built by SetGuildDefenseInfo, so
        // call that first.
        get { return m_guildDefenseInfo.GuildScore; }
        set { m_guildDefenseInfo.GuildScore = value; }
    }

    public int GuildDefenseBattleCount
    {
        get { return m_guildDefenseInfo.BattleCount; }
        set { m_guildDefenseInfo.BattleCount = value; }
    }

    public int GuildDefenseRanking
    {
        get { return m_guildDefenseInfo.GuildRanking; }
        set { m_guildDefenseInfo.GuildRanking = value; }
    }

    public int GuildDefenseUserTotalScore
    {
        get { return m_guildDefenseInfo.UserTotalScore; }
        set { m_guildDefenseInfo.UserTotalScore = value; }
    }

    public int GuildDefenseUserMaxScore
    {
        get { return m_guildDefenseInfo.UserMaxScore; }
        set { m_guildDefenseInfo.UserMaxScore = value; }
    }

    public int GuildDefenseStageID
    {
        get { return m_guildDefenseInfo.StageID; }
    }

    public int GuildDefenseSeason
    {
        get { return m_guildDefenseInfo.Season; }
    }

    public DataBinder GuildDefenseDataBinder
    {
        get { return m_guildDefenseInfo.DataBinder; }
    }

    public void SetGuildDefenseInfo(MR.GuildDefenseInfo value)
    {
        m_guildDefenseInfo = new GuildDefenseInfo(value);
    }

    // 길드 멤버 정보 설정
    // 길드가입, 탈퇴, 강제 퇴출 시에 모두 이 함수를 호출해주면 됩니다.
    public void SetMembers(MR.GuildMember[] memberInfo)
    {
        // Clear and AddData get false, and each list gets a single Notify after the loop. Unlike
        // the packet constructor, duplicate names are not filtered here.
        m_members.Clear();
        m_memberDataBinderList.Clear(false);
        m_memberAdminDataBinderList.Clear(false);
        m_memberCount.Data = string.Format("{0} / {1}", memberInfo.Length, MRSettingTable.GuildMaxMemberCount);

        foreach (MR.GuildMember member in memberInfo)
        {
            GuildMember data = new GuildMember(member);

            m_members.Add(data);
            m_memberDataBinderList.AddData(data.DataBinder, false);

            if (UserData.Instance.Nickname != member.name)
            {
                m_memberAdminDataBinderList.AddData(data.DataBinder, false);
            }
        }

        m_memberDataBinderList.Notify();
        m_memberAdminDataBinderList.Notify();

        // update to current contribution data.
        UpdateCurrentContributionData();
    }

    // 길드 스킬 정보 설정
    public void SetSkills(MR.GuildSkill[] skillInfo)
    {
        // Rebuilds skills from scratch, so skills missing from skillInfo are dropped rather than
        // kept.
        m_skills.Clear();
        m_buffskillDataBinderList.Clear(false);
        foreach(MR.GuildSkill skill in skillInfo)
        {
            GuildSkill data = new GuildSkill(skill);

            m_skills.Add(data);
            m_buffskillDataBinderList.AddData(data.DataBinder, false);
        }

        m_buffskillDataBinderList.Notify();
    }

    // 길드 가입 신청자 데이터 설정
    public void SetJoinRequestPerson(MR.FriendSimple[] simpleData)
    {
        // Applicants are built from FriendSimple records and kept apart from m_members, so they
        // never count toward MemberCount or contribution totals.
        m_addMembers.Clear();
        m_memberAddDataBinderList.Clear(false);

        foreach (var member in simpleData)
        {
            GuildMember data = new GuildMember(member);
            m_addMembers.Add(data);
            m_memberAddDataBinderList.AddData(data.DataBinder, false);
        }
        m_memberAddDataBinderList.Notify();
    }

    // 유저의 상태가 변할때마다 계속 호출을 해줄필요 없음. 유저의 행동에 따라 클라에서 호출해 주면 됨.
    // ex) 길드탈퇴 등..
    public void RemoveMember(string name)
    {
        GuildMember target = m_members.Find((GuildMember rhs) => rhs.Name == name);

        if (target == null)
        {
            return;
        }

        m_members.Remove(target);
        // Passes true instead of the bulk setters' false. The member count string and contribution
        // totals are left unchanged, so call SetMembers or UpdateCurrentContributionData to
        // refresh them.
        m_memberDataBinderList.RemoveData(target.DataBinder, true);

        // The local player was never put in the admin list, so that name is skipped here.
        if (UserData.Instance.Nickname != target.Name)
        {
            m_memberAdminDataBinderList.RemoveData(target.DataBinder, true);
        }
    }

    public void RemoveJoinRequest(string name)
    {
        // Unknown names are ignored, as in RemoveMember.
        GuildMember target = m_addMembers.Find((GuildMember rhs) => rhs.Name == name);

        if (target == null)
        {
            return;
        }

        m_addMembers.Remove(target);
        m_memberAddDataBinderList.RemoveData(target.DataBinder, true);
    }

    // public func
    public void UpdateCurrentContributionData()
    {
        // Totals restart at zero so repeated calls do not double count. E.g. members giving 300
        // and 200 experience sum to 500, which every member then receives along with the gold
        // total.
        m_currentAccumulateExp.Data = 0;
        m_currentAccumulateGold.Data = 0;

        foreach (var member in m_members)
        {
            m_currentAccumulateExp.Data += member.ContributeExp;
            m_currentAccumulateGold.Data += member.DonationGold;
        }

        // A second pass is needed because every member's share depends on the finished totals.
        m_members.ForEach((GuildMember rhs) => { rhs.UpdateContributiveness(m_currentAccumulateExp.Data, m_currentAccumulateGold.Data); });
    }

    public void UpdateDonationGold(string nickname, int value)
    {
        // The nickname must belong to a current member, because Log.Error only gets the found
        // check and target is used right after it. The totals from UpdateCurrentContributionData
        // are not refreshed here.
        GuildMember target = m_members.Find((GuildMember rhs) => rhs.Name == nickname);
        Shared.UnityDebug.Log.Error(null != target, string.Format("길드에 없는 사람입니다.  Nickname : {0}", nickname) );
        target.DonationGold += value;
    }

    // 길드 스킬 레벨업이 실행될 때 호출
    public void UpdateSkillLevel(int skillID, int level)
    {
        // skillID must match a loaded skill, because target is used right after the check.
        GuildSkill target = m_skills.Find((GuildSkill rhs) => rhs.SkillID == skillID);
        Shared.UnityDebug.Log.Error(null != target, string.Format("해당스킬이 존재하지 않습니다. ID : {0}", skillID) );
        target.UpdateSkillInfo(level);
    }

    // 해당 맴버의 계급을 가져옵니다.
    public MR.GuildPosition GetMemberPosition(string nickname)
    {
        // Same lookup rule as UpdateDonationGold: the nickname must name a current member.
        GuildMember target = m_members.Find((GuildMember rhs) => rhs.Name == nickname);
        Shared.UnityDebug.Log.Error(null != target, string.Format("길드에 없는 사람입니다.  Nickname : {0}", nickname) );

        return target.Position;
    }

    private void UpdateNextLvExp()
    {
        // At or above the maximum level the bar is emptied, with both values set to 0.
        if (MRSettingTable.GuildMaxLevel <= m_level.Data)
        {
            m_nextExp.Data = 0;
            m_currentExp.Data = 0;
            return;
        }

        int levelExp, nextLevelExp;
        // levelExp and nextLevelExp serve as the start and end of the current level on the total
        // scale. E.g. a total of 1500 with bounds 1000 and 2000 gives NextExp 1000 and CurrentExp
        // 500.
        GuildLevelTable.GetExp(m_totalExp.Data, out levelExp, out nextLevelExp);

        m_nextExp.Data = nextLevelExp - levelExp;
        m_currentExp.Data = m_totalExp.Data - levelExp;
    }
}
