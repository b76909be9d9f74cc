/*
 * Drives the PvP battle HUD. Awake finds the player's controls and statistics panel, plus the
 * statistics panel in the enemy frame. On enable it lays out the controls for the saved auto,
 * touch or joypad setting and blocks touch. It then starts two delayed coroutines that hand both
 * teams' leaders and cardmons to AI. Setting changes are written to LocalSaveData, saved, and then
 * read back to update the leader's AI and the control transitions. Escape, returning to the app
 * and the option frame all stop time with Time.timeScale = 0, and OnFocus restores the scale from
 * GlobalInitializer.
 */
using MR;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Input;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using System.Collections.Generic;

using UnityEngine;

public class UIDeckPvpHUD : StateEventScript
{
	private UIRoot m_uiRoot;
	private UIRoot m_enemyUIRoot;

	// 간트 정보
	private UIElement m_characterInfo;
	// 플레이 정보
	private UIElement m_playInfo;

	// 아군 통계
	private UIElement m_statisticsFrame;
	// 적군 통계
	private UIElement m_enemyStatisticsFrame;

	// 아군 통계 바꾸기 버턴
	private UIElement m_changeStatisticsBtn;

	// 적군 통계 바꾸기 버턴
	private SharedEngine.UI.Button m_enemyChangeStatisticsBtn;

	// 설정 버턴
	private UIElement m_settingButton;

	// 조이스틱 UIElement
	private UIElement m_joyStick;

	// 공격 버턴
	private UIElement m_attackButton;
	// 스킬 버턴
	private List<UIElement> m_skillButtons = new List<UIElement>();
	// 자동 토글 버턴
	private UIElement m_toggleAutoButton;
	// 조종 토글 버턴
	private UIElement m_toggleControlButton;

	/// <summary>
	/// Glow on the auto button, created on the first auto layout and reused after that. It is
	/// hidden in manual layouts and restored and cleared on disable, so the next enable plays a new
	/// one.
	/// </summary>
	private Effect m_autoEffect;

	// 적군 통계 보기 모드
	StatisticsType m_enemyStatisticsType;

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();

		m_characterInfo = m_uiRoot.FindChild("CharacterInfo");
		m_playInfo = m_uiRoot.FindChild("PlayInfo");

		m_statisticsFrame = m_uiRoot.FindChild("StatisticsFrame");

		m_changeStatisticsBtn = m_uiRoot.FindChild("ChangeModeButton");

		m_settingButton = m_uiRoot.FindChild("SettingButton");

		m_joyStick = m_uiRoot.FindChild("JoyStick");

		m_attackButton = m_uiRoot.FindChild("AttackButton");
		m_toggleAutoButton = m_uiRoot.FindChild("ToggleAutoButton");
		m_toggleControlButton = m_uiRoot.FindChild("ToggleControlButton");

		// Collects the SkillBG children into the list that UpdateControlUI uses for skill button
		// transitions.
		m_uiRoot.FindChildren("SkillBG", ref m_skillButtons);

		// The enemy frame is found by name through UIManager, so DeckPvpEnemyFrame must already
		// exist when Awake runs.
		m_enemyUIRoot = UIManager.Instance.Find("DeckPvpEnemyFrame");
		m_enemyStatisticsFrame = m_enemyUIRoot.FindChild("StatisticsFrame");
		m_enemyChangeStatisticsBtn = m_enemyUIRoot.FindChild<SharedEngine.UI.Button>("ChangeModeButton");
		// Only the enemy change button gets its callback assigned in code here.
		m_enemyChangeStatisticsBtn.ButtonCallback = OnChangeStatisticsEnemy;

	}

	public override void OnEnableUI()
	{
		UpdateControlUI();
		UpdateDamageEffectUI();
		UpdateStatisticsFrame();

		// Touch stays blocked until EnableCharacterAI turns it back on after its 3 second wait.
		m_uiRoot.IsTouchable = false;

		// Both coroutines run on the Unity timer. Cardmons get AI after 2 seconds, one second
		// before the leaders and touch.
		SingleTon<CoroutineManager>.Instance.Register(EnableCharacterAI(), TimerType.Unity);
		SingleTon<CoroutineManager>.Instance.Register(EnableCardmonAI(), TimerType.Unity);
	}

	public override void OnDisableUI()
	{
		if (null != m_autoEffect)
		{
			m_autoEffect.Restore();
			m_autoEffect = null;
		}
	}

	public override void OnFocus()
	{
		// Restores the time scale that Pause or OpenOptionFrame set to 0 when this frame regains
		// focus.
		Resume();

		UpdateDamageEffectUI();
		UpdateStatisticsFrame();
	}

	public override void OnLostFocus()
	{
	}

	public void Update()
	{
		if (false == GlobalData.IsAbleBackButton)
			return;

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape is ignored while an activity indicator is showing.
			if (UIManager.Instance.IsActivityIndicator)
				return;

			// With only this HUD's layer open, escape opens the pause box. Otherwise it closes the
			// top layer, such as the option frame.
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

	/// <summary>
	/// PvpBattleFrame을 pause
	/// </summary>

	public void Pause()
	{
		if (false == GlobalData.IsAbleBackButton)
			return;

		// Game time stops before the yes/no box opens. The first choice goes to the village, and
		// no callback is passed for the other choice.
		Time.timeScale = 0;
		UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 473, 21, 14, GoToVillage, null);
	}

	public void OnApplicationPause(bool isPause)
	{
		// Only the resume side is handled: coming back to the app while only this HUD is open and
		// no indicator is showing opens the pause box.
		if (isPause)
			return;

		if (1 == UIManager.Instance.LayerCount && false == UIManager.Instance.IsActivityIndicator)
		{
			Pause();
		}
	}

	/// <summary>
	/// 설정 프레임 열기
	/// </summary>
	public void OpenOptionFrame()
	{
		UIManager.Instance.Open("OptionFrame", null, true);
		// Time is stopped after the frame opens, so the option frame runs at a time scale of 0.
		Time.timeScale = 0f;
	}

	/// <summary>
	/// 아군 통계 바꾸기 버튼
	/// </summary>
	public void ChangeStatistics()
	{
		if (null == PlayData.MyTeam)
			return;

		// Flips between Damage and Heal. Any other stored type stays as it is but is still saved
		// and applied to the team.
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

	/// <summary>
	/// 조종 토글 버튼
	/// </summary>
	public void ToggleControl()
	{
		// Control mode is locked while auto play is on, and UpdateControlUI shows the auto layout
		// in that case anyway.
		if (true == LocalSaveData.Instance.isAutoPlay)
			return;

		if (ControlMode.Touch == LocalSaveData.Instance.controlMode)
			LocalSaveData.Instance.controlMode = ControlMode.JoyPad;
		else
			LocalSaveData.Instance.controlMode = ControlMode.Touch;

		LocalSaveData.Save();
		UpdateControlUI();
	}

	/// <summary>
	/// 자동 토글 버튼
	/// </summary>
	public void ToggleAuto()
	{
		// The flag is saved first, because UpdateControlAI and UpdateControlUI both read it back
		// from LocalSaveData.
		LocalSaveData.Instance.isAutoPlay = !LocalSaveData.Instance.isAutoPlay;
		LocalSaveData.Save();
		UpdateControlAI();
		UpdateControlUI();
	}

	void UpdateControlAI()
	{
		if (LocalSaveData.Instance.isAutoPlay)
		{
			// Auto on clears the leader's target and resets its AI state. Auto off disables the AI
			// so the player steers the leader.
			PlayData.MyTeam.Leader.TargetCharacter = null;
			PlayData.MyTeam.Leader.AIStateManager.ResetState();
		}
		else
		{
			PlayData.MyTeam.Leader.AIStateManager.enabled = false;
			PlayData.MyTeam.Leader.TargetCharacter = null;
		}
	}

	/// <summary>
	/// 상대방 스테틱스
	/// </summary>

	void OnChangeStatisticsEnemy(UIElement button, DataBinder dataBinder)
	{
		if (null == PlayData.EnemyTeam)
			return;

		// The enemy mode is kept only in this field and starts from the field default each time
		// the component is created. It is never saved.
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

	System.Collections.Generic.IEnumerator<CoroutinePhase> EnableCharacterAI()
	{
		// After 3 seconds touch is enabled and both leaders lose their targets. Both teams must be
		// set by then.
		yield return Suspend.Do(3f);
		m_uiRoot.IsTouchable = true;
		PlayData.MyTeam.Leader.TargetCharacter = null;

		if (true == LocalSaveData.Instance.isAutoPlay)
		{
			PlayData.MyTeam.Leader.AIStateManager.ResetState();
		}
		else
		{
			PlayData.MyTeam.Leader.AIStateManager.enabled = false;
		}

		PlayData.EnemyTeam.Leader.TargetCharacter = null;
		// The enemy leader's AI is always reset, whatever the local auto setting is.
		PlayData.EnemyTeam.Leader.AIStateManager.ResetState();
	}

	System.Collections.Generic.IEnumerator<CoroutinePhase> EnableCardmonAI()
	{
		// After 2 seconds each cardmon on both teams loses its target and gets a PvP AI that
		// depends on its battle type: the tanker AI for Tanker, the general one otherwise.
		yield return Suspend.Do(2f);

		foreach (Cardmon cardmon in PlayData.MyTeam.Cardmons)
		{
			cardmon.TargetCharacter = null;

			if (BattleType.Tanker == cardmon.BattleType)
			{
				cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp_tanker");
			}
			else
			{
				cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp");
			}
		}

		foreach (Cardmon cardmon in PlayData.EnemyTeam.Cardmons)
		{
			cardmon.TargetCharacter = null;

			if (BattleType.Tanker == cardmon.BattleType)
			{
				cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp_tanker");
			}
			else
			{
				cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp");
			}
		}
	}

	/// <summary>
	/// 컨트롤 UI 갱신
	/// </summary>

	private void UpdateControlUI()
	{
		// In the auto layout most controls take Touch. The statistics frame gets Touch and then
		// Auto, so Auto is applied last, and the change button stays touchable.
		if (true == LocalSaveData.Instance.isAutoPlay)
		{
			m_joyStick.SetTransition("Touch");

			m_attackButton.SetTransition("Touch");

			m_statisticsFrame.SetTransition("Touch");

			m_skillButtons.ForEach(rhs => rhs.SetTransition("Touch"));

			m_toggleAutoButton.SetTransition("Auto");
			m_toggleControlButton.SetTransition("Auto");

			m_statisticsFrame.SetTransition("Auto");

			m_changeStatisticsBtn.SetTransition("Touch");
			m_changeStatisticsBtn.IsTouchable = true;

			// The effect is created only once. Its old particles are cleared before it is shown
			// again.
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
				// The joypad layout turns multitouch on and makes the statistics change button
				// untouchable. The touch layout turns multitouch off and makes the button
				// touchable again.
				TouchScreen.IsMultiTouch = true;
				m_joyStick.SetTransition("Pad");

				m_attackButton.SetTransition("Pad");

				m_skillButtons.ForEach(rhs => rhs.SetTransition("Pad"));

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

				m_skillButtons.ForEach(rhs => rhs.SetTransition("Touch"));

				m_toggleAutoButton.SetTransition("Touch");
				m_toggleControlButton.SetTransition("Touch");

				m_statisticsFrame.SetTransition("Touch");

				m_changeStatisticsBtn.SetTransition("Touch");
				m_changeStatisticsBtn.IsTouchable = true;

				break;
			}
		}
	}

	/// <summary>
	/// Damage 연출 갱신
	/// </summary>
	private void UpdateDamageEffectUI()
	{
	}

	/// <summary>
	/// 스테이터스 보기 갱신
	/// </summary>
	private void UpdateStatisticsFrame()
	{
		// A single config flag shows or hides both teams' statistics frames and change buttons
		// together.
		if (true == Config.IsShowStatistics)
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

	/// <summary>
	/// 게임 재개
	/// </summary>
	private void Resume()
	{
		Time.timeScale = GlobalInitializer.TimeScale;
	}

	/// <summary>
	/// 마을로 이동
	/// </summary>

	private void GoToVillage(UIElement button, DataBinder dataBinder)
	{
		// Sets the loading frame's next transition to Village before the loading frame opens.
		UILoading.NextTransition = "Village";
		UIManager.Instance.OpenLoadingFrame();
	}
}
