/*
 * A close-range skill that, once its target is in range, plays the casting effect and sound and
 * turns the caster toward the target. After the configured start time it hits every enemy found
 * within 10 units of the caster, knocks each one down and pushes it. The enemy list is gathered
 * before the wait, so characters that arrive during the wind-up are not struck.
 */
using SharedEngine;
using SharedEngine.Command;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class Slash : ActorScript, ISkillScript
{
    public enum Index { DamageRatio }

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
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0f; } }

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // Slot 0 of the skill parameters; it is read before the wait and used for every enemy hit
        // below.
        int damageRatio = Property.parameters[(int)Index.DamageRatio];

        // The list is collected once, sorted by distance, and reused after the wind-up without
        // being refreshed.
        MRCharacter[] enemies = FindEnemies(10f, TargetSort.Distance, false, -1);

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        // The vector (0, 0, -1) is handed unchanged to every move event in the loop.
        Vector3 back = Vector3.zero;
        back.z = -1;

        yield return Suspend.Do(Property.startTime);

        // If the caster dies during the wind-up, the skill ends with no apply effect, sound or
        // hit.
        if (IsDead())
            yield break;

        if (enemies.Length == 0)
            yield break;

        PlayEffectOnce(Property.applyFX);
        PlaySound(Property.applySFX);

        foreach (MRCharacter enemy in enemies)
        {
            HitTarget(enemy, damageRatio, HitReason.Normal, true);
            SetTargetAction(enemy, "Down");
            SetTargetDownTime(enemy, 0.5f);

            // The enemy is turned to face the caster before its move event is created, so that
            // facing is already set when the push starts.
            enemy.transform.forward = Actor.transform.position - enemy.transform.position;

            CreateMoveEvent(enemy.gameObject, back, 5f, 0.5f, 0f);
        }
    }
}
