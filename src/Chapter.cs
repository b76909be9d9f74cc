/*
 * Groups one chapter's stages into stage groups and exposes chapter-level UI values (lock icon,
 * event icon, name image, name ID and the chapter itself) through data-binder delegators. AddStage
 * routes each stage into the group that matches its group ID. On first sight of an ID it creates
 * the group and registers that group's binder in the "StageGroups" list. Lookups and clear checks
 * scan the groups in the order they were first added. UpdateChapterInfo refreshes every group,
 * then picks the lock icon by whether any group reports an opened stage.
 */
using System.Collections.Generic;

using SharedEngine.UI;
using SharedEngine.Tables;

using Shared;
using Shared.Data;
using Shared.Helper;
using UnityEngine;
using Shared.UnityDebug;
using SharedEngine.Timer;
using SharedEngine.Game;

class Chapter
{
    int m_chapterID = 0;
    DataBinder m_dataBinder = null;
    List<StageGroup> m_stageGroups = new List<StageGroup>();

    DataSource<ImageCompositor> m_lockIcon = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_chapterNameImage = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_eventIcon = new DataSource<ImageCompositor>(null);
    DataSource<int> m_nameID = new DataSource<int>(0);
    /// <summary>
    /// Set to this chapter in the constructor, so the "Self" binding hands the chapter object
    /// itself to bound UI.
    /// </summary>
    DataSource<Chapter> m_self = new DataSource<Chapter>(null);
    /// <summary>
    /// Receives one binder per StageGroup, added in the same order as m_stageGroups; its own binder
    /// is what StageGroupDataBinder returns.
    /// </summary>
    DataBinderList m_groupDataBinders = new DataBinderList("StageGroups");

    DataSource<int> m_goldRatio = new DataSource<int>(0);
    DataSource<int> m_expRatio = new DataSource<int>(0);

    public int GoldRatio
    {
        get { return m_goldRatio.Data; }
        set { m_goldRatio.Data = value; }
    }

    public int ExpRatio
    {
        get { return m_expRatio.Data; }
        set { m_expRatio.Data = value; }
    }

    public Chapter(int chapterID)
    {
        m_chapterID = chapterID;
        m_self.Data = this;
    }

    public DataBinder DataBinder
    {
        get
        {
            // The binder is built on first access and reused after that. Only the chapter-level
            // sources are registered here; group binders are reached through StageGroupDataBinder.
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<Chapter>("Self", m_self.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("LockIcon", m_lockIcon.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("EventIcon", m_eventIcon.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("ChapterNameImage", m_chapterNameImage.Delegator);
                m_dataBinder.SetDelegator<int>("Name", m_nameID.Delegator);
            }
            return m_dataBinder;
        }
    }

    public DataBinder StageGroupDataBinder
    {
        get { return m_groupDataBinders.SelfDataBinder; }
    }

    public int ID
    {
        get { return m_chapterID; }
    }

    public void AddStage(StageProperty stageProperty)
    {
        // Linear lookup by GroupID, so all stages that share a groupID end up in the same
        // StageGroup.
        StageGroup stageGroup = m_stageGroups.Find(rhs => rhs.GroupID == stageProperty.groupID);
        if (null == stageGroup)
        {
            stageGroup = new StageGroup(stageProperty.groupID);
            m_groupDataBinders.AddData(stageGroup.DataBinder);
            m_stageGroups.Add(stageGroup);
        }
        stageGroup.AddStage(stageProperty);

        // Both values are replaced on every add, so the chapter shows the name ID and name image
        // of the last stage added. The image is retrieved again even when it has not changed.
        if (m_nameID.Data != stageProperty.chapterNameID)
            m_nameID.Data = stageProperty.chapterNameID;
        m_chapterNameImage.Data = AssetManager.ImageCompositor.Retrieve(stageProperty.chapterNameImage);
    }

    public Stage FindStage(int stageID)
    {
        foreach (StageGroup stageGroup in m_stageGroups)
        {
            Stage stage = stageGroup.FindStage(stageID);
            if (null != stage)
            {
                return stage;
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as FindStage, but it returns the group that holds the stage; null when no group
    /// has the ID.
    /// </summary>
    public StageGroup FindGroup(int stageID)
    {
        foreach (StageGroup stageGroup in m_stageGroups)
        {
            Stage stage = stageGroup.FindStage(stageID);
            if (null != stage)
            {
                return stageGroup;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends to the caller's list group by group without clearing it first, so the caller decides
    /// whether to start from an empty list.
    /// </summary>
    public void GetAllStage(ref List<Stage> stages)
    {
        foreach (StageGroup group in m_stageGroups)
        {
            group.GetAllStage(ref stages);
        }
    }

    /// <summary>
    /// A chapter with no groups counts as all clear, because the loop never runs.
    /// </summary>
    public bool IsAllClear()
    {
        foreach (StageGroup group in m_stageGroups)
        {
            if (false == group.IsAllClear())
            {
                return false;
            }
        }

        return true;
    }

    public void UpdateChapterInfo()
    {
        bool isExistOpened = false;

        foreach (StageGroup group in m_stageGroups)
        {
            // The flag only ever goes from false to true, and the loop never breaks, so
            // UpdateGroupInfo still runs on every group. Example: group A has nothing opened and
            // group B has an opened stage; the flag becomes true at B and the lock icon gets
            // "empty".
            if (group.IsExistOpened() && false == isExistOpened)
                isExistOpened = true;

            group.UpdateGroupInfo();
        }

        string image = isExistOpened ? "empty" : "mp_ui_tap_03";
        m_lockIcon.Data = AssetManager.ImageCompositor.Retrieve(image);
    }

    public void SetEvent(bool isEvent)
    {
        // Swaps the event icon between the event image and "empty"; every call retrieves the image
        // again.
        string image = isEvent ? "mp_ui_eventicon" : "empty";
        m_eventIcon.Data = AssetManager.ImageCompositor.Retrieve(image);
    }
}
