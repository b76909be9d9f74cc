/*
 * Shows details for the actor in GlobalData.SelectedActorData: its data on the root, up to four
 * skill buttons, a description panel for one skill and, for characters, their passive skill. Each
 * skill button passes its own binder to SetDescSkill, which swaps the description frame's binder
 * and icon. The first skill is described when the screen opens. The actor is rendered while the
 * screen has focus, and all actors are hidden when it loses focus.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Tables;

public class UIPartTimeSetInfo : StateEventScript
{
    UIRoot m_uiRoot;
    List<Button> m_skillButtons = new List<Button>();
    Canvas m_descFrame;
    Canvas m_passiveSkillFrame;
    ImageBox m_descIconImageBox;
    /// <summary>
    /// Icon source bound to the description frame's icon box, so SetDescSkill changes the icon just
    /// by assigning Data.
    /// </summary>
    DataSource<ImageCompositor> m_descIcon = new DataSource<ImageCompositor>(null, "Icon");

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_descFrame = m_uiRoot.FindChild<Canvas>("ItemDescFrame");
        m_descIconImageBox = m_descFrame.FindChild<ImageBox>("Icon");
        m_passiveSkillFrame = m_uiRoot.FindChild<Canvas>("PassiveSkillFrame");

        m_uiRoot.FindChildren<Button>("Skill0", ref m_skillButtons);
        m_skillButtons.ForEach(rhs => rhs.ButtonCallback = SetDescSkill);
    }

    public override void OnEnableUI()
    {
        ActorData actorData = GlobalData.SelectedActorData;

        m_uiRoot.DataBinder = GlobalData.SelectedActorData.DataBinder;
        m_descIconImageBox.DataBinder = m_descIcon.SelfDataBinder;

        SkillData[] skillDatas = actorData.SkillDatas;

        for(int i = 0; i < 4; ++i)
        {
            // Buttons beyond the actor's skill count get a null binder, which clears skills left
            // from a previously shown actor; e.g. two skills leave buttons 2 and 3 unbound.
            m_skillButtons[i].DataBinder = (i < actorData.SkillDatas.Length ? actorData.SkillDatas[i].DataBinder : null);
        }

        // With no skills, the description frame keeps whatever binder it had before.
        if(0 < actorData.SkillDatas.Length)
        {
            SetDescSkill(null, actorData.SkillDatas[0].DataBinder);
        }

        if(ActorType.Character == actorData.ActorType)
        {
            CharacterData characterData = actorData as CharacterData;
            int buff = characterData.Property.passiveSkill;
            // A passive skill id of 0 means there is none; the passive frame is cleared of the
            // binder from the last actor shown before returning early.
            if(0 == buff)
            {
                m_passiveSkillFrame.DataBinder = null;
                return;
            }

            BuffProperty buffProperty = BuffTable.GetProperty(buff);
            buffProperty.RegisterStringParmeter();

            m_passiveSkillFrame.DataBinder = buffProperty.DataBinder;
        }
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetVisible(GlobalData.SelectedActorData);
    }

    public override void OnLostFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetAllInvisible();
    }



    public void OnExchange()
    { 
        
    }

    public void OnUnEquip()
    { 
        
    }

    public void CloseUI()
    {
        UIManager.Instance.CloseLastLayer();
    }

    public void OnOpenItemSetInfo()
    {
        UIManager.Instance.Open("ItemSetFrame", null, true);
    }

    void SetDescSkill(UIElement button, DataBinder dataBinder = null)
    {
        // A null binder, as carried by unbound skill buttons, leaves the description unchanged.
        if(dataBinder != null)
        {
            SkillData skillData = dataBinder.Get<SkillData>("Self");
            m_descFrame.DataBinder = skillData.DataBinder;
            m_descIcon.Data = skillData.Icon;
        }
    }
}
