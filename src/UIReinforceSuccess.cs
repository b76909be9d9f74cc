/*
 * Shows what the last reinforce step added to the selected actor. On enable the screen binds the
 * actor to the character frame and builds a temporary copy one reinforce level lower with the same
 * level and gems, plus any enchantments. The differences in max level, attack, defense, HP,
 * critical and critical damage go into DataSources. Those sources are exposed through a lazily
 * built DataBinder that is assigned to the UI root.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;
using Shared.Data;

using SharedEngine.UI;
using SharedEngine.States;

public class UIReinforceSuccess : StateEventScript
{
    private UIRoot m_uiRoot = null;
    private Canvas m_characterFrame = null;

    private DataSource<int> m_prevMaxLevel = new DataSource<int>(0);
    private DataSource<int> m_currentMaxLevel = new DataSource<int>(0);
    private DataSource<int> m_atk = new DataSource<int>(0);
    private DataSource<int> m_def = new DataSource<int>(0);
    private DataSource<int> m_hp = new DataSource<int>(0);
    private DataSource<int> m_criticalDamage = new DataSource<int>(0);
    private DataSource<int> m_critical = new DataSource<int>(0);

    private DataBinder m_dataBinder = null;

    /// <summary>
    /// Built on first access and reused afterwards. HPNumber and HP2Number both read m_hp, so both
    /// spots always show the same value.
    /// </summary>
    private DataBinder DataBinder
    {
        get
        {
            if(null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("PrevMaxLevelNumber", m_prevMaxLevel.Delegator);
                m_dataBinder.SetDelegator("CurrentMaxLevelNumber", m_currentMaxLevel.Delegator);
                m_dataBinder.SetDelegator("AtkNumber", m_atk.Delegator);
                m_dataBinder.SetDelegator("DefNumber", m_def.Delegator);
                m_dataBinder.SetDelegator("HPNumber", m_hp.Delegator);
                m_dataBinder.SetDelegator("HP2Number", m_hp.Delegator);
                m_dataBinder.SetDelegator("CriticalDamageNumber", m_criticalDamage.Delegator);
                m_dataBinder.SetDelegator("CriticalNumber", m_critical.Delegator);
            }
            return m_dataBinder;
        }
    }

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_characterFrame = m_uiRoot.FindChild<Canvas>("CharacterFrame");

        Button closeButton = m_uiRoot.FindChild<Button>("CloseButton");
        // Bound once here, not on each enable.
        closeButton.ButtonCallback = CloseSelf;
    }

    public override void OnEnableUI()
    {
        m_characterFrame.DataBinder = GlobalData.SelectedActorData.DataBinder;

        // Three gem slots, with IDs narrowed to short.
        short[] gemIDs = new short[3];    
        for (int i = 0; i < 3; i++)
        {
            gemIDs[i] = (short)GlobalData.SelectedActorData.Gem.GetGemID(i);
        }

        ActorData actorData = null;
        if (ActorType.Character == GlobalData.SelectedActorData.ActorType)
        {
            // Same ID, level and gems but one reinforce level lower, so the differences cover only
            // the latest reinforce step.
            actorData = new CharacterData(
                GlobalData.SelectedActorData.OriginalID,
                GlobalData.SelectedActorData.Level,
                GlobalData.SelectedActorData.ReinforceLevel - 1,
                0,
                0,
                gemIDs);
        }
        else if (ActorType.Cardmon == GlobalData.SelectedActorData.ActorType)
        {
            // The copy keeps the transform state, so a transformation does not appear in the
            // deltas.
            CardmonData tempCardmonData = GlobalData.SelectedActorData as CardmonData;
            actorData = new CardmonData(
                GlobalData.SelectedActorData.OriginalID,
                GlobalData.SelectedActorData.Level,
                GlobalData.SelectedActorData.ReinforceLevel - 1,
                0,
                0,
                tempCardmonData.IsTransformed,
                gemIDs);
        }


        for(int i = 0; i < 3; i++)
        {
            // Only slots with a positive gem ID and a non-empty enchanted list get enchantments
            // copied, so the copy's gem bonuses match the current actor's.
            if(0 < gemIDs[i])
            {
                List<int> enchantedGemIDs = GlobalData.SelectedActorData.Gem.GetEnchantedList(i);
                if(0 != enchantedGemIDs.Count)
                {
                   actorData.SetEquipGemData(i, (int)gemIDs[i], enchantedGemIDs.ToArray());
               }
            }
        }


        // The copy is passed as the previous state: a current Atk of 250 against the copy's 220
        // shows 30 for AtkNumber.
        SetData(actorData, GlobalData.SelectedActorData);
        // Assigned after SetData, so the binder's sources already hold the new values.
        m_uiRoot.DataBinder = DataBinder;
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    /// <summary>
    /// The signature matches ButtonCallback; both parameters are unused.
    /// </summary>
    public void CloseSelf(UIElement button, DataBinder dataBinder = null)
    {
        UIManager.Instance.CloseLastLayer();
    }


    private void SetData(ActorData prevActorData, ActorData actorData)
    {
        m_prevMaxLevel.Data = prevActorData.MaxLevel;
        m_currentMaxLevel.Data = actorData.MaxLevel;
        m_atk.Data = actorData.Atk - prevActorData.Atk;
        m_def.Data = actorData.Def - prevActorData.Def;
        m_hp.Data = actorData.MaxHP - prevActorData.MaxHP;
        m_critical.Data = actorData.Critical - prevActorData.Critical;
        m_criticalDamage.Data = actorData.CriticalDamage - prevActorData.CriticalDamage;
    }
}
