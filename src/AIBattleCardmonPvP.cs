using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 pvp)
/// </summary>
public class AIBattleCardmonPvP : ActorScript, IAIScript {
  private float m_lastSkillTime; // 스킬 사용 시간
  
  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  // AI 시작
  public void BeginAI() {
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    // 타겟이 없으면 타겟 설정
    if (!IsExistTarget()) {
      // In PvP a target is sought over a range of 5000, in effect the whole field, rather than
      // falling back to Idle.
      SearchEnemySetTarget(5000f, TargetSort.Distance);
    }

    // 타겟 지정 못하면 대기
    if (!IsExistTarget()) {
      // With no enemy at all, try again after 2 seconds.
      yield return Suspend.Do(2f);
      yield break;
    }

    // 스킬 사용
    Skill skill = GetAIAvailableSkill();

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

  public void OnNotifyFromActionState(string name) {
    switch (name) {
      case "Attack":
      case "MoveTarget":
      case "Skill":
        ResumeAI();
        break;
    }
  }

  // AI 대기 상태의 전환 처리
  public bool ChangeTransitionWhenSuspend(out string transition) {
    transition = string.Empty;
    return false;
  }
}
