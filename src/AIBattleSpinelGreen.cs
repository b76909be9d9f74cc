/*
 * Battle AI loop for one character. After a one-second suspend, it tries any skill the base
 * reports as available. It then draws Attack1 or Attack2 from m_probability and starts that
 * action. Each action it starts suspends the coroutine, and OnNotifyFromActionState resumes it
 * when a matching state name is reported. BeginAI has to fill m_probability before UpdateAI draws
 * from it.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class AIBattleSpinelGreen : ActorScript, IAIScript
{
    private AttackType m_attackType;

    private Probability m_probability = new Probability();

    public Component Agent
    {
        set
        {
            SetOwner(value as MRCharacter);
        }
    }

    public void OnNotifyFromActionState(string name)
    {
        // Contains matches substrings, so names such as "Attack10" or "SkillEnd" also resume the
        // AI.
        if (name.Contains("Attack1") ||
            name.Contains("Attack2") ||
            name.Contains("Skill"))
            ResumeAI();
    }

    public void BeginAI()
    {
        // Both types are added with the same number, 1. The red script runs the same loop with 7
        // and 3.
        m_probability.Add(AttackType.A, 1);
        m_probability.Add(AttackType.B, 1);
    }

    public System.Collections.Generic.IEnumerable<CoroutinePhase> UpdateAI()
    {
        yield return Suspend.Do(1f);

        var skill = base.GetAIAvailableSkill();
        if (null != skill)
        {
            // The suspend happens only when UseSkill succeeds. When it fails, the same pass falls
            // through to a normal attack.
            if (base.UseSkill(skill))
                yield return Suspend.Do();
        }

        m_attackType = m_probability.ThrowDice<AttackType>();
        switch (m_attackType)
        {
            case AttackType.A:
                // A false SetAction skips the suspend, so the pass ends at once instead of waiting
                // for a notification.
                if (base.SetAction("Attack1"))
                    yield return Suspend.Do();
                break;
            case AttackType.B:
                if (base.SetAction("Attack2"))
                    yield return Suspend.Do();
                break;
        }
    }

    public void EndAI()
    {
    }

    public bool ChangeTransitionWhenSuspend(out string transition)
    {
        transition = string.Empty;
        return false;
    }
}
