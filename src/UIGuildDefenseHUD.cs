/*
 * Runs the guild defense battle HUD. It switches the joystick, attack, skill, auto, control and
 * statistics widgets between auto, joypad and touch layouts, based on LocalSaveData. Every toggle
 * saves LocalSaveData before it refreshes the AI and the UI. On enable, touch input is blocked,
 * and a coroutine re-enables it after a 3.0 suspend, then applies the auto or manual AI state to
 * the team leader. Time.timeScale is shared state. The option frame and the pause prompt set it to
 * 0, and OnFocus restores it to GlobalInitializer.TimeScale. Esc and returning from the background
 * both lead to Pause when the HUD is the only layer.
 */
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

using UnityEngine;

/// <summary>
/// 게임정책
/// Esc : 일시정지
/// </summary>
public class UIGuildDefenseHUD : StateEventScript
{
	//Unity 리소스에서 초기화
	private UIRoot m_uiRoot;
	private UIElement m_joyStick;
	private UIElement m_attackButton;
	private UIElement m_toggleAutoButton;
	private UIElement m_toggleControlButton;
	private UIElement m_settingButton;
	private UIElement m_changeStatisticsBtn;
	private UIElement m_statisticsFrame;
	
	private Effect m_autoEffect;
	
	/// <summary>
	/// Awake fills this with every child named "SkillBG", and UpdateControlUI switches them as a
	/// group.
	/// </summary>
	private List<UIElement> m_skillButtons = new List<UIElement>();
	
	public void Awake()
	{
		m_uiRoot				= GetComponent<UIRoot>();
		m_joyStick				= m_uiRoot.FindChild("JoyStick");
		m_attackButton			= m_uiRoot.FindChild("AttackButton");
		m_toggleAutoButton		= m_uiRoot.FindChild("ToggleAutoButton");
		m_toggleControlButton	= m_uiRoot.FindChild("ToggleControlButton");
		m_settingButton			= m_uiRoot.FindChild("SettingButton");
		m_statisticsFrame		= m_uiRoot.FindChild("StatisticsFrame");
		m_changeStatisticsBtn	= m_uiRoot.FindChild("ChangeModeButton");
		m_uiRoot.FindChildren<UIElement>("SkillBG", ref m_skillButtons);
	}
	
	public override void OnEnableUI()
	{
		// Layout and statistics visibility are applied right away. The leader's AI is only updated
		// after the touch block ends.
		UpdateControlUI();
		UpdateDamageEffectUI();
		UpdateStatisticsFrame();
		
		// 입력 막기
		m_uiRoot.IsTouchable = false;
		// While this coroutine waits, the whole HUD stays untouchable, and the auto or manual AI
		// state is not applied.
		SingleTon<CoroutineManager>.Instance.Register(EnableTouch(), TimerType.Unity, true);
	}
	
	public override void OnDisableUI()
	{
	}
	
	public override void OnFocus()
	{
		// Regaining focus always restores the time scale, which undoes the freeze set by
		// OpenOptionFrame or Pause.
		Resume();
		UpdateDamageEffectUI();
		UpdateStatisticsFrame();

		// The battle chat frame is opened or closed only while a game is being played.
		if (false == PlayData.IsPlaying)
			return;

		if (Config.IsShowChatting)
			UIManager.Instance.Open("BattleChatFrame", null, false);
		else
		{
			if (UIManager.Instance.IsOpen("BattleChatFrame"))
				UIManager.Instance.Close("BattleChatFrame");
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
		// The new auto setting is saved before the AI and the widgets are refreshed from it.
		LocalSaveData.Instance.isAutoPlay = !LocalSaveData.Instance.isAutoPlay;
		LocalSaveData.Save();
		UpdateControlAI();
		UpdateControlUI();
	}
	
	public void OpenOptionFrame()
	{
		UIManager.Instance.Open("OptionFrame", null, true);
		// The game stays frozen until this HUD regains focus and Resume runs.
		Time.timeScale = 0.0f;
	}

	public void ToggleControl()
	{
		// The control mode cannot change during auto-play. In that case the auto layout ignores
		// controlMode anyway.
		if (LocalSaveData.Instance.isAutoPlay)
			return;

		if (ControlMode.Touch == LocalSaveData.Instance.controlMode)
			LocalSaveData.Instance.controlMode = ControlMode.JoyPad;
		else
			LocalSaveData.Instance.controlMode = ControlMode.Touch;

		LocalSaveData.Save();
		UpdateControlUI();
	}
	
	public void ChangeStatistics()
	{
		if (null == PlayData.MyTeam)
			return;

		// The statistics type cycles between Damage and Heal. Any other value is left as it is,
		// but it is still saved and passed to the team.
		switch (LocalSaveData.Instance.statisticsType)
		{
		case StatisticsType.Damage:
			{
				LocalSaveData.Instance.statisticsType = StatisticsType.Heal;
			}break;
		case StatisticsType.Heal:
			{
				LocalSaveData.Instance.statisticsType = StatisticsType.Damage;
			}break;		
		}

		LocalSaveData.Save();
		PlayData.MyTeam.ChangeStatistics(LocalSaveData.Instance.statisticsType);
	}
	
	IEnumerator<CoroutinePhase> EnableTouch()
	{
		yield return Suspend.Do(3.0f);
		m_uiRoot.IsTouchable = true;
		// The AI state is first applied here, after input is unblocked.
		UpdateControlAI();
	}
	
	void UpdateControlAI()
	{
		// In auto mode the target is cleared and the AI state is reset. In manual mode the AI
		// component is disabled, and the target is cleared so nothing stale is chased.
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
	
	void UpdateDamageEffectUI()
	{
	}
	
	void UpdateControlUI()
	{
		if (LocalSaveData.Instance.isAutoPlay)
		{
			m_joyStick.SetTransition("Touch");
			m_attackButton.SetTransition("Touch");
			m_statisticsFrame.SetTransition("Touch");
			m_skillButtons.ForEach(q => q.SetTransition("Touch"));
			m_toggleAutoButton.SetTransition("Auto");
			m_toggleControlButton.SetTransition("Auto");
			m_statisticsFrame.SetTransition("Auto");
			m_changeStatisticsBtn.SetTransition("Touch");
			m_changeStatisticsBtn.IsTouchable = true;

			// The glow effect is created once and reused. Clear restarts its particles each time
			// auto mode is shown.
			if (null == m_autoEffect)
				m_autoEffect = EffectPlayer.Play("fx_ui_glow_autobutton_01", m_toggleAutoButton.HotSpot);

			m_autoEffect.particleSystem.Clear(true);
			m_autoEffect.gameObject.SetActive(true);
		}
		else
		{
			if (null != m_autoEffect)
				m_autoEffect.gameObject.SetActive(false);

			switch (LocalSaveData.Instance.controlMode)
			{
			case ControlMode.JoyPad:
				{
					// Multi-touch is enabled only in joypad mode and turned off in touch mode.
					TouchScreen.IsMultiTouch = true;
					m_joyStick.SetTransition("Pad");
					m_attackButton.SetTransition("Pad");
					m_skillButtons.ForEach(q => q.SetTransition("Pad"));
					m_toggleAutoButton.SetTransition("Pad");
					m_toggleControlButton.SetTransition("Pad");
					m_statisticsFrame.SetTransition("Pad");
					m_changeStatisticsBtn.SetTransition("Pad");
					// The statistics-change button ignores touches in joypad mode only.
					m_changeStatisticsBtn.IsTouchable = false;
				}break;
			case ControlMode.Touch:
				{
					TouchScreen.IsMultiTouch = false;
					m_joyStick.SetTransition("Touch");
					m_attackButton.SetTransition("Touch");
					m_skillButtons.ForEach(q => q.SetTransition("Touch"));
					m_toggleAutoButton.SetTransition("Touch");
					m_toggleControlButton.SetTransition("Touch");
					m_statisticsFrame.SetTransition("Touch");
					m_changeStatisticsBtn.SetTransition("Touch");
					m_changeStatisticsBtn.IsTouchable = true;
				}break;
			}
		}
	}
	
	void UpdateStatisticsFrame()
	{
		// The statistics frame and its change button are always shown or hidden together.
		if (Config.IsShowStatistics)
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
	
	/// <summary>
	/// Esc키, 일시정지.
	/// </summary>
	public void Update()
	{
		// All Esc handling is skipped while GlobalData.IsAbleBackButton is false.
		if (false == GlobalData.IsAbleBackButton)
			return ;

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// 액티비티 인디케이터가 Open되어 있는 중이면 Esc 키 감도 못하게 처리
			if (UIManager.Instance.IsActivityIndicator)
				return;
		
			//마지막 UI만 열려있어야 함.
			if (1 == UIManager.Instance.LayerCount)
				Pause();
			else
				UIManager.Instance.CloseLastLayer();
		}
	}
	
	/// <summary>
	/// 일시정지.
	/// </summary>
	public void Pause()
	{
		if (false == GlobalData.IsAbleBackButton)
			return;

		// The game freezes before the prompt opens. Its confirm action, GoToVillage, loads the
		// village.
		Time.timeScale = 0.0f;
		UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 345, 21, 14, GoToVillage, null, null);
	}
	
	/// <summary>
	/// 일시정지해제.
	/// </summary>
	private void Resume()
	{
		// This restores the configured time scale, which is not necessarily 1.
		Time.timeScale = GlobalInitializer.TimeScale;
	}
	
	private void GameOver(UIElement button, DataBinder dataBinder)
	{
		
	}
	
	private void GoToVillage(UIElement button, DataBinder dataBinder)
	{
		// The target transition is set before the loading frame opens.
		UILoading.NextTransition = "Village";
		UIManager.Instance.OpenLoadingFrame();
	}
	
	public void OnApplicationPause(bool isPause)
	{
		// This only reacts when the app returns to the foreground. It auto-pauses if just the HUD
		// is open and no activity indicator is showing.
		if (true == isPause)
			return;
		
		if (1 == UIManager.Instance.LayerCount
			&& false == UIManager.Instance.IsActivityIndicator)
		{
			Pause();
		}
	}
}
