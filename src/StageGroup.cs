/*
 * Gathers the difficulty variants of one stage into a single list entry and publishes its display
 * values through data sources. A lazily built DataBinder exposes those sources by name. AddStage
 * runs once per stage property: it builds a Stage, appends that stage's binder to the Stages list,
 * and fills the group fields from the first or the latest property. UpdateGroupInfo derives the
 * state icon and star count from each stage's open and clear flags, so it must run again whenever
 * those flags change. Lookups find stages by ID or by difficulty.
 */
using System;
using System.Collections.Generic;
using SharedEngine.UI;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;

internal class StageGroup
{
    #region protected member
    protected int m_groupID;
    protected int m_chapterID;
    protected List<Stage> m_stages = new List<Stage>();
    protected DataBinder m_dataBinder = null;
    /// <summary>
    /// Holds this instance so that a view bound to Self receives the group object.
    /// </summary>
    protected DataSource<StageGroup> m_self = new DataSource<StageGroup>(null);
    protected DataSource<int> m_name = new DataSource<int>(0);
    protected DataSource<ImageCompositor> m_stageIcon = new DataSource<ImageCompositor>(null);
    protected DataSource<ImageCompositor> m_elementIcon = new DataSource<ImageCompositor>(null);
    protected DataSource<ImageCompositor> m_recommendElementIcon = new DataSource<ImageCompositor>(null);
    protected DataSource<ImageCompositor> m_stageReward = new DataSource<ImageCompositor>(null);
    protected DataSource<ImageCompositor> m_stageState = new DataSource<ImageCompositor>(null);
    protected DataSource<int> m_starCount = new DataSource<int>(0);
    protected DataSource<int> m_stageRewardItemCount = new DataSource<int>(0);
    protected DataBinderList m_stageDataBinderList = new DataBinderList();
    protected DataSource<ImageCompositor> m_clearItemIcon = new DataSource<ImageCompositor>(null);
    protected DataSource<int> m_clearItemCount = new DataSource<int>(0);
    #endregion protected member

    #region public property
    /// <summary>
    /// Built on first read. Each string key maps to one source's Delegator, and views look values
    /// up by these keys.
    /// </summary>
    public DataBinder DataBinder
    {
        get
        {
            if(null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
                m_dataBinder.SetDelegator("Name", m_name.Delegator);
                m_dataBinder.SetDelegator("StarListCount", m_starCount.Delegator);
                m_dataBinder.SetDelegator("StageIcon", m_stageIcon.Delegator);
                m_dataBinder.SetDelegator("ElementIcon", m_elementIcon.Delegator);
                m_dataBinder.SetDelegator("RecommendElementIcon", m_recommendElementIcon.Delegator);
                m_dataBinder.SetDelegator("StageState", m_stageState.Delegator);
                m_dataBinder.SetDelegator("Stages", m_stageDataBinderList.Delegator);
                m_dataBinder.SetDelegator("StageReward", m_stageReward.Delegator);
                m_dataBinder.SetDelegator("StageRewardCountNumber", m_stageRewardItemCount.Delegator);
            }

            return m_dataBinder;
        }
    }

    public int GroupID
    {
        get { return m_groupID; }
    }

    public int ChapterID
    {
        get { return m_chapterID; }
    }
    #endregion public property

    #region constructor
    public StageGroup(int groupID)
    {
        m_groupID = groupID;
        m_self.Data = this;
    }
    #endregion constructor

    #region public function
    public void AddStage(StageProperty stageProperty)
    {
        Stage stage = m_stages.Find(delegate(Stage rhs) { return rhs.ID == stageProperty.id; });
        // The duplicate check only goes to Log.Error. The stage is still created and added, so two
        // stages can share an ID, and FindStage(int) then returns the first one.
        Log.Error(null == stage, "이미 같은 스테이지가 존재해. ID {0}", stageProperty.id);

        stage = new Stage(stageProperty);
        m_stageDataBinderList.AddData(stage.DataBinder, false);

        m_stages.Add(stage);

        // The count check is only logged, so a fourth stage is still kept.
        Log.Error(3 >= m_stages.Count, "ID {0} 스테이지 난이도 정보가 이상해. 테이블 확인 부탁.", stageProperty.id);

        // Each add overwrites the name, so the group shows the name of the last stage added.
        if(m_name.Data != stageProperty.stageNameID)
            m_name.Data = stageProperty.stageNameID;

        // The icons here are set only while they are null. They therefore come from the first
        // stage that yields a non-null icon, and later adds keep them.
        if(null == m_stageIcon.Data)
            m_stageIcon.Data = AssetManager.ImageCompositor.Retrieve(stageProperty.icon);

        if(null == m_elementIcon.Data)
        {
            // The recommended element icon is taken together with the element icon, from the same
            // stage.
            m_elementIcon.Data = stage.ElementIcon;
            m_recommendElementIcon.Data = stage.RecommendElementIcon;
        }

        // The group reward display comes only from the Hell variant. Without a Hell stage the
        // reward stays null with a count of 0.
        if(MR.Difficulty.Hell == stageProperty.difficulty)
        {
            if(MR.ItemType.Invalid == stageProperty.rewardItemType)
            {
                m_stageReward.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_no_reward");
                m_stageRewardItemCount.Data = 0;
            }
            else
            {
                m_stageReward.Data = MRUtil.GetItemIcon((MR.ItemType)stageProperty.rewardItemType, stageProperty.rewardItemID);
                m_stageRewardItemCount.Data = stageProperty.rewardItemCount;
            }
        }

        // Overwritten on every add, so this holds the chapter of the last stage added.
        m_chapterID = stageProperty.chapterID;
    }

    public Stage FindStage(int stageID)
    {
        return m_stages.Find(delegate(Stage rhs) { return rhs.ID == stageID; });
    }

    public Stage FindStage(MR.Difficulty difficulty)
    {
        // Returns the first stage with that difficulty, or null if none matches.
        return m_stages.Find(delegate(Stage rhs) { return rhs.Property.difficulty == difficulty; });
    }

    public void GetAllStage(ref List<Stage> stageInfo)
    {
        // Appends to the caller's list without clearing it.
        stageInfo.AddRange(m_stages);
    }

    public bool IsExistOpened()
    {
        // An empty group has no open stage, so this returns false.
        Stage stage = m_stages.Find(delegate(Stage rhs) { return (true == rhs.IsOpen); });

        if(null != stage)
            return true;

        return false;
    }

    public bool IsExistClear()
    {
        Stage stage = m_stages.Find(delegate(Stage rhs) { return (true == rhs.IsClear); });

        if(null != stage)
            return true;

        return false;
    }

    public bool IsAllClear()
    {
        // An empty group has no uncleared stage, so it counts as all clear.
        Stage stage = m_stages.Find(delegate(Stage rhs) { return (false == rhs.IsClear); });

        if(null != stage)
            return false;

        return true;
    }

    public void UpdateGroupInfo()
    {
        if(false == IsExistOpened())
            m_stageState.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_button_explore03");
        else
            m_stageState.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_button_explore01");

        // Stars come from the last cleared stage in list order. They are not the highest
        // difficulty cleared unless stages were added Normal, Hard, Hell. If nothing is cleared,
        // the star count keeps its previous value.
        foreach(var stage in m_stages)
        {
            // Example: with stages added Normal, Hard, Hell and only Normal and Hard cleared, the
            // star count ends at 2 and the icon chosen above stays. If Hell is cleared too, the
            // count becomes 3 and the icon becomes explore02.
            if(true == stage.IsClear)
            {
                switch(stage.Property.difficulty)
                {
                    case MR.Difficulty.Normal:
                        m_starCount.Data = 1;
                        break;
                    case MR.Difficulty.Hard:
                        m_starCount.Data = 2;
                        break;
                    case MR.Difficulty.Hell:
                        m_starCount.Data = 3;
                        // Clearing Hell overrides the open or closed state icon chosen above.
                        m_stageState.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_button_explore02");
                        break;
                }
            }
        }
    }

    public Stage[] GetStages()
    {
        // ToArray copies the list, so changing the returned array leaves the group's stages
        // unchanged.
        return this.m_stages.ToArray();
    }
    #endregion public function
}
