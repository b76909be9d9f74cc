/*
 * Battle AI loop for a character: UpdateAI hands control to the "Idle" AI when no target exists,
 * otherwise starts chasing with "MoveTarget" and switches to "Attack" once in attack range,
 * suspending after each action that is accepted. Attack and MoveTarget notifications resume it.
 * While suspended in MoveTarget against a Monster target that is not aiming back at this actor,
 * ChangeTransitionWhenSuspend retargets after each second of accumulated frame time, or asks for
 * "Idle" when no enemy is found.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(전투)
/// </summary>
public class AIBattle : ActorScript, IAIScript {
  /// <summary>
  /// Sums Time.deltaTime only over the calls that reach the retarget check, and is reset to 0 once
  /// it reaches 1 second.
  /// </summary>
  private float m_moveElapsedTime; // 움직임 시간 측정(AI)

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public void OnNotifyFromActionState(string name) {
    if ("Attack" == name || "MoveTarget" == name) {
      ResumeAI();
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

    if ("MoveTarget" != Action) {
      if (SetAction("MoveTarget")) yield return Suspend.Do();
    }

    if (IsTargetInAttackRange()) {
      if (SetAction("Attack")) yield return Suspend.Do();
    }
  }

  // AI 종료
  public void EndAI() {
  }

  // AI 대기 상태의 전환 처리
  public bool ChangeTransitionWhenSuspend(out string transition) {
    if ("MoveTarget" == Action) {
      // 추적 대상이 없으면 대기 전환
      if (!IsExistTarget()) {
        transition = string.Empty;
        return false;
      }

      // 추적 대상이 자신이면 계속
      if (Actor == Actor.TargetCharacter.TargetCharacter) {
        transition = string.Empty;
        return false;
      }

      // 추적 대상이 적군이 아니면 계속
      if (Actor.TargetCharacter.Role != Role.Monster) {
        transition = string.Empty;
        return false;
      }

      m_moveElapsedTime += Time.deltaTime;
      if (m_moveElapsedTime >= 1f) {
        m_moveElapsedTime = 0f;

        // Searches within 20 units, nearest first; a null result ends the chase with an Idle
        // transition.
        MRCharacter enemyCharacter = FindEnemy(20f, TargetSort.Distance, true, Actor.TargetCharacter);
        if (enemyCharacter != null) {
          Actor.TargetCharacter = enemyCharacter;
        } else {
          transition = "Idle";
          return true;
        }
      }
    }

    transition = string.Empty;
    return false;
  }
}
