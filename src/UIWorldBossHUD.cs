/*
 * Drives the world boss battle HUD: it caches its child elements on Awake and switches them
 * between joypad and touch layouts from the saved control mode. It also shows or hides the
 * statistics panel and toggles the team's cardmons between following and idling. Escape, the pause
 * call and app resume each stop time and open a yes/no box whose callback sends the player to the
 * village. When focus returns to the HUD, the time scale is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.States;
using Shared.Data;

public class UIWorldBossHUD : StateEventScript
{
	/// <summary>
	/// Filled in Awake with every child named "SkillBG", so the layout switch reaches all skill
	/// buttons at once.
	/// </summary>
	private List<UIElement> m_skillButtons = new List<UIElement>();

	#region Control
	private UIRoot m_uiRoot;
	private UIElement m_joyStick;
	private UIElement m_attackButton;
	private UIElement m_toggleControlButton;
	private UIElement m_statisticsFrame;
	private UIElement m_changeStatisticsBtn;
	private UIElement m_settingButton;

	private bool m_isFollow = false;
	private Button m_followButton;
	private DataSource<ImageCompositor> m_followIconImage = new DataSource<ImageCompositor>(null, "FollowIconImage");
	#endregion Cotrol

	#region UIBinding
	private UIElement m_characterInfo;
	private UIElement m_playInfo;
	private ImageBox m_followImage;
	#endregion UIBinding

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
		m_joyStick = m_uiRoot.FindChild("JoyStick");
		m_attackButton = m_uiRoot.FindChild("AttackButton");
		m_characterInfo = m_uiRoot.FindChild("CharacterInfo");
		m_playInfo = m_uiRoot.FindChild("PlayInfo");
		m_statisticsFrame = m_uiRoot.FindChild("StatisticsFrame");
		m_changeStatisticsBtn = m_uiRoot.FindChild("ChangeModeButton");
		m_settingButton = m_uiRoot.FindChild("SettingButton");
		m_toggleControlButton = m_uiRoot.FindChild("ToggleControlButton");
		m_followImage = m_uiRoot.FindChild<ImageBox>("FollowIconImage");
		m_followButton = m_uiRoot.FindChild<Button>("Follow");

		m_uiRoot.FindChildren("SkillBG", ref m_skillButtons);

		m_followButton.ButtonCallback = OnTouchFollow;
	}

	public override void OnEnableUI()
	{
		m_followImage.DataBinder = m_followIconImage.SelfDataBinder;

		UpdateControlUI();
		UpdateDamageEffectUI();
		UpdateStatisticsFrame();

		// Touch is blocked for two seconds after the HUD opens and is re-enabled by the
		// EnableTouch coroutine.
		m_uiRoot.IsTouchable = false;
		CoroutineManager.Instance.Register(EnableTouch(), TimerType.Unity);

		// The follow state resets to off on each opening and the icon is redrawn to match; the
		// cardmons' AI state is not changed here.
		m_isFollow = false;
		SetFollowIconImage();
	}

	public override void OnDisableUI()
	{
	}

	public override void OnFocus()
	{
		// Undoes the zero time scale set by OpenOptionFrame and Pause once the HUD regains focus.
		Time.timeScale = SharedEngine.Game.GlobalInitializer.TimeScale;

		UpdateDamageEffectUI();
		UpdateStatisticsFrame();
	}

	public override void OnLostFocus()
	{
	}

	public void OpenOptionFrame()
	{
		UIManager.Instance.Open("OptionFrame", null, true);
		Time.timeScale = 0f;
	}

	/// <summary>
	/// The choice is saved to local data before the layout is refreshed.
	/// </summary>
	public void ToggleControl()
	{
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

	IEnumerator<CoroutinePhase> EnableTouch()
	{
		yield return Suspend.Do(2f);

		m_uiRoot.IsTouchable = true;
	}

	void UpdateControlUI()
	{
		ControlMode controlMode = LocalSaveData.Instance.controlMode;

		switch (controlMode)
		{
			case ControlMode.JoyPad:
				SharedEngine.Input.TouchScreen.IsMultiTouch = true;
				m_joyStick.SetTransition("Pad");
				m_attackButton.SetTransition("Pad");
				m_skillButtons.ForEach(rhs => rhs.SetTransition("Pad"));
				m_toggleControlButton.SetTransition("Pad");
				m_followButton.SetTransition("Pad");
				m_statisticsFrame.SetTransition("Pad");
				m_changeStatisticsBtn.SetTransition("Pad");
				// In the joypad layout the statistics switch button cannot be tapped.
				m_changeStatisticsBtn.IsTouchable = false;
				break;
			case ControlMode.Touch:
				SharedEngine.Input.TouchScreen.IsMultiTouch = true;
				m_joyStick.SetTransition("Touch");
				m_attackButton.SetTransition("Touch");
				m_skillButtons.ForEach(rhs=>rhs.SetTransition("Touch"));
				m_toggleControlButton.SetTransition("Touch");
				m_followButton.SetTransition("Touch");
				m_statisticsFrame.SetTransition("Touch");
				m_changeStatisticsBtn.SetTransition("Touch");
				m_changeStatisticsBtn.IsTouchable = true;
				break;
		}
	}
	void UpdateDamageEffectUI()
	{
	}

	private void UpdateStatisticsFrame()
	{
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
	/// Flips between Damage and Heal, saves the choice and pushes it to the team; it does nothing
	/// when there is no team.
	/// </summary>
	public void ChangeStatistics()
	{
		if (null == PlayData.MyTeam)
			return;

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

	#region Pause
	/// <summary>
	/// With only one UI layer open, Escape asks whether to leave; otherwise it closes the top
	/// layer. It is ignored while back is disabled or an activity indicator shows.
	/// </summary>
	public void Update()
	{
		if (!GlobalData.IsAbleBackButton)
			return;

		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (SharedEngine.UI.UIManager.Instance.IsActivityIndicator)
				return;

			if (1 == SharedEngine.UI.UIManager.Instance.LayerCount)
			{
				Pause();
			}
			else
			{
				SharedEngine.UI.UIManager.Instance.CloseLastLayer();
			}
		}
	}

	public void Pause()
	{
		if (!GlobalData.IsAbleBackButton)
			return;

		Time.timeScale = 0f;
		// Time stops before the box opens; GoToVillage is its callback.
		SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 474, 21, 14, GoToVillage);
	}

	void GoToVillage(UIElement button, DataBinder dataBinder)
	{
		UILoading.NextTransition = "Village";
		UIManager.Instance.OpenLoadingFrame();
	}

	/// <summary>
	/// Only on resume (isPause false) and with nothing else open does returning to the app bring up
	/// the pause box.
	/// </summary>
	public void OnApplicationPause(bool isPause)
	{
		if (isPause)
			return;

		if (1 == SharedEngine.UI.UIManager.Instance.LayerCount && false == SharedEngine.UI.UIManager.Instance.IsActivityIndicator)
		{
			Pause();
		}
	}

	/// <summary>
	/// The toggled state becomes an AI transition, Follow or Idle, applied to every cardmon of the
	/// player's team.
	/// </summary>
	public void OnTouchFollow(UIElement button, DataBinder dataBinder)
	{
		m_isFollow = !m_isFollow;
		string aiState = m_isFollow ? "Follow" : "Idle";
			PlayData.MyTeam.Cardmons.ForEach(rhs => rhs.AIStateManager.SetTransition(aiState));

		SetFollowIconImage();
	}

	private void SetFollowIconImage()
	{
		// The icon shows attack while following and follow otherwise.
		string imageCompositorKey = m_isFollow ? "mp_ui_button_attack01" : "mp_ui_button_follow01";
		m_followIconImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(imageCompositorKey);
	}
	#endregion
}
