/*
 * Animates the world boss result screen. On open it binds four text sources and counts the clear
 * time up. It then chains into a score count-up, followed by reveals of the total score and the
 * battle count. The running coroutine is kept in a static field so that leaving for the village
 * can cancel it.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.States;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWorldBossResult : StateEventScript
{
	/// <summary>
	/// Holds whichever stage is running; UpdateClearTime replaces it with UpdateScore when it hands
	/// over.
	/// </summary>
	private static CoroutineCommand s_coroutine;

	private UIRoot m_uiRoot;
	private Shared.Data.DataBinder m_dataBinder;
	
	DataSource<string> m_totalScore = new DataSource<string>("");
	DataSource<string> m_score = new DataSource<string>("");
	DataSource<string> m_battleCount = new DataSource<string>("");
	DataSource<string> m_time = new DataSource<string>("");

	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new Shared.Data.DataBinder();
				m_dataBinder.SetDelegator("BattleCountTextString", m_battleCount.Delegator);
				m_dataBinder.SetDelegator("ProgressTimeString", m_time.Delegator);
				m_dataBinder.SetDelegator("TotalScoreTextString", m_totalScore.Delegator);
				m_dataBinder.SetDelegator("ScoreTextString", m_score.Delegator);
			}
			return m_dataBinder;
		}
	}

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
	}

	public override void OnEnableUI()
	{
		m_uiRoot.DataBinder = DataBinder;
		
		s_coroutine = CoroutineManager.Instance.Register(UpdateClearTime(), TimerType.Unity);
	}

	/// <summary>
	/// Blanks every field so the next opening starts empty.
	/// </summary>
	public override void OnDisableUI()
	{
		m_totalScore.Data = string.Empty;
		m_score.Data = string.Empty;
		m_battleCount.Data = string.Empty;
		m_time.Data = string.Empty;
	}

	public override void OnFocus() { }
	public override void OnLostFocus() { }

	public void GoToVillage()
	{
		if (null != s_coroutine)
		{
			CoroutineManager.Instance.Unregister(s_coroutine);
			s_coroutine = null;
		}

		UILoading.NextTransition = "Village";
		UIManager.Instance.OpenLoadingFrame();
	}

	/// <summary>
	/// Counts up in 3-second steps every 0.01s to the shown time, which is the smaller of the time
	/// limit and the clear time, rounded up. A 95.2s clear becomes 96: steps run 3, 6 ... 96 and
	/// show 01:36. A 97s clear overshoots to 99 (01:39) before the final line sets 01:37.
	/// </summary>
	IEnumerator<CoroutinePhase> UpdateClearTime()
	{
		float time = MRSettingTable.WorldBossTime;
		float delta = 0f;

		//  실제 클리어 시간이 더 적을 경우 클리어 시간으로 맞춰준다.
		time = Mathf.Min(time, PlayData.ClearTime);
		time = Mathf.CeilToInt(time);
		while (delta < time)
		{
			delta += 3f;
			int minute = (int)delta / 60;
			int second = (int)delta % 60;
			m_time.Data = string.Format("{0:00}:{1:00}", minute, second);
			yield return Suspend.Do(0.01f);
		}
		m_time.Data = string.Format("{0:00}:{1:00}", (int)time / 60, (int)time % 60);
		yield return Suspend.Do(0.2f);

		s_coroutine = CoroutineManager.Instance.Register(UpdateScore(), TimerType.Unity);
	}

	IEnumerator<CoroutinePhase> UpdateScore()
	{
		yield return Suspend.Do(1f);

		int score = 0;
		// The step is 2% of the score, at least 20: a score of 5000 rises by 100 over 50 ticks,
		// clamped so it never passes the score.
		int value = Mathf.Max(20, (int)(PlayData.Score * 0.02f));
		while (score < PlayData.Score)
		{
			score += value;
			score = Mathf.Clamp(score, 0, PlayData.Score);
			m_score.Data = score.ToString();
			yield return Suspend.Do(0.005f);
		}
		
		m_score.Data = PlayData.Score.ToString();
		yield return Suspend.Do(0.5f);

		m_totalScore.Data = PlayData.WorldBossTotalScore.ToString();
		yield return Suspend.Do(0.5f);

		m_battleCount.Data = PlayData.WorldBossBattleCount.ToString();
		yield return Suspend.Do(0.5f);
	}
}
