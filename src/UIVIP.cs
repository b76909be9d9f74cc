/*
 * Drives the VIP grade screen. Awake finds the child elements and wires the reward button and both
 * list callbacks. OnEnableUI binds the grade list to the shared VIP data and selects the first
 * grade. Selecting a grade moves the highlight, rebinds the contents canvas to it and sets the
 * reward button state. The reward button sends a claim packet, and its reply refreshes the same
 * display.
 */
using UnityEngine;
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Helper;
using Shared.Data;
using MR;

public class UIVIP : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_gradeListBox;
    private Canvas m_contentsCanvas;
    private UIElement m_selectedGrade;
    private DataSource<int> m_vipPoint = new DataSource<int>(0, "CurrentPointNumber");
    private DynamicTextBox m_vipPointTextBox;
    private Button m_rewardButton;
    private VIPData m_selectedVIPData;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_gradeListBox = m_uiRoot.FindChild<ListBox>("GradeList");
        m_contentsCanvas = m_uiRoot.FindChild<Canvas>("VIPContents");
        m_vipPointTextBox = m_contentsCanvas.FindChild<DynamicTextBox>("CurrentPoint");
        m_rewardButton = m_contentsCanvas.FindChild<Button>("RewardButton");
        m_rewardButton.ButtonCallback = OnRewardButtonDown;

        var itemList = m_contentsCanvas.FindChild<ListBox>("Items");
        itemList.SelectedCallback = OnGambleItemSelected;

        m_gradeListBox.SelectedCallback = OnSelectedVip;
    }

    public override void OnEnableUI()
    {
        m_gradeListBox.DataBinder = SingleTon<VIPDatas>.Instance.DataBinder;
        m_vipPointTextBox.DataBinder = m_vipPoint.SelfDataBinder;
        // The full point total is set first, and selecting a grade then caps it at that grade's
        // requirement.
        m_vipPoint.Data = SingleTon<UserData>.Instance.VipPoint;
        m_gradeListBox.SelectItem(0);
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    void OnRewardButtonDown(UIElement button, DataBinder dataBinder)
    {
        Shared.UnityDebug.Log.Error(null != m_selectedVIPData, "Vip가 선택된적이 없는데 보상 버튼이 눌렸네..?");
        // No packet is sent for a grade whose reward was already accepted or that has none.
        if (m_selectedVIPData.IsAccepted)
            return;

        if(!m_selectedVIPData.IsExistReward)
            return;

        PKT_MR_CS_ACCEPT_VIP_REWARD netPacket = new PKT_MR_CS_ACCEPT_VIP_REWARD();
        netPacket.rewardVipGrade = (byte)m_selectedVIPData.Grade;
        // Runs on the reply and repeats the end of OnSelectedVip: highlight, description refresh
        // and button state.
        MRNetwork.GameServer.Enqueue(netPacket, 
        () => {
            m_selectedGrade.FindChild<ImageBox>("Image").SetTransition("Active");
            m_selectedVIPData.UpdateDesc();
            m_rewardButton.SetTransition(m_selectedVIPData.IsExistReward ? "Active" : "Deactive");
        }
        );
    }

    void OnSelectedVip(UIElement element)
    {
        if(null != m_selectedGrade)
            m_selectedGrade.FindChild<ImageBox>("Image").SetTransition("Deactive");

        m_selectedGrade = element;
        m_selectedVIPData = element.DataBinder.Get<VIPData>("Self");
        // Caps the displayed points at the grade's requirement. With 700 points and a grade
        // needing 500 it shows 500, and with 300 points it shows 300.
        m_vipPoint.Data = Mathf.Min(SingleTon<UserData>.Instance.VipPoint, m_selectedVIPData.Point);
        m_selectedGrade.FindChild<ImageBox>("Image").SetTransition("Active");
        m_selectedVIPData.UpdateDesc();
        m_rewardButton.SetTransition(m_selectedVIPData.IsExistReward ? "Active" : "Deactive");
        m_contentsCanvas.DataBinder = element.DataBinder;
    }

    void OnGambleItemSelected(UIElement uiElement)
    {
        // Each item carries a DescID, which is shown in an instant message box.
        int infoDescID = uiElement.DataBinder.Get<int>("DescID");
        SharedEngine.UI.UIManager.Instance.OpenInstantMessageBox(infoDescID);
    }

    public void CloseSelf()
    {
        SharedEngine.UI.UIManager.Instance.Close(m_uiRoot.name);
    }
}
