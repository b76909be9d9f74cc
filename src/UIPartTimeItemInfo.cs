/*
 * Shows the details of the actor in the selected part-time deck slot. Opening binds the root, the
 * gem frame and four skill buttons to that actor's data, and shows the first skill in the
 * description frame. Skill and gem buttons later swap the description, and gems also fill the
 * enchanted list. For a character with a nonzero passive buff index, that buff's property is bound
 * to the passive frame. Focus makes this actor's render visible and losing focus hides all
 * renders, while the exchange, unequip and set-info actions all act on the same slot.
 */
using UnityEngine;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Tables;
using System.Collections.Generic;
using SharedEngine.Timer;

public class UIPartTimeItemInfo : StateEventScript
{
    List<Button> m_skillButtons = new List<Button>();
    List<Button> m_gemButton = new List<Button>();
    //Anchors
    UIRoot m_uiRoot;
    //Canvases
    Canvas m_descFrame;
    Canvas m_gemFrame;
    Canvas m_passiveSkillFrame;
    //ListBox
    ListBox m_gemEnchantedListBox;
    //ImageBox
    ImageBox m_descIconImageBox;
    /// <summary>
    /// Holds the icon for the description frame. OnEnableUI binds the image box to it through
    /// SelfDataBinder, and SetDescSkill and SetDescGem replace its Data.
    /// </summary>
    DataSource<ImageCompositor> m_descIcon = new DataSource<ImageCompositor>(null, "Icon");

    // 인스턴스화
    public void Awake()
    {
        //UI---
        m_uiRoot = GetComponent<UIRoot>();

        //Canvases
        m_descFrame = m_uiRoot.FindChild<Canvas>("ItemDescFrame");
        m_descIconImageBox = m_descFrame.FindChild<ImageBox>("Icon");
        
        m_passiveSkillFrame = m_uiRoot.FindChild<Canvas>("PassiveSkillFrame");
        m_gemFrame = m_uiRoot.FindChild<Canvas>("GemFrame");
        // Gem slot and skill buttons are collected by child name into lists that are filled in
        // place.
        m_gemFrame.FindChildren<Button>("GemSlot0", ref m_gemButton);

        //Buttons
        m_uiRoot.FindChildren<Button>("Skill0", ref m_skillButtons);
        m_skillButtons.ForEach((rhs) =>
        {
            rhs.ButtonCallback = SetDescSkill;
        });
        m_gemButton.ForEach((rhs) =>
        {
            rhs.ButtonCallback = SetDescGem;
        });

        //ListBox
        m_gemEnchantedListBox = m_uiRoot.FindChild<ListBox>("EnchantedList");

    }

    // UI Open
    public override void OnEnableUI()
    {
        var data = GlobalData.SelectedPartTimeDeckSlot.ActorData;
        m_uiRoot.DataBinder = data.DataBinder;
        m_gemFrame.DataBinder = data.Gem.DataBinder;
        m_descIconImageBox.DataBinder = m_descIcon.SelfDataBinder;

        // Cleared so that an enchanted list from a gem viewed earlier does not stay on screen
        // before a gem is picked.
        m_gemEnchantedListBox.DataBinder = null;

        // The loop indexes exactly four skill buttons. Slots past the actor's skill count get a
        // null binder; for example, two skills leave buttons 2 and 3 unbound.
        for (int i = 0; i < 4; i++)
        {
            m_skillButtons[i].DataBinder = i < data.SkillDatas.Length ? data.SkillDatas[i].DataBinder : null;
        }

        // With no skills, the description frame is not rebound here.
        if(data.SkillDatas.Length > 0)
            SetDescSkill(null, data.SkillDatas[0].DataBinder);

        m_passiveSkillFrame.DataBinder = null;
        if (data.ActorType == ActorType.Character)
        {
            var characterData = data as CharacterData;
            var skillTableIndex = characterData.Property.passiveSkill;
            // A passive index of zero means no passive buff, so the method returns here and the
            // passive frame stays cleared.
            if (skillTableIndex == 0)
                return;
            var skillProperty = BuffTable.GetProperty(skillTableIndex);
            skillProperty.RegisterStringParmeter();
            m_passiveSkillFrame.DataBinder = skillProperty.DataBinder;
        }
    }
    
    // UI Close
    public override void OnDisableUI()
    {

    }

    // UI Focus
    public override void OnFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetVisible(GlobalData.SelectedPartTimeDeckSlot.ActorData);
    }
    
    // UI Lost focus
    public override void OnLostFocus()
    {
        SingleTon<RenderActorManager>.Instance.SetAllInvisible();
    }

    public void OnExchange()
    {
        CloseUI();
        UIManager.Instance.Open("PartTimeDeckInvenFrame");
    }

    public void OnUnEquip()
    {
        GlobalData.SelectedPartTimeDeckSlot.ActorDataBinder = null;
        CloseUI();
    }
    public void CloseUI()
    {
        UIManager.Instance.CloseLastLayer();
    }
    public void OnOpenItemSetInfo()
    {
        GlobalData.SelectedActorData = GlobalData.SelectedPartTimeDeckSlot.ActorData;
        UIManager.Instance.Open("ItemSetFrame");
    }


    /// <summary>
    /// Reads the SkillData stored under Self in the button's binder and ignores a null binder, such
    /// as one from an empty skill slot. The enchanted list is cleared because only gems fill it.
    /// </summary>
    void SetDescSkill(UIElement button, DataBinder dataBinder = null)
    {
        if (dataBinder != null)
        {
            SkillData data = dataBinder.Get<SkillData>("Self");
            m_descFrame.DataBinder = data.DataBinder;
            m_descIcon.Data = data.Icon;
            m_gemEnchantedListBox.DataBinder = null;
        }
    }

    /// <summary>
    /// A gem binder carries both the GemProperty under Self and its GemSocket, and the socket's
    /// enchanted binder fills the list.
    /// </summary>
    void SetDescGem(UIElement button, DataBinder dataBinder = null)
    {
        if (dataBinder != null)
        {
            GemProperty data = dataBinder.Get<GemProperty>("Self");
            m_descFrame.DataBinder = data.DataBinder;
            m_descIcon.Data = data.IconImage;
            
            GemSocket gemSocket = dataBinder.Get<GemSocket>("GemSocket");
            m_gemEnchantedListBox.DataBinder = gemSocket.EnchantedDataBinder;
        }
    }
}
