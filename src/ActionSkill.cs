/*
 * Skill casting action state: on entry it takes CastingSkill, begins its script and starts its
 * coroutine, then forwards every update to the script until a zero-duration skill has finished its
 * animation and returns to "Idle". On exit it ends the script, clears both skill references and
 * stops the coroutine.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 캐릭터상태(스킬 캐스팅)
/// </summary>
public class ActionSkill : ActorScript, IActionScript {
  private Skill m_skill; // 사용 중인 스킬
  private CoroutineCommand m_skillCoroutine;

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      // Reads m_skill, so it is only valid after OnBegin has set it; a zero animation count or an
      // empty name returns null.
      int animationCount = m_skill.Script.AnimationCount;

      if (animationCount == 0)
        return null;

      if (m_skill.Script.AnimationName == null || m_skill.Script.AnimationName.Length == 0)
        return null;

      m_animationNames = new string[animationCount];
      // Indices are 1-based and two-digit, so the first of 3 animations ends in _01 and the last
      // in _03.
      for (int i = 0; i < animationCount; i++) {
        if (Weapon.Length == 0) {
          m_animationNames[i] = string.Format("{0}_{1}_{2}_{3:00}", BoneBase, Kind, m_skill.Script.AnimationName, i + 1);
        } else {
          m_animationNames[i] = string.Format("{0}_{1}_{2}_{3}_{4:00}", BoneBase, Kind, Weapon, m_skill.Script.AnimationName, i + 1);
        }
      }

      return m_animationNames;
    }
  }

  public void OnBegin() {
    m_skill = CastingSkill;

    // 사용 중인 스킬 처리
    m_skill.Script.Begin();
    m_skillCoroutine = ExecuteCoroutine(m_skill.Script.Coroutine());
    m_skillCoroutine.MoveNext();
  }

  public void OnUpdate() {
    m_skill.Script.Update();

    // 스킬 지속 시간이 없고 애니메이션이 끝났으면 대기상태로 전환
    if (m_skill.Script.Duration == 0f && IsDoneAnimation()) {
      SetAction("Idle");
    }
  }

  public void OnEnd() {
    m_skill.Script.End();
    m_skill = null;
    CastingSkill = null;

    StopCoroutine(m_skillCoroutine);
  }

  public void OnDoneAnimation(int index) {
  }
}
