/*
 * Shows the selected raid's monster on the result screen and loads the village when the screen is
 * closed. When enabled, it looks up the monster's property, gets its rendered actor, makes the
 * actor visible and shows the actor's image in the MonsterImage box. Disabling hides that same
 * actor again, so OnEnableUI must run before OnDisableUI.
 */
using SharedEngine;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;


/// <summary>
/// 레이드 결과 화면 이벤트 스크립트.
/// </summary>
public class UIRaidResultSuccess : StateEventScript
{
    private ImageBox    m_monsterImage;
    private RenderActor m_renderActor;

    //---------------------------------------------------------------------------------------------
    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_monsterImage = uiRoot.FindChild<ImageBox>("MonsterImage");
    }

    //---------------------------------------------------------------------------------------------
    public override void OnEnableUI()
    {
        var property = MonsterTable.GetProperty(GlobalData.SelectedRaidData.MonsterID);

        // The actor is kept in m_renderActor so OnDisableUI hides the same instance.
        m_renderActor = RenderActorManager.Instance.GetRenderedActor(property);
        m_renderActor.SetVisible(true);

        m_monsterImage.ChangeImage(m_renderActor.image);
    }

    //---------------------------------------------------------------------------------------------
    public override void OnDisableUI()
    {
        m_renderActor.SetVisible(false);
    }

    //---------------------------------------------------------------------------------------------
    public override void OnFocus()
    {
    }

    //---------------------------------------------------------------------------------------------
    public override void OnLostFocus()
    {
    }

    //---------------------------------------------------------------------------------------------
    public void CloseSelf()
    {
        // The result layer is closed first, then the loading frame opens with Village as its next
        // transition.
        UIManager.Instance.CloseLastLayer();

        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }
}
