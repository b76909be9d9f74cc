/*
 * Failed raid result screen. On enable it binds the selected raid's data and shows the raid
 * monster's rendered actor image, and on disable it hides that actor again. Closing it starts a
 * load back to the village.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.States;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Tables;


public class UIRaidResultFail : StateEventScript
{
    private UIRoot m_uiRoot;
    private ImageBox m_monsterImage;
    private RenderActor m_renderActor;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_monsterImage = m_uiRoot.FindChild<ImageBox>("MonsterImage");
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = GlobalData.SelectedRaidData.DataBinder;

		MonsterProperty monsterProperty = MonsterTable.GetProperty(GlobalData.SelectedRaidData.MonsterID);
        m_renderActor = SingleTon<RenderActorManager>.Instance.GetRenderedActor(monsterProperty);
        m_renderActor.SetVisible(true);
        m_monsterImage.ChangeImage(m_renderActor.image);
    }

    public override void OnDisableUI()
    {
        // Uses the actor fetched in OnEnableUI, so enable must have run first.
        m_renderActor.SetVisible(false);
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close("RaidResultFrame01");

        // The destination is set before the loading frame opens.
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }
}
