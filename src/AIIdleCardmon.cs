using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 대기)
/// </summary>
public class AIIdleCardmon : ActorScript, IAIScript {

  private float m_lastSkillTime; // 스킬 사용 시간

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  // AI 시작
  public void BeginAI() {
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    if (!IsExistTarget()) {
      SearchEnemySetTargetInSight(TargetSort.Distance, true);
    }
    
    // 일반 공격 제외 스킬 사용
    if (Actor.BattleType == MR.BattleType.Range) {
      Skill skill = GetAIAvailableSkill();

      if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1f && UseSkill(skill)) {
        m_lastSkillTime = Time.realtimeSinceStartup;
        yield return Suspend.Do();
      }
    }

    if (IsExistTarget()) {                    // 타겟 있으면 그 타겟 따라가기
      SetAI("Battle");
    } else if(GetDistanceFromOwner() > 3.3f) {
      SetAction("MovePos");
      // GoToOwner is called only if the switch to MovePos took.
      if ("MovePos" == Action) {
        GoToOwner();
        yield return Suspend.Do(0.5f);
      }
    } else {                     // 타겟 없으면 대기
      yield return Suspend.Do(0.3f);
    }
  }

  // AI 종료
  public void EndAI() {
  }

  /// <summary>
  /// Move and Skill resume the AI; MovePos does not, so the 0.5 second wait simply runs out.
  /// </summary>
  public void OnNotifyFromActionState(string name) {
    switch (name) {
      case "Move":
      case "Skill":
        ResumeAI();
        break;
      default:
        break;
    }
  }

  // AI 대기 상태의 전환 처리
  public bool ChangeTransitionWhenSuspend(out string transition) {
    transition = string.Empty;
    return false;
  }
}
