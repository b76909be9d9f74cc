using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 따라가기)
/// </summary>
public class AIFollowCardmon : ActorScript, IAIScript {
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
    // Once more than 0.5 away from the idle position, start walking; the owner is followed again
    // every 0.3 seconds.
    if (GetDistanceFromIdlePos() > 0.5f) {
      SetAction("MovePos");
    }

    if ("MovePos" == Action) GoToOwner();

    yield return Suspend.Do(0.3f);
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
