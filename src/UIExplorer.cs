/*
 * Shows a chapter list and a stage-group list, where picking a chapter fills the stage-group list
 * with that chapter's groups. Each enable binds the root to the chapter data and clears the
 * stage-group list. If the stage-info refresh time has passed, it queues stage, time-event and
 * friend-list requests and restores the chapter selection in the completion callback; otherwise it
 * restores the selection immediately. The selected chapter element survives disable and enable, so
 * reopening keeps the previous chapter.
 */
using System;

using Shared.Data;
using Shared.Helper;
using Shared.Network;

using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;

public class UIExplorer : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_chapterListBox;
    private ListBox m_stageGroupListbox;
    /// <summary>
    /// Last chapter element picked; null until the first pick, and used to move its transition back
    /// to Deactive when another chapter is chosen.
    /// </summary>
    private UIElement m_selectedChapterUI;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_chapterListBox = m_uiRoot.FindChild<ListBox>("Chapters");
        m_stageGroupListbox = m_uiRoot.FindChild<ListBox>("StageGroups");

        m_chapterListBox.SelectedCallback = OnSelectedChapter;
        m_stageGroupListbox.SelectedCallback = OnSelectedGroup;

        
    }

    public override void OnEnableUI()
    {
        PlayData.FriendData = null;
        m_uiRoot.DataBinder = SingleTon<Chapters>.Instance.DataBinder;
        // Left unbound until a chapter is selected, because OnSelectedChapter supplies the binder.
        m_stageGroupListbox.DataBinder = null;

        // Shared by both branches below, so the selection step runs either now or after the server
        // replies; with no previous pick, list index 0 is selected.
        Action selectChapterAfterUpdateStageList = delegate ()
        {
            if (null == m_selectedChapterUI)
            {
                m_chapterListBox.SelectItem(0);
            }
            else
            {
                OnSelectedChapter(m_selectedChapterUI);
            }
        };

        // The three requests go out together, and selection waits for their callback so the lists
        // bind to refreshed data.
        if (SingleTon<MRUpdateTime>.Instance[InfoType.StageInfo].IsOverTime())
        {
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_STAGE_INFO(), new PKT_MR_CS_TIME_EVENT_INFO(), new PKT_MR_CS_FRIEND_LIST(), () =>
            {
                selectChapterAfterUpdateStageList();
            });
        }
        else
        {
            selectChapterAfterUpdateStageList();
        }
    }

    public override void OnDisableUI() { }

    public override void OnFocus()
    {
        LocalSaveData.EnsureSelectedDeckIndex();
    }

    public override void OnLostFocus() { }
    
    public void CloseSelf()
    {
        UIManager.Instance.Close(name);
    }



    private void OnSelectedChapter(UIElement uiElement)
    {
        // The element's binder must expose its Chapter under the key "Self".
        Chapter chapter = uiElement.DataBinder.Get<Chapter>("Self");

        if (null != m_selectedChapterUI)
        {
            m_selectedChapterUI.SetTransition("Deactive");
        }

        m_selectedChapterUI = uiElement;
        m_selectedChapterUI.SetTransition("Active");
        m_stageGroupListbox.DataBinder = chapter.StageGroupDataBinder;
    }

    private void OnSelectedGroup(UIElement uiElement)
    {
        StageGroup stageGroup = uiElement.DataBinder.Get<StageGroup>("Self");
        
        // A group with no opened stage only shows a message; GlobalData.SelectedStageGroup keeps
        // its old value.
        if (false == stageGroup.IsExistOpened())
        {
            UIManager.Instance.OpenInstantMessageBox((int)TextID.NOT_YET_OPENED, 0);
            return;
        }

        GlobalData.SelectedStageGroup = stageGroup;
        UIManager.Instance.Open("StageSelectFrame");
    }
}
