using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.UI;
using Shared.UnityDebug;
using System.Collections.Generic;

using Shared.Data;
using SharedEngine.Game;

// 레이드 결과
class RaidResult
{
	private static CoroutineCommand s_coroutine;
	public static void Do(bool isClear, int leftHP)
	{
		PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;

		// On failure the remaining HP is stored before the result scene opens, so the shown number
		// does not visibly drop and climb back.
		if (isClear == false)
		{
			// 숫자로 나타나는걸 보여주기 위해서 값을 먼저 저장한다..
			// 여기서 하는이유는 내려갔다가 올라가는게 보여서..
			GlobalData.SelectedRaidData.CurrentHP = leftHP;
		}

		// 뒤로가기 버튼 사용 불가능하도록 설정
		GlobalData.IsAbleBackButton = false;

		// 결과 보여주기..
		if (isClear == true)
		{
			// Success and failure run the same two second wait, effects, music and one second
			// wait, and differ only in the frame opened.
			s_coroutine = SharedEngine.Command.CoroutineManager.Instance.Register(OpenSceneSuccess(), TimerType.Unity, true);
		}
		else
		{
			s_coroutine = SharedEngine.Command.CoroutineManager.Instance.Register(OpenSceneFail(), TimerType.Unity, true);
		}
	}

	// 레이드 성공의 경우.
	private static IEnumerator<CoroutinePhase> OpenSceneSuccess()
	{
		yield return Suspend.Do(2.0f);

		// 스테이지 성공 FX
		EffectPlayer.Play("fx_ui_stagesuccess_01", new UnityEngine.Vector2(0.5f, 0.5f));
		EffectPlayer.Play("fx_stagesuccess_01", new UnityEngine.Vector2(0.5f, 0.5f));

		// Result BGM
		MusicPlayer.Instance.Play("bgm_result", true);
		yield return Suspend.Do(1.0f);
		// UI 띄우기..
		UIManager.Instance.Open("RaidResultFrame02");
	}

	// 레이드 실패의 경우
	private static IEnumerator<CoroutinePhase> OpenSceneFail()
	{
		yield return SharedEngine.Command.Suspend.Do(2.0f);

		// 스테이지 실패 FX
		EffectPlayer.Play("fx_ui_stagefailed_01", new UnityEngine.Vector2(0.5f, 0.5f));
		EffectPlayer.Play("fx_stagefail_01", new UnityEngine.Vector2(0.5f, 0.5f));

		// Result BGM
		MusicPlayer.Instance.Play("bgm_result", true);
		yield return Suspend.Do(1.0f);

		UIManager.Instance.Open("RaidResultFrame01");
	}
}
