/*
 * Tank battle AI for cardmons: with no target it switches to the "Idle" AI; otherwise it tries an
 * AI-chosen skill at most once per real-time second, starts chasing, and in attack range attacks
 * and then calls Provoke(20f). When the target is out of range but in sight it plays the dash
 * effect, moves toward the target and, after DashTime, makes the target aim at this actor, limited
 * by the RushCoolTime cooldown.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 전투 - 탱커)
/// </summary>
public class AIBattleCardmonTank : ActorScript, IAIScript {
  private float m_lastDashTime; // 대쉬 사용 시간
  private float m_lastSkillTime; // 스킬 사용 시간

  /// <summary>
  /// Each true read restarts the 5-second cooldown; in UpdateAI it sits after IsTargetInSight(), so
  /// the cooldown is only spent when a dash follows.
  /// </summary>
  public bool IsAbleToDash {
    get {
      if (Time.realtimeSinceStartup - m_lastDashTime > Const.RushCoolTime) {
        m_lastDashTime = Time.realtimeSinceStartup;
        return true;
      }
      return false;
    }
  }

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

    if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1f && UseSkill(skill)) {
      m_lastSkillTime = Time.realtimeSinceStartup;
      yield return Suspend.Do();
    }

    if ("MoveTarget" != Action) {
      if (SetAction("MoveTarget")) yield return Suspend.Do(0.3f);
    }

    if (IsTargetInAttackRange()) {
      if (SetAction("Attack")) yield return Suspend.Do(Actor.Status.AtkSpeed);
      // Runs whether or not Attack was accepted.
      Provoke(20f);
    }
    // 돌진 사용
    else if (IsTargetInSight() && IsAbleToDash) {
      PlayEffect("fx_cm_skill_dash_01");
      CreateMoveEventToTarget(0.2f, 0.3f);
      yield return Suspend.Do(Const.DashTime);
      
      if (null != Actor.TargetCharacter) {
        Actor.TargetCharacter.TargetCharacter = Actor;
      }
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

  private class Const {
    public const float RushCoolTime = 5f;

    public const float DashTime = 0.2f;
  }
}
