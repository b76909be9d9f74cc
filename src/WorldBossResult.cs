using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.UnityDebug;
using System.Collections.Generic;

using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;

/// <summary>
/// Shows the world boss result after reporting the score to the game server, with the back button
/// disabled until a scene is opened.
/// </summary>
class WorldBossResult
{
	private static CoroutineCommand s_coroutine;
	public static void Do()
	{
		PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;
		GlobalData.IsAbleBackButton = false;
		s_coroutine = SharedEngine.Command.CoroutineManager.Instance.Register(OpenScene(), SharedEngine.Timer.TimerType.Unity, true);
	}

	private static IEnumerator<CoroutinePhase> OpenScene()
	{
		{
			// 월드 레이드 결과 전송
			PKT_MR_CS_WORLDBOSS_END packet = new PKT_MR_CS_WORLDBOSS_END();
			packet.worldBossKey = PlayData.StageKey;       // 스테이지키
			packet.score = PlayData.Score;                 // 스테이지에서 획득한 점수(랭킹값)

			// 1. 메시지 보내기.
			MRNetwork.GameServer.Enqueue(packet, () =>
			{
				// Resumes the suspended coroutine once the server answers, so the result is only
				// read after the reply arrives.
				s_coroutine.Resume();
			});
			yield return Suspend.Do();
		}

		yield return SharedEngine.Command.Suspend.Do(2.0f);

		// MRResult is read only after the reply and a two second wait, so the branch reflects what
		// the server sent back.
		if (MRResult.IsExistWorldBoss == false)
		{
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 504, 21, GoToVillage);
		}
		else
		{
			MusicPlayer.Instance.Play("bgm_result", true);
			UIManager.Instance.Open("WorldBossResult");
		}
	}

	// 확인 Button
	private static void GoToVillage(UIElement uiElement, DataBinder dataBinder)
	{
		UILoading.NextTransition = "Village";
		SharedEngine.UI.UIManager.Instance.OpenLoadingFrame();
	}
}
