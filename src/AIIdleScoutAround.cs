using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(정찰병 - 배회하기)
/// </summary>
public class AIIdleScoutAround : ActorScript, IAIScript {
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public void OnNotifyFromActionState(string name) {
    switch (name) {
      // 랜덤 목적 위치에 도착했으면 AI 계속
      case "MovePos":
        ResumeAI();
        break;
    }
  }

  // AI 시작
  public void BeginAI() {
  }

  // AI 종료
  public void EndAI() {
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    // 죽은 상태이면 갱신 중지
    if (IsDead()) {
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

      PlayEffectOnce("fx_ui_exclamation_01");
      SetAI("Battle");
    }
    // 타겟 없으면 배회
    else {
      // A new random point within Range is chosen only when no move is under way.
      if (!IsMoveToTargetPos()) {
        // 이동으로 전환되면 GoTo 호출
        if (SetAction("MovePos")) {
          // The AI stays suspended until MovePos reports it arrived.
          GoToRandomPosition(Const.Range);

          yield return Suspend.Do();
        }
      }

      // 무한 순환을 방지하기 위해 잠시 대기
      yield return Suspend.Do(Const.DelayTime);
    }
  }

  // AI 대기 상태의 전환 처리
  public bool ChangeTransitionWhenSuspend(out string transition) {
    transition = string.Empty;
    return false;
  }

  private class Const {
    public const float Range = 5f; // 범위
    /// <summary>
    /// IdleTime is not read by this class.
    /// </summary>
    public const float IdleTime = 0.5f; // 대기 시간
    public const float DelayTime = 0.2f; // 지연 시간
  }
}
