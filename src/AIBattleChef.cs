using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Command;
using Table = SharedEngine.Tables;

/// <summary>
/// 몬스터의 전투 AI.
/// 
/// 대상을 추적하여 스킬과 공격을 사용하는 기능을 담당한다.
/// </summary>
public class AIBattleChef : ActorScript, IAIScript {

    float m_lastSkillTime = 0.0f;
    float m_moveElapsedTime = 0.0f;

    #region IAIScript implementation
    public Component Agent { set { SetOwner(value as MRCharacter); } }

    public void OnNotifyFromActionState(string name) {

        switch (name) {
        case "Attack":
        case "MoveTarget":
        case "Skill":
            // These action states report completion here so the AI resumes after the Suspend.Do()
            // calls that wait on them.
            ResumeAI();
            break;
        }
    }

    public void BeginAI() { }

    public IEnumerable<CoroutinePhase> UpdateAI() {
        
        // 타겟이 없다면
        if (!IsExistTarget()) {
            
            // 현재 배틀상태를 나가고 Idle 상태로 돌아간다.
            SetAI("Idle");

            yield break;
        }

        // 배틀 상태에서 공격이 가능한 스킬이 있다면
        Skill skill = GetAIAvailableSkill();
        // The 1 second cooldown uses real time, so it ignores Time.timeScale and pausing.
        if (skill != null && Time.realtimeSinceStartup - m_lastSkillTime >= 1.0f) {
            if (UseSkill(skill)) {
                m_lastSkillTime = Time.realtimeSinceStartup;
                yield return Suspend.Do();
            }
        }

        // 상태 변경을 시도함
        if (Action != "MoveTarget") {
            if (SetAction("MoveTarget")) {
                yield return Suspend.Do();
            }
        }

        // This fixed one second pause sits between starting the move and checking attack range.
        // The Demon AI does not have this pause.
        yield return Suspend.Do(1.0f);

        // 현재 타겟이 공격가능 범위에 있다면
        bool bFind = IsTargetInAttackRange();
        if (bFind == true) {

            // 상태 변경을 시도함
            if (SetAction("Attack")) {

                // The wait uses AtkSpeed as a number of seconds between attacks.
                yield return Suspend.Do(Actor.Status.AtkSpeed);
            }
        }
    }

    public void EndAI() { }
    #endregion

    public bool ChangeTransitionWhenSuspend(out string transition) {
        if ("MoveTarget" == Action) {

            // 타겟이 있는지 확인
            if (IsExistTarget() == false) {
                transition = string.Empty;
                return false;
            }

            // 타겟이 자신일 경우 무시
            if (Actor == Actor.TargetCharacter.TargetCharacter) {
                transition = string.Empty;
                return false;
            }

            // 타겟이 건물이 아닐 경우 무시
            if (Actor.TargetCharacter.Role != Role.Building) {
                transition = string.Empty;
                return false;
            }

            // 목적지까지 이동하는 테스트를 한다.
            m_moveElapsedTime += Time.deltaTime;
            if (m_moveElapsedTime >= 3.0f) {

                m_moveElapsedTime = 0.0f;

                // 타겟을 찾아 소리 기준 20 Unit로 최단 거리의 타겟으로 설정함.
                // 현재 타겟은 제외
                MRCharacter newTarget = FindEnemy(20.0f, TargetSort.Distance, true, Actor.TargetCharacter);
                if (null != newTarget) {
                    Actor.TargetCharacter = newTarget;
                } else {
                    transition = "Idle";
                    return true;
                }
            }
        }

        // 별다른 전환이 필요없음
        transition = string.Empty;
        return false;
    }
}
