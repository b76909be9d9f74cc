/*
 * Runs the arena battle HUD. Awake finds the player's anchors, joystick and buttons by name, and
 * wires the change button on the separate enemy statistics frame. On enable the HUD is made
 * untouchable, and two coroutines wake cardmon AI after five seconds and character AI after six;
 * the character step also restores touch. The auto, control and statistics toggles write
 * LocalSaveData, save it, and refresh the AI and the widget transitions. Escape, or resuming the
 * app, freezes time and opens a confirm box whose yes button reports a loss to the server and then
 * leaves for the village.
 */
using System.Collections.Generic;
using SharedEngine.NativeBinder;
using UnityEngine;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using SharedEngine.Timer;
using MR;

public class UIColosseumHUD : StateEventScript
{
    //Anchors
    UIRoot m_uiRoot;
    /// <summary>
    /// Root of the DeckPvpEnemyFrame UI, which is fetched through UIManager because it is not a
    /// child of this HUD.
    /// </summary>
    UIRoot m_enemyUIRoot;
    UIElement m_characterInfo;
    UIElement m_playInfo;
    UIElement m_statisticsFrame;
    UIElement m_changeStatisticsBtn;
    UIElement m_settingButton;

    UIElement m_enemyStatisticsFrame;
    /// <summary>
    /// Kept as a Button, unlike the player's change button, so that Awake can attach
    /// OnChangeStatisticsEnemy to it.
    /// </summary>
    Button m_enemyChangeStatisticsBtn;

    //Widgets
    UIElement m_joyStick;

    //Buttons
    List<UIElement> m_skillButtons = new List<UIElement> ();
    UIElement m_attackButton;
    UIElement m_toggleAutoButton;
    UIElement m_toggleControlButton;

    //Effects
    Effect m_autoEffect;

    //변수
    StatisticsType m_enemyStatisticsType;

    // 인스턴스화
    public void Awake()
    {
        //UI
        m_uiRoot = GetComponent<UIRoot>();
        
        //Anchors
        m_characterInfo = m_uiRoot.FindChild("CharacterInfo");
        m_playInfo = m_uiRoot.FindChild("PlayInfo");
        m_settingButton = m_uiRoot.FindChild("SettingButton");
        m_statisticsFrame = m_uiRoot.FindChild("StatisticsFrame");
        m_changeStatisticsBtn = m_uiRoot.FindChild("ChangeModeButton");

        // Fills the pre-initialized list in place with every child named SkillBG.
        m_uiRoot.FindChildren<UIElement>("SkillBG", ref m_skillButtons);


        //Enemy 
        m_enemyUIRoot = UIManager.Instance.Find("DeckPvpEnemyFrame");
        m_enemyStatisticsFrame = m_enemyUIRoot.FindChild("StatisticsFrame");
        m_enemyChangeStatisticsBtn = m_enemyUIRoot.FindChild<Button>("ChangeModeButton");
        // The enemy statistics type lives only in this HUD and is never saved, unlike the
        // player's, which ChangeStatistics stores in LocalSaveData.
        m_enemyChangeStatisticsBtn.ButtonCallback = OnChangeStatisticsEnemy;
        
        //Widgets
        m_joyStick = m_uiRoot.FindChild("JoyStick");

        //Buttons
        m_attackButton = m_uiRoot.FindChild("AttackButton");
        m_toggleAutoButton = m_uiRoot.FindChild("ToggleAutoButton");
        m_toggleControlButton = m_uiRoot.FindChild("ToggleControlButton");
    }

    // UI Open
    public override void OnEnableUI()
    {
        // Applies the transitions for the saved auto and control mode before input is locked.
        UpdateControlUI();

        // Input stays off until EnableCharacterAI turns it back on after its six-second wait.
        m_uiRoot.IsTouchable = false;
        // Cardmon AI wakes at 5 s, one second before character AI at 6 s.
        SingleTon<CoroutineManager>.Instance.Register(EnableCharacterAI(), TimerType.Unity);
        SingleTon<CoroutineManager>.Instance.Register(EnableCardmonAI(), TimerType.Unity);
    }

    // UI Close
    public override void OnDisableUI()
    {
        // Releases the glow effect created by UpdateControlUI. Clearing the field makes the next
        // enable create a fresh effect.
        if (null != m_autoEffect)
        {
            m_autoEffect.Restore();
            m_autoEffect = null;
        }
    }

    // UI Focus
    public override void OnFocus()
    {
        // Regaining focus undoes the zero time scale set by Pause or OpenOptionFrame.
        Resume();
        UpdateDamageEffectUI();
        UpdateStatisticsFrame();
    }
    
    // UI Lost focus
    public override void OnLostFocus()
    {

    }

    
    public void Update()
    {
        // Back-key handling is ignored entirely while the global flag forbids it.
        if (GlobalData.IsAbleBackButton == false)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (UIManager.Instance.IsActivityIndicator == true)
                return;

            // When only one layer is open, Escape asks to leave the battle; otherwise it just
            // closes the topmost layer, such as a frame opened over the HUD.
            if (1 == UIManager.Instance.LayerCount)
            {
                Pause();
            }
            else
            {
                UIManager.Instance.CloseLastLayer();
            }
        }
    }

    public void Pause()
    {
        if (GlobalData.IsAbleBackButton == false)
        {
            return;
        }

        // Time stays frozen until OnFocus calls Resume, which restores
        // GlobalInitializer.TimeScale.
        Time.timeScale = 0.0f;

        // Only the yes callback is supplied. It sends a battle-end packet with isWin false, so
        // leaving here counts as a loss.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 512, 21, 14, (okButton, okDataBinder) =>
        {
            var packet = new PKT_MR_CS_PVP_EVENT_BATTLE_END();
            packet.isWin = false;
            // Runs after the server answers. If the colosseum is no longer open it does nothing;
            // otherwise it sets the Village transition and opens the loading frame.
            MRNetwork.GameServer.Enqueue(packet, () =>
            {
                if (false == SingleTon<ColosseumData>.Instance.IsOpen)
                    return;

                UILoading.NextTransition = "Village";
                UIManager.Instance.OpenLoadingFrame();
            });
        }, null, null);
    }

    public void OnApplicationPause(bool isPause)
    {
        // Only resuming (isPause false) leads to the prompt, and only when a single layer is open
        // and no activity indicator is shown.
        if (isPause == true)
        {
            return;
        }

        if (1 == UIManager.Instance.LayerCount && false == UIManager.Instance.IsActivityIndicator)
        {
            Pause();
        }
    }

    public void OpenOptionFrame()
    {
        UIManager.Instance.Open("OptionFrame", null, true);
        // Time is frozen after the frame opens; OnFocus restores it once the HUD regains focus.
        Time.timeScale = 0.0f;
    }

    public void ChangeStatistics()
    {
        // With no team there is nothing to change, and the saved type is left untouched.
        if (PlayData.MyTeam == null)
            return;

        // Flips between Damage and Heal. Any other saved value is kept, but it is still saved and
        // reapplied to the team.
        switch (LocalSaveData.Instance.statisticsType)
        {
            case StatisticsType.Damage:
                LocalSaveData.Instance.statisticsType = StatisticsType.Heal;
                break;
            case StatisticsType.Heal:
                LocalSaveData.Instance.statisticsType = StatisticsType.Damage;
                break;
        }

        LocalSaveData.Save();

        PlayData.MyTeam.ChangeStatistics(LocalSaveData.Instance.statisticsType);
    }

    public void ToggleControl()
    {
        // Control mode cannot change while auto play is on.
        if (LocalSaveData.Instance.isAutoPlay)
            return;

        if (ControlMode.Touch == LocalSaveData.Instance.controlMode)
        {
            LocalSaveData.Instance.controlMode = ControlMode.JoyPad;
        }
        else
        {
            LocalSaveData.Instance.controlMode = ControlMode.Touch;
        }

        LocalSaveData.Save();

        UpdateControlUI();
    }

    public void ToggleAuto()
    {
        // The flag is flipped and saved first, because UpdateControlAI and UpdateControlUI both
        // read the saved value.
        LocalSaveData.Instance.isAutoPlay = !LocalSaveData.Instance.isAutoPlay;
        LocalSaveData.Save();

        UpdateControlAI();
        UpdateControlUI();
    }

    void UpdateControlAI()
    {
        // With auto on, the leader's AI state restarts with no target. With auto off, the leader's
        // AI state manager is disabled. The target is cleared in both cases.
        if (LocalSaveData.Instance.isAutoPlay)
        {
            PlayData.MyTeam.Leader.TargetCharacter = null;
            PlayData.MyTeam.Leader.AIStateManager.ResetState();
        }
        else
        {
            PlayData.MyTeam.Leader.AIStateManager.enabled = false;
            PlayData.MyTeam.Leader.TargetCharacter = null;
        }
    }

    void OnChangeStatisticsEnemy(UIElement button, DataBinder dataBinder)
    {
        // Without an enemy team the toggle does nothing, and the stored type does not flip.
        if (PlayData.EnemyTeam == null)
            return;

        switch (m_enemyStatisticsType)
        {
            case StatisticsType.Damage:
                m_enemyStatisticsType = StatisticsType.Heal;
                break;
            case StatisticsType.Heal:
                m_enemyStatisticsType = StatisticsType.Damage;
                break;
        }

        PlayData.EnemyTeam.ChangeStatistics(m_enemyStatisticsType);
    }

    IEnumerator<CoroutinePhase> EnableCharacterAI()
    {
        // After six seconds it enables the statistics display and touch, then wakes the
        // characters.
        yield return Suspend.Do(6.0f);

        UpdateDamageEffectUI();
        UpdateStatisticsFrame();
        m_uiRoot.IsTouchable = true;

        // Every ally drops its target. Non-leaders always restart their AI, while the leader
        // follows the same auto or manual rule as UpdateControlAI.
        foreach (var character in PlayData.MyTeam.Characters)
        {
            character.TargetCharacter = null;

            if (PlayData.MyTeam.Leader == character)
            {
                if (LocalSaveData.Instance.isAutoPlay)
                {
                    PlayData.MyTeam.Leader.AIStateManager.ResetState();
                }
                else
                {
                    PlayData.MyTeam.Leader.AIStateManager.enabled = false;
                }
            }
            else
            {
                character.AIStateManager.ResetState();
            }
        }
        // Enemy characters always restart their AI, whatever the local auto setting.
        foreach (var character in PlayData.EnemyTeam.Characters)
        {
            character.TargetCharacter = null;
            character.AIStateManager.ResetState();
        }
    }

    IEnumerator<CoroutinePhase> EnableCardmonAI()
    {
        yield return Suspend.Do(5.0f);

        foreach (var cardmon in PlayData.MyTeam.Cardmons)
        {
            cardmon.TargetCharacter = null;
            // Tanker cardmons get the tanker AI, others the standard arena AI.
            if (cardmon.BattleType == MR.BattleType.Tanker)
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp_tanker");
            }
            else
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp");
            }
        }
        // Enemy cardmons get the same tanker or standard AI choice as the player's.
        foreach (var cardmon in PlayData.EnemyTeam.Cardmons)
        {
            cardmon.TargetCharacter = null;
            if (cardmon.BattleType == MR.BattleType.Tanker)
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp_tanker");
            }
            else
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp");
            }
        }
    }

    void UpdateControlUI()
    {
        // In auto mode the controls take their Touch look and both toggles take Auto, while the
        // player's statistics change button stays touchable.
        if (LocalSaveData.Instance.isAutoPlay)
        {
            m_joyStick.SetTransition("Touch");
            m_attackButton.SetTransition("Touch");

            m_statisticsFrame.SetTransition("Touch");

            m_skillButtons.ForEach((rhs) =>
            {
                rhs.SetTransition("Touch");
            });

            m_toggleAutoButton.SetTransition("Auto");
            m_toggleControlButton.SetTransition("Auto");

            m_statisticsFrame.SetTransition("Auto");
            m_changeStatisticsBtn.SetTransition("Touch");
            m_changeStatisticsBtn.IsTouchable = true;

            // The glow is created on first use at the auto button's hot spot and reused
            // afterwards. Clearing its particles restarts the glow each time auto is turned on.
            if (null == m_autoEffect)
            {
                m_autoEffect = EffectPlayer.Play("fx_ui_glow_autobutton_01", m_toggleAutoButton.HotSpot);
            }
            
            m_autoEffect.particleSystem.Clear(true);
            m_autoEffect.gameObject.SetActive(true);
        }
        else
        {
            // Leaving auto only hides the effect; OnDisableUI is what releases it.
            if (null != m_autoEffect)
            {
                m_autoEffect.gameObject.SetActive(false);
            }

            switch (LocalSaveData.Instance.controlMode)
            {
                case ControlMode.JoyPad:
                    // Joypad mode turns multi-touch on and makes the player's statistics change
                    // button untouchable; Touch mode reverses both settings.
                    TouchScreen.IsMultiTouch = true;

                    m_joyStick.SetTransition("Pad");
                    m_attackButton.SetTransition("Pad");

                    m_skillButtons.ForEach((rhs) =>
                    {
                        rhs.SetTransition("Pad");
                    });

                    m_toggleAutoButton.SetTransition("Pad");
                    m_toggleControlButton.SetTransition("Pad");

                    m_statisticsFrame.SetTransition("Pad");
                    m_changeStatisticsBtn.SetTransition("Pad");
                    m_changeStatisticsBtn.IsTouchable = false;
                    break;
                case ControlMode.Touch:
                    TouchScreen.IsMultiTouch = false;

                    m_joyStick.SetTransition("Touch");
                    m_attackButton.SetTransition("Touch");

                    m_skillButtons.ForEach((rhs) =>
                    {
                        rhs.SetTransition("Touch");
                    });

                    m_toggleAutoButton.SetTransition("Touch");
                    m_toggleControlButton.SetTransition("Touch");

                    m_statisticsFrame.SetTransition("Touch");
                    m_changeStatisticsBtn.SetTransition("Touch");
                    m_changeStatisticsBtn.IsTouchable = true;
                    break;
                // Any other control mode leaves the transitions and multi-touch as they were.
                default:
                    return;
            }
        }
    }

    void UpdateDamageEffectUI()
    {
    }

    void UpdateStatisticsFrame()
    {
        // One config flag shows or hides the statistics frames and change buttons of both teams
        // together.
        if (Config.IsShowStatistics)
        {
            m_statisticsFrame.IsActive = true;
            m_changeStatisticsBtn.IsActive = true;

            m_enemyStatisticsFrame.IsActive = true;
            m_enemyChangeStatisticsBtn.IsActive = true;
        }
        else
        {
            m_statisticsFrame.IsActive = false;
            m_changeStatisticsBtn.IsActive = false;

            m_enemyStatisticsFrame.IsActive = false;
            m_enemyChangeStatisticsBtn.IsActive = false;
        }
    }

    void Resume()
    {
        // Restores the configured global scale rather than 1, which undoes Pause and
        // OpenOptionFrame.
        Time.timeScale = GlobalInitializer.TimeScale;
    }
}
