/*
 * Detail screen for the actor in the selected deck slot. It binds that actor's data, skills, gems
 * and, for characters, the passive skill buff to child UI elements, and shows the chosen skill or
 * gem in a shared description frame. Button handlers copy the slot's actor into
 * GlobalData.SelectedActorData before opening the reinforce, transform, gem or item set frames, so
 * those frames can find it. OnFocus repeats the skill and reinforce refresh, so the screen
 * reflects changes made in frames opened on top of it.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.UI;
using SharedEngine.States;
using Shared.Data;
using Shared;
using Shared.Helper;
using SharedEngine.Tables;
using SharedEngine.Game;
using MR;


public sealed class UIDeckSlotInfo : StateEventScript
{
    private UIRoot m_uiRoot;
    private Canvas m_descFrame;
    private Canvas m_gemFrame;
    private Canvas m_passiveSkillFrame;
    private ImageBox m_reinforceTextImage;
    private List<Button> m_skillButtons = new List<Button>();
    private List<Button> m_gemButton = new List<Button>();

    private ListBox m_gemEnchantedListBox;

    /// <summary>
    /// Icon shown in the description frame. Its SelfDataBinder is bound to the frame's Icon image
    /// box, so assigning Data swaps the picture.
    /// </summary>
    private DataSource<ImageCompositor> m_descIcon = new DataSource<ImageCompositor>(null, "Icon");
    private ImageBox m_descIconImageBox;
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_descFrame = m_uiRoot.FindChild<Canvas>("ItemDescFrame");
        m_descIconImageBox = m_descFrame.FindChild<ImageBox>("Icon");

        m_reinforceTextImage = m_uiRoot.FindChild<ImageBox>("ReinforceTextImage");
        m_passiveSkillFrame = m_uiRoot.FindChild<Canvas>("PassiveSkillFrame");
        m_uiRoot.FindChildren<Button>("Skill0", ref m_skillButtons);

        m_gemFrame = m_uiRoot.FindChild<Canvas>("GemFrame");
        m_gemFrame.FindChildren<Button>("GemSlot0", ref m_gemButton);

        // Skill and gem buttons share the description frame. Each callback gets a DataBinder
        // argument and ignores null.
        m_skillButtons.ForEach(rhs =>
        {
            rhs.ButtonCallback = this.SetDescSkill;
        });

        m_gemButton.ForEach(rhs =>
        {
            rhs.ButtonCallback = this.OnSetDescGem;
        });

        m_gemEnchantedListBox = m_uiRoot.FindChild<ListBox>("EnchantedList");
    }

    public override void OnEnableUI()
    {
        ActorData actorData = GlobalData.SelectedDeckSlot.ActorData;
        DataBinder dataBinder = actorData.DataBinder;

        // Cleared so that an enchant list from a previously shown gem does not linger.
        m_gemEnchantedListBox.DataBinder = null;
        m_uiRoot.DataBinder = actorData.DataBinder;
        m_gemFrame.DataBinder = actorData.Gem.DataBinder;

        m_descIconImageBox.DataBinder = m_descIcon.SelfDataBinder;
        
        // Expects at least four skill buttons. Slots past the actor's skill count are unbound.
        for (int idx = 0; idx < 4; idx++)
        {
            if (idx < actorData.SkillDatas.Length)
                m_skillButtons[idx].DataBinder = actorData.SkillDatas[idx].DataBinder;
            else
                m_skillButtons[idx].DataBinder = null;
        }

        // The first skill, if there is one, is shown in the description frame by default.
        if (actorData.SkillDatas.Length != 0)
            SetDescSkill(null, actorData.SkillDatas[0].DataBinder);

        if (actorData.ActorType == ActorType.Character)
        {
            CharacterData characterData = (CharacterData)actorData;

            int passiveSkill = characterData.Property.passiveSkill;

            // A character without a passive skill clears the passive skill frame.
            if(passiveSkill == 0)
            {
                m_passiveSkillFrame.DataBinder = null;
            }
            else
            {
                SharedEngine.Tables.BuffProperty buffProperty = SharedEngine.Tables.BuffTable.GetProperty(passiveSkill);
                // String parameters are registered before the binder is handed to the frame.
                buffProperty.RegisterStringParmeter();
                m_passiveSkillFrame.DataBinder = buffProperty.DataBinder;
            }
        }

        if (null == m_reinforceTextImage)
        {
            return;
        }

        // Levels below 5 use the reinforce label and 5 or above use the beyond label, matching the
        // split in OpenReinforce.
        string imageName = actorData.ReinforceLevel < 5 ? "mp_ui_text_normal_reinforce01" : "mp_ui_text_normal_beyond01";
        m_reinforceTextImage.ChangeImage(AssetManager.ImageCompositor.Retrieve(imageName));
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        // Skills and the reinforce label are rebound here, but the passive skill frame is not.
        SingleTon<RenderActorManager>.Instance.SetVisible(GlobalData.SelectedDeckSlot.ActorData);

        ActorData actorData = GlobalData.SelectedDeckSlot.ActorData;
        for (int idx = 0; idx < 4; idx++)
        {
            if (idx < actorData.SkillDatas.Length)
                m_skillButtons[idx].DataBinder = actorData.SkillDatas[idx].DataBinder;
            else
                m_skillButtons[idx].DataBinder = null;
        }

        if (actorData.SkillDatas.Length != 0)
            SetDescSkill(null, actorData.SkillDatas[0].DataBinder);

        if (null == m_reinforceTextImage)
        {
            return;
        }

        string imageName = actorData.ReinforceLevel < 5 ? "mp_ui_text_normal_reinforce01" : "mp_ui_text_normal_beyond01";
        m_reinforceTextImage.ChangeImage(AssetManager.ImageCompositor.Retrieve(imageName));
    }

    public override void OnLostFocus()
    {
    }

    public void OnUnEquipment()
    {
       // A character in registered slot 0 cannot be unequipped; a message box is shown and the
       // slot is left as it is.
       if (ActorType.Character == GlobalData.SelectedDeckSlot.ActorData.ActorType && GlobalData.SelectedDeckSlot.ActorData.RegisteredSlotIdx == 0)
        {
            SharedEngine.UI.UIManager.Instance.OpenMessageBoxOK(
                            "MessageBoxOK_01",
                            4,
                            371,
                            21
                            );


            return;
        }
        

        GlobalData.SelectedDeckSlot.ActorDataBinder = null;
        CloseUI();
    }

    public void OnExchange()
    {
        UIManager.Instance.Open("DeckInvenFrame", null, false);

        CloseUI();
    }

    private void SetDescSkill(UIElement button, DataBinder dataBinder = null)
    {
        if (null == dataBinder)
        {
            return;
        }

        SkillData skillData = dataBinder.Get<SkillData>("Self");
        m_descFrame.DataBinder = skillData.DataBinder;
        m_descIcon.Data = skillData.Icon;

        // Skills carry no enchant list, so the one from a gem is cleared.
        m_gemEnchantedListBox.DataBinder = null;
    }

    private void OnSetDescGem(UIElement button, DataBinder dataBinder = null)
    {
        if (null == dataBinder)
        {
            return;
        }

        GemProperty gemProperty = dataBinder.Get<GemProperty>("Self");
        m_descFrame.DataBinder = gemProperty.DataBinder;
        m_descIcon.Data = gemProperty.IconImage;

        // The gem's binder must also carry a GemSocket entry, whose enchant binder fills the list.
        GemSocket socket = dataBinder.Get<GemSocket>("GemSocket");
        m_gemEnchantedListBox.DataBinder = socket.EnchantedDataBinder;
    }

    public void OpenTransform()
    {
        GlobalData.SelectedActorData = GlobalData.SelectedDeckSlot.ActorData;
        // SelectedActorData is set even for actors that are not Cardmon. The transform frame opens
        // only when the Cardmon's IsExecuteTransform is true.
        if (ActorType.Cardmon  != GlobalData.SelectedActorData.ActorType)
        {
            return;
        }

        CardmonData selectedCardmonData = GlobalData.SelectedActorData as CardmonData;        
        if (selectedCardmonData.IsExecuteTransform)
        {
            UIManager.Instance.Open("CardmonTransformFrame");
        }
    }

    public void OpenReinforce()
    {
        GlobalData.SelectedActorData = GlobalData.SelectedDeckSlot.ActorData;

        // Level 10 or more shows a message box instead. Otherwise, e.g. level 3 opens
        // ReinforceFrame and level 7 opens TranscendenceFrame.
        if (GlobalData.SelectedActorData.ReinforceLevel >= 10)
        {
            UIManager.Instance.OpenMessageBoxOK(
                "MessageBoxOK_01",
                0,
                376,
                21);

            return;
        }

        if (GlobalData.SelectedActorData.ReinforceLevel < 5)
        {
            UIManager.Instance.Open("ReinforceFrame");
        }
        else
        {
            UIManager.Instance.Open("TranscendenceFrame");
        }
    }

    public void OnGemEquip()
    {
        GlobalData.SelectedActorData = GlobalData.SelectedDeckSlot.ActorData;
        UIManager.Instance.Open("GemFrame");
    }

    public void CloseUI()
    {
        // Closes the UI whose name matches this GameObject's name.
        UIManager.Instance.Close(this.name);
    }
    public void OnOpenItemSetInfo()
    {
        // The actor goes into GlobalData before the frame opens, as in OnGemEquip.
        GlobalData.SelectedActorData = GlobalData.SelectedDeckSlot.ActorData;
        UIManager.Instance.Open("ItemSetFrame");
    }


}
