/*
 * Skill casting state for the player character: entry takes CastingSkill, begins its script and
 * starts its coroutine, and every update advances the script. Once a zero-duration skill's
 * animation is done it goes to "AttackInternal" when auto play is off and a target exists, else to
 * "Idle"; exit ends the script and clears both skill references.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// 스킬 캐스팅
/// </summary>
public class CharacterActionSkill : CharacterScript, IActionScript {
  private Skill m_skill; // 사용 중인 스킬

  private CoroutineCommand m_skillCoroutine;

  public Component Agent {
    set { SetOwner(value as MRCharacter); }
  }

  public string[] AnimationNames {
    get {
      int animationCount = m_skill.Script.AnimationCount;

      if (animationCount == 0)
        return null;

      if (m_skill.Script.AnimationName == null || m_skill.Script.AnimationName.Length == 0)
        return null;

      m_animationNames = new string[animationCount];
      // Names join BoneBase, the skill's animation name and a 1-based two-digit index; m_skill
      // must already be set by OnBegin.
      for (int i = 0; i < animationCount; i++)
        m_animationNames[i] = string.Format("{0}_{1}_{2:00}", BoneBase, m_skill.Script.AnimationName, i + 1);

      return m_animationNames;
    }
  }

  public void OnBegin() {
    m_skill = CastingSkill;

    // 스킬 시작
    m_skill.Script.Begin();

    m_skillCoroutine = ExecuteCoroutine(m_skill.Script.Coroutine());
    m_skillCoroutine.MoveNext();
  }

  public void OnUpdate() {
    // 스킬 시간 갱신
    m_skill.Script.Update();

    if (m_skill.Script.Duration == 0f && IsDoneAnimation()) {
      if (!LocalSaveData.Instance.isAutoPlay && IsExistTarget()) {
        SetAction("AttackInternal");
      } else {
        SetAction("Idle");
      }
    }
  }

  public void OnEnd() {
    // 스킬 종료
    m_skill.Script.End();
    m_skill = null;
    CastingSkill = null;
  }

  public void OnDoneAnimation(int index) {
  }
}
