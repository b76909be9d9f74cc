/*
 * Runs the in-dungeon heads-up display. On enable it lays out the control widgets for auto, joypad
 * or touch play and hides the boss HP bar. It also blocks touch for three seconds, then turns
 * input back on and applies the auto-play AI setting. The toggle handlers flip settings in
 * LocalSaveData, save them, and re-run UpdateControlAI and UpdateControlUI so that the widgets and
 * the leader AI follow the saved state. Update ticks an EP timer and sends the Escape key either
 * to the pause dialog or to closing the top UI layer; pausing sets Time.timeScale to zero, and
 * OnFocus puts it back.
 */
using Shared;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDungeonHUD : StateEventScript
{
    private UIRoot m_uiRoot;

    private UIElement m_joyStick;
    private UIElement m_attackButton;
    private UIElement m_toggleAutoButton;
    private UIElement m_toggleControlButton;
    private UIElement m_settingButton;
    private UIElement m_changeStatisticsBtn;
    private UIElement m_statisticsFrame;
    private UIElement m_bossHPBar;
    /// <summary>
    /// FindChildren fills this list in Awake with every element named "SkillBG", and each of them
    /// gets the same transition as the joystick and attack button.
    /// </summary>
    private List<UIElement> m_skillButtons = new List<UIElement>();

    /// <summary>
    /// Glow on the auto button. UpdateControlUI creates it the first time auto-play is shown;
    /// OnDisableUI restores it and sets it to null, so the next enable creates a fresh one.
    /// </summary>
    private Effect m_autoEffect;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_joyStick = m_uiRoot.FindChild("JoyStick");
        m_attackButton = m_uiRoot.FindChild("AttackButton");
        m_toggleAutoButton = m_uiRoot.FindChild("ToggleAutoButton");
        m_toggleControlButton = m_uiRoot.FindChild("ToggleControlButton");
        m_settingButton = m_uiRoot.FindChild("SettingButton");
        m_statisticsFrame = m_uiRoot.FindChild("StatisticsFrame");
        m_changeStatisticsBtn = m_uiRoot.FindChild("ChangeModeButton");
        m_bossHPBar = m_uiRoot.FindChild("BossHPBar");

        m_uiRoot.FindChildren("SkillBG", ref m_skillButtons);
    }

    public override void OnEnableUI()
    {
        UpdateControlUI();
        UpdateDamageEffectUI();
        UpdateStatisticsFrame();

        // Touch stays blocked until EnableTouch runs, and the leader AI is only set then, so
        // neither input nor the AI state changes during the first three seconds.
        m_uiRoot.IsTouchable = false;
        // Nothing in this class turns the boss bar back on.
        m_bossHPBar.IsActive = false;

        if (Config.IsShowChatting)
        {
            UIManager.Instance.Open("BattleChatFrame", null, false);
        }

        SingleTon<CoroutineManager>.Instance.Register(EnableTouch(), TimerType.Unity);
    }

    public override void OnDisableUI()
    {
        if (null != m_autoEffect)
        {
            // Clearing the reference after Restore makes UpdateControlUI play a new effect instead
            // of reusing the restored one.
            m_autoEffect.Restore();
            m_autoEffect = null;
        }
    }

    private IEnumerator<CoroutinePhase> EnableTouch()
    {
        // Waits 3.0 on the Unity timer before touch and the AI setting are applied.
        yield return Suspend.Do(3.0f);

        m_uiRoot.IsTouchable = true;

        // Runs only after the delay, so the leader's AI matches the saved auto-play flag from the
        // moment input opens.
        UpdateControlAI();
    }

    public override void OnFocus()
    {
        // Resets Time.timeScale to GlobalInitializer.TimeScale, which undoes the zero set by Pause
        // or OpenOptionFrame when the HUD gets focus back.
        Resume();

        UpdateDamageEffectUI();

        UpdateStatisticsFrame();

        // The chat frame is only synced to the setting while a game is being played.
        if (false == PlayData.IsPlaying)
        {
            return;
        }

        if (Config.IsShowChatting)
        {
            UIManager.Instance.Open("BattleChatFrame", null, false);
        }
        else
        {
            if (true == UIManager.Instance.IsOpen("BattleChatFrame"))
            {
                UIManager.Instance.Close("BattleChatFrame");
            }
        }
    }

    public override void OnLostFocus()
    {
    }

    public void OpenChatting()
    {
        UIManager.Instance.Open("ChatFrame", null, true);
    }

    public void ToggleAuto()
    {
        LocalSaveData.Instance.isAutoPlay = !LocalSaveData.Instance.isAutoPlay;
        LocalSaveData.Save();

        UpdateControlAI();

        UpdateControlUI();
    }

    public void OpenOptionFrame()
    {
        UIManager.Instance.Open("OptionFrame", null, true);

        // Time stays frozen until OnFocus calls Resume.
        Time.timeScale = 0.0f;
    }

    public void ToggleControl()
    {
        // Control mode can't change during auto-play, because the auto layout ignores it.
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

    public void ChangeStatistics()
    {
        if (null == PlayData.MyTeam)
        {
            return;
        }

        // Only Damage and Heal swap. Any other value is left as it is, but it is still saved and
        // passed to the team.
        switch (LocalSaveData.Instance.statisticsType)
        {
            case StatisticsType.Damage:
                {
                    LocalSaveData.Instance.statisticsType = StatisticsType.Heal;
                }
                break;
            case StatisticsType.Heal:
                {
                    LocalSaveData.Instance.statisticsType = StatisticsType.Damage;
                }
                break;
        }

        LocalSaveData.Save();

        PlayData.MyTeam.ChangeStatistics(LocalSaveData.Instance.statisticsType);
    }

    #region Utility
    /// <summary>
    /// Needs PlayData.MyTeam and its Leader to exist. With auto on, the target is cleared and the
    /// AI state machine is reset. With auto off, the AI component is disabled and the target is
    /// cleared, so the player drives the leader.
    /// </summary>
    private void UpdateControlAI()
    {
        if (true == LocalSaveData.Instance.isAutoPlay)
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

    private void UpdateDamageEffectUI()
    {

    }

    private void UpdateControlUI()
    {
        // In auto mode the combat widgets take "Touch" and the toggle buttons take "Auto". The
        // statistics frame gets "Touch" and then "Auto", so it ends in "Auto".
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

            if (null == m_autoEffect)
            {
                m_autoEffect = EffectPlayer.Play("fx_ui_glow_autobutton_01", m_toggleAutoButton.HotSpot);
            }

            // Clearing the particles, children included, before turning the effect on restarts the
            // glow each time instead of showing particles left over.
            m_autoEffect.particleSystem.Clear(true);
            m_autoEffect.gameObject.SetActive(true);
        }
        else
        {
            if (null != m_autoEffect)
            {
                m_autoEffect.gameObject.SetActive(false);
            }

            switch (LocalSaveData.Instance.controlMode)
            {
                case ControlMode.JoyPad:
                    {
                        // Joypad mode turns on multi-touch so the stick and the buttons can be
                        // pressed at once; touch mode turns it off.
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
                        // The statistics switch can't be touched in pad mode; the auto and touch
                        // layouts allow it.
                        m_changeStatisticsBtn.IsTouchable = false;
                    }
                    break;
                case ControlMode.Touch:
                    {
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
                    }
                    break;
            }
        }
    }

    private void UpdateStatisticsFrame()
    {
        // One config flag controls both the statistics frame and its switch button, so the two are
        // always shown or hidden together.
        if (true == Config.IsShowStatistics)
        {
            m_statisticsFrame.IsActive = true;
            m_changeStatisticsBtn.IsActive = true;
        }
        else
        {
            m_statisticsFrame.IsActive = false;
            m_changeStatisticsBtn.IsActive = false;
        }
    }
    #endregion

    private float m_deltaTime;
    private const float EPUpdateDelayTime = 0.5f;

    public void Update()
    {
        // The countdown starts at zero, so the first frame calls UpdateEPTime at once and then
        // every 0.5 seconds after. Time.deltaTime is scaled, so with timeScale at zero the
        // countdown stops while the game is paused.
        m_deltaTime -= Time.deltaTime;
        if (0.0f >= m_deltaTime)
        {
            m_deltaTime = EPUpdateDelayTime;
            SingleTon<UserData>.Instance.UpdateEPTime();
        }

        if (false == GlobalData.IsAbleBackButton)
        {
            return;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (true == UIManager.Instance.IsActivityIndicator)
            {
                return;
            }

            // If only one layer is open, Escape opens the pause dialog; otherwise it closes the
            // topmost layer.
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
        if (false == GlobalData.IsAbleBackButton)
        {
            return;
        }

        // Time is frozen before the dialog opens; only Resume in OnFocus undoes it.
        Time.timeScale = 0.0f;

        // The yes button is wired to GoToVillage.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 345, 21, 14, GoToVillage);
    }

    private void Resume()
    {
        Time.timeScale = GlobalInitializer.TimeScale;
    }

    private void GoToVillage(UIElement button, Shared.Data.DataBinder dataBinder)
    {
        // Sets the scene the loading frame moves to, then opens it.
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }

    public void OnApplicationPause(bool isPause)
    {
        // A true argument means the app is going into the background and nothing is done. On
        // return, the pause dialog opens if only one layer is open and no activity indicator is
        // showing.
        if (isPause)
        {
            return;
        }

        if (1 == UIManager.Instance.LayerCount && false == UIManager.Instance.IsActivityIndicator)
        {
            Pause();
        }
    }
}
