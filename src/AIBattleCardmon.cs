/*
 * Battle AI for cardmons: with no target it hands over to the "Idle" AI; otherwise it tries an
 * AI-chosen skill, then chasing, then attacking, suspending after each one that starts. "Attack",
 * "MoveTarget" and "Skill" notifications resume it, and it never requests a transition while
 * suspended.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 전투)
/// </summary>
public class AIBattleCardmon : ActorScript, IAIScript {
  private float m_lastSkillTime; // 스킬 사용 시간

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public void OnNotifyFromActionState(string name) {
    switch (name) {
      case "Attack":
      case "MoveTarget":
      case "Skill":
        ResumeAI();
        break;
    }
  }

  // AI 시작
  public void BeginAI() {
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    // 타겟이 없으면 대기상태
    if (!IsExistTarget()) {
      SetAI("Idle");

      yield break;
    }

    // 스킬 사용
    Skill skill = GetAIAvailableSkill();

    // Skills are limited to one per real-time second; UseSkill comes last in the condition, so it
    // is not even attempted inside that cooldown.
    if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1f && UseSkill(skill)) {
      m_lastSkillTime = Time.realtimeSinceStartup;
      yield return Suspend.Do();
    }

    if ("MoveTarget" != Action) {
      if (SetAction("MoveTarget")) yield return Suspend.Do(0.3f);
    }

    if (IsTargetInAttackRange()) {
      if (SetAction("Attack")) yield return Suspend.Do(Actor.Status.AtkSpeed);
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
