/*
 * Tank battle AI for PvP: with no target it searches up to 5000 units nearest-first, and if still
 * none it waits 2 seconds and ends the pass. With a target it tries a skill on a one-second
 * real-time cooldown, starts chasing, and in attack range attacks and then calls Provoke(20f). Out
 * of range but in sight it dashes at most once per RushCoolTime, then makes the target aim at this
 * actor.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(카드몬 pvp 탱크)
/// </summary>
public class AIBattleCardmonPvPTank : ActorScript, IAIScript {
  private float m_lastDashTime; // 대쉬 사용 시간
  private float m_lastSkillTime; // 스킬 사용 시간

  /// <summary>
  /// Reading this consumes the cooldown: a true result stamps the current time, so another read
  /// within 5 seconds returns false.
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
    // 타겟이 없으면 타겟 설정
    if (!IsExistTarget()) {
      SearchEnemySetTarget(5000f, TargetSort.Distance);
    }

    // 타겟 지정 못하면 대기
    if (!IsExistTarget()) {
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
      // Runs whether or not Attack was accepted.
      Provoke(20f);
    }
    // 돌진 사용
    else if (IsTargetInSight() && IsAbleToDash) {
      PlayEffect("fx_cm_skill_dash_01");
      CreateMoveEventToTarget(0.2f, 0.3f);
      yield return Suspend.Do(Const.DashTime);

      // The target can be gone after the dash wait, hence the null check.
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
