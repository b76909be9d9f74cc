/*
 * Lists the actors of the selected part-time item set and opens an info frame for the tapped
 * entry. Each entry is tinted white when the user owns it and gray otherwise. OnEnableUI stores
 * the set in m_data, which OnFocus later uses to show the set's rendered actors; OnLostFocus hides
 * them all.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.States;
using Shared;
using Shared.Data;
using Shared.Helper;

using SharedEngine.Tables;

public class UIPartTimeSet : StateEventScript
{
    private UIRoot m_uiRoot;
    private PartTimeData m_data;
    private ListBox m_itemListBox;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");
        // Selection in the list routes to OnSelectedActorData, which ignores a null selection.
        m_itemListBox.SelectedCallback = OnSelectedActorData;
    }

    public override void OnEnableUI()
    {
        m_data = GlobalData.SelectedPartTimeData;
        m_itemListBox.DataBinder = m_data.ItemSet.DataBinder;
        
        foreach (UIElement element in m_itemListBox.Children)
        {
            // Children without a binder hold no actor and keep their color.
            if(null != element.DataBinder)
            {

                ActorData actorData = element.DataBinder.Get<ActorData>("Self");
                // Only characters and Cardmon are tinted; other actor types are left unchanged.
                if(ActorType.Character == actorData.ActorType)
                {
                    Color color = Color.gray;
                    if (SingleTon<UserData>.Instance.CharacterInven.HasItem(actorData.OriginalID))
                    {
                        color = Color.white;
                    }

                    element.SetColor(color);
                }
                else if(ActorType.Cardmon == actorData.ActorType)
                {
                    Color color = Color.gray;
                    if (SingleTon<UserData>.Instance.CardmonInven.HasItem(actorData.OriginalID))
                    {
                        color = Color.white;
                    }
                    else
                    {
                        // A Cardmon also counts as owned when the user owns its transformed form,
                        // identified by a nonzero TransformID.
                        CardmonData cardmonData = actorData as CardmonData;
                        if (0 != cardmonData.TransformID
                            && SingleTon<UserData>.Instance.CardmonInven.HasItem(cardmonData.TransformID))
                        {
                            color = Color.white;
                        }
                    }

                    element.SetColor(color);
                }
            }   
        }
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetVisible(m_data.ItemSet.ActorDatas);
    }

    public override void OnLostFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetAllInvisible();
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }

    private void OnSelectedActorData(UIElement selectedUI)
    {
        if(null == selectedUI)
        {
            return;
        }
        
        // The chosen actor goes into GlobalData before the info frame opens, so that frame can
        // read it.
        ActorData selectedActorData = selectedUI.DataBinder.Get<ActorData>("Self");

        GlobalData.SelectedActorData = selectedActorData;
        UIManager.Instance.Open("PartTimeSetInfoFrame");
    }
}
