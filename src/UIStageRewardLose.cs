/*
 * Drives the stage-failure result screen, binding the Stage canvas to the selected stage's data
 * when it is enabled. The retry and previous-stage actions release the failure state, close the
 * top layer, queue stage, time-event and friend requests, and reopen stage selection in the
 * callback. Going to the village skips the requests and starts a loading transition instead.
 */
using System.Collections.Generic;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;

public class UIStageRewardLose : StateEventScript
{
    UIRoot m_uiRoot;
    Canvas m_stageCanvas;
    Button m_gambleButton;
    Button m_deckViewButton;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_stageCanvas = m_uiRoot.FindChild<Canvas>("Stage");
    }

    public override void OnEnableUI()
    {
        m_stageCanvas.DataBinder = PlayData.SelectedStage.DataBinder;
    }
    public override void OnDisableUI() { }

    public override void OnFocus()
    {

    }

    public override void OnLostFocus()
    {

    }


    public void PrevStage()
    {
        StageFailed.Release();
        UIManager.Instance.CloseLastLayer();

        // The lambda is handed to Enqueue after the three request packets, and its body is the
        // only place that reads the stage table and chapters.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_STAGE_INFO(), new PKT_MR_CS_TIME_EVENT_INFO(), new PKT_MR_CS_FRIEND_LIST(), () =>
        {
            List<StageProperty> props = new List<StageProperty>();
            props.AddRange(StageTable.GetProperties());

            int currentGroupID = GlobalData.SelectedStageGroup.GroupID;
            // Looks for the first property whose groupID is one less than the current one. For
            // example, current group 5 finds the first row with groupID 4, and Find returns null
            // when no row matches.
            StageProperty prevProp = props.Find((rhs) => rhs.groupID == currentGroupID - 1);
            if (null == prevProp) //데이터가 없으니 의뢰수행창으로 이동시키자!
            {
                // GoToVillage resolves to the parameterless overload or to the (UIElement,
                // DataBinder) one, depending on the delegate type this parameter declares.
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_SHORTOFSTAGEINFO, 21, GoToVillage);
                return; //Village로 가야함
            }

            Chapter chapter = Chapters.Instance.FindChapter(prevProp.chapterID);
            // The group is looked up by the property's id, not by its groupID.
            StageGroup stageGroup = chapter.FindGroup(prevProp.id);

            // 처리하지 않고 mapStage로 이동할경우 맵이 만들어지지 않았다고 나와요!
            if (false == stageGroup.IsExistOpened())
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_SHORTOFSTAGEINFO, 21, GoToVillage);
                return; //Village로 가야함
            }

            // The selected group is replaced only after both checks pass, so a failed lookup
            // leaves the current selection as it was.
            GlobalData.SelectedStageGroup = stageGroup;
            UIManager.Instance.Open("StageReselectFrame");
        });
    }

    public void RetryStage()
    {
        StageFailed.Release();
        UIManager.Instance.CloseLastLayer();

        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_STAGE_INFO(), new PKT_MR_CS_TIME_EVENT_INFO(), new PKT_MR_CS_FRIEND_LIST(), () =>
        {
            UIManager.Instance.Open("StageReselectFrame");
        });
    }

    public void GoToVillage()
    {
        StageFailed.Release();
        UIManager.Instance.CloseLastLayer();

        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }

    void OepnGambleUI(UIElement button, DataBinder dataBinder)
    {
        UIManager.Instance.Open("GambleFrame");
    }

    void OpenDeckUI(UIElement button, DataBinder dataBinder)
    {
        UIManager.Instance.Open("DeckSettingFrame");
    }

    /// <summary>
    /// This button-callback overload does not call StageFailed.Release or CloseLastLayer; it only
    /// sets the transition and opens the loading frame.
    /// </summary>
    void GoToVillage(UIElement button, DataBinder dataBinder)
    {
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }
}
