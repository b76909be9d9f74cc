using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(정찰병 대기)
/// </summary>
public class AIIdleScout : ActorScript, IAIScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public void OnNotifyFromActionState(string name) {
  }

  // AI 시작
  public void BeginAI() {
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    // 죽은 상태이면 갱신 중지
    if (IsDead()) {
      // A dead scout only waits; it never searches.
      yield return Suspend.Do(1f);
      yield break;
    }

    // 타겟이 없을 때 검색
    if (!IsExistTarget()) {
      SearchEnemySetTargetInSight(TargetSort.Distance, true);
    }

    // 타겟 있으면 그 타겟 따라가기
    if (IsExistTarget()) {
      // 주변 동료들의 빈 타겟에 지정
      SetFriendsEmptyTarget();

      // Exclamation plays once when the scout spots an enemy, then the AI switches to Battle.
      PlayEffectOnce("fx_ui_exclamation_01");
      SetAI("Battle");
    }
    // 타겟 없으면 대기
    else {
      yield return Suspend.Do(0.2f);
    }
  }

  // AI 종료
  public void EndAI() {
  }

  // AI 대기 상태의 전환 처리
  public bool ChangeTransitionWhenSuspend(out string transition) {
    transition = string.Empty;
    return false;
  }
}
