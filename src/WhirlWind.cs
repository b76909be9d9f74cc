/*
 * A spinning attack that first hits the current target, then searches within skill range for up to
 * TargetCount minus one more enemies and hits each with the same damage ratio. Both the damage
 * ratio and the count come from the skill parameters, read after the wind-up.
 */
using SharedEngine;
using SharedEngine.Command;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class WhirlWind : ActorScript, ISkillScript
{
    public enum Index { DamageRatio, TargetCount }

    public Skill.Condition GetCondition()
    {
        if (IsTargetInRange(Property.range) == false)
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }

    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return "whirlwind"; } }
    public float Duration { get { return 0f; } }

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The target is taken before the wind-up, so the first hit lands on this character even if
        // the actor retargets during startTime.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        // Death during the wind-up cancels both the first hit and the follow-up hits.
        if (IsDead())
            yield break;

        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        int targetCount = Property.parameters[(int)Index.TargetCount];

        HitTarget(currentTarget, damageRatio, HitReason.Normal, true);

        // The first hit already accounts for one target, so the request is one smaller; for
        // example, TargetCount 3 asks the search for 2 more. The first target is passed to the
        // search as its final argument.
        MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Distance, true, (targetCount - 1), currentTarget);

        if (enemies.Length == 0)
            yield break;

        foreach (MRCharacter enemy in enemies)
            HitTarget(enemy, damageRatio, HitReason.Normal, true);
    }
}
