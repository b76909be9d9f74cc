using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터AI(새로운 신전 보스 전용 AI I)
/// </summary>
public class AIBattleSpinelBlue : ActorScript, IAIScript {
  private AttackType m_attackType;
  private Probability m_probability = new Probability();

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public void OnNotifyFromActionState(string name) {
    // Contains is used, so any action name holding these words resumes the AI.
    if (name.Contains("Attack1") || name.Contains("Attack2") || name.Contains("Skill")) {
      ResumeAI();
    }
  }

  // AI 시작
  public void BeginAI() {
    // Weights 3 and 7: about 30% Attack1 and 70% Attack2, assuming ThrowDice draws in proportion
    // to weight.
    m_probability.Add(AttackType.A, 3);
    m_probability.Add(AttackType.B, 7);
  }

  // AI 갱신
  public IEnumerable<CoroutinePhase> UpdateAI() {
    // Every cycle starts with a one second pause.
    yield return Suspend.Do(1f);

    // AI 조건에 유효한 스킬을 가져온다
    Skill skill = GetAIAvailableSkill();
    if (skill != null) {
      // The AI suspends only when the skill was actually used.
      if (UseSkill(skill)) yield return Suspend.Do();
    }

    m_attackType = m_probability.ThrowDice<AttackType>();

    switch (m_attackType) {
      case AttackType.A:
        if (SetAction("Attack1")) yield return Suspend.Do();
        break;

      case AttackType.B:
        if (SetAction("Attack2")) yield return Suspend.Do();
        break;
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
