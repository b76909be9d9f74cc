/*
 * Battle AI loop with the same flow as the green script. After a one-second suspend it tries an
 * available skill, then draws an AttackType and starts Attack1 or Attack2. Every started action
 * suspends the coroutine until OnNotifyFromActionState sees Attack1, Attack2 or Skill in a state
 * name and resumes it. BeginAI fills the draw table, so it must run first.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class AIBattleSpinelRed : ActorScript, IAIScript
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
        if (name.Contains("Attack1") ||
            name.Contains("Attack2") ||
            name.Contains("Skill"))
            ResumeAI();
    }
    public void BeginAI()
    {
        // A is added with 7 and B with 3; these numbers are the only difference from the green
        // script's 1 and 1.
        m_probability.Add(AttackType.A, 7);
        m_probability.Add(AttackType.B, 3);
    }

    public System.Collections.Generic.IEnumerable<CoroutinePhase> UpdateAI()
    {
        yield return Suspend.Do(1f);

        var skill = base.GetAIAvailableSkill();
        if (null != skill)
        {
            if (base.UseSkill(skill))
                yield return Suspend.Do();
        }

        m_attackType = m_probability.ThrowDice<AttackType>();
        switch (m_attackType)
        {
            case AttackType.A:
                // When SetAction returns false the suspend is skipped, and the pass ends without
                // waiting.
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
