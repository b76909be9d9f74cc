/*
 * Shows the outcome of a colosseum PvP battle. On enable it picks a victory or defeat image,
 * zeroes three counters and reports the result to the game server. The server's reply starts a
 * coroutine that reveals the counters one by one, and CloseSelf cancels that coroutine before
 * returning to the village through the loading frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Shared;
using Shared.Data;
using Shared.Helper;

using SharedEngine.UI;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.Command;


public class UIColosseumResult : StateEventScript {
	private UIRoot   m_uiRoot       = null;
	private DataBinder m_dataBinder = null;

	private DataSource<int>          m_acquirePoint = new DataSource<int>(0);
	private DataSource<int>          m_totalPoint   = new DataSource<int>(0);
	private DataSource<int>			 m_battleCount  = new DataSource<int>(0);
	private DataSource<ImageCompositor> m_resultImage = new DataSource<ImageCompositor>(null);

	private CoroutineCommand m_coroutine = null;

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
	}

	public override void OnEnableUI()
	{
		m_resultImage.Data = AssetManager.ImageCompositor.Retrieve(PlayData.IsPVPWin ? "mp_ui_pvp_victory" : "mp_ui_pvp_lose");

		// Counters are reset before the request, so a reopened screen does not show the previous
		// battle's numbers while it waits for the reply.
		m_acquirePoint.Data = 0;
		m_totalPoint.Data   = 0;
		m_battleCount.Data  = 0;

		m_uiRoot.DataBinder = DataBinder;

		PKT_MR_CS_PVP_EVENT_BATTLE_END packet = new PKT_MR_CS_PVP_EVENT_BATTLE_END();
		packet.isWin = PlayData.IsPVPWin;

		MRNetwork.GameServer.Enqueue(packet, () => 
		{
			// If the colosseum has closed by the time the reply arrives, the reveal is skipped and
			// all three counters stay at zero.
			if(ColosseumData.Instance.IsOpen == false) return;

			m_coroutine = SingleTon<CoroutineManager>.Instance.Register(UpdateDatas(), SharedEngine.Timer.TimerType.Unity, true);
		});
	}

	public override void OnDisableUI()
	{}

	public override void OnFocus()
	{}

	public override void OnLostFocus()
	{}

	/// <summary>
	/// Built on first use and reused afterwards, so each key stays wired to the same DataSource
	/// across openings.
	/// </summary>
	private DataBinder DataBinder
	{
		get
		{
			if(null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator<ImageCompositor>("ResultImage", m_resultImage.Delegator);
				m_dataBinder.SetDelegator<int>("AcquirePointNumber", m_acquirePoint.Delegator);
				m_dataBinder.SetDelegator<int>("TotalPointNumber", m_totalPoint.Delegator);
				m_dataBinder.SetDelegator<int>("BattleCountNumber", m_battleCount.Delegator);
			}

			return m_dataBinder;
		}
	}

	public void CloseSelf()
	{
		if(null != m_coroutine)
		{
			SingleTon<CoroutineManager>.Instance.Unregister(m_coroutine);
			m_coroutine = null;
		}

		UIManager.Instance.Close(m_uiRoot.name);

		UILoading.NextTransition = "Village";
		UIManager.Instance.OpenLoadingFrame();
	}

	private IEnumerator<CoroutinePhase> UpdateDatas()
	{
		// Waits 1.0 s before acquired points, then 0.3 s each before total score and battle count:
		// all three are shown about 1.6 s after the start.
		yield return Suspend.Do(1.0f);

		m_acquirePoint.Data = ColosseumData.Instance.LastAcquireScore;

		yield return Suspend.Do(0.3f);

		m_totalPoint.Data = ColosseumData.Instance.Score;

		yield return Suspend.Do(0.3f);

		m_battleCount.Data = ColosseumData.Instance.BattleCount;

		// A null handle tells CloseSelf there is nothing left to unregister.
		m_coroutine = null;
	}
}
