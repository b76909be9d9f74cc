/*
 * Summons two monsters after the wind-up. Their IDs come from the first two parameter slots, and
 * both receive the same AI name.
 */
using SharedEngine;
using SharedEngine.Command;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class SummonLizard : ActorScript, ISkillScript
{
    /// <summary>
    /// Slots 0 and 1 hold the monster IDs to summon.
    /// </summary>
    public enum Index { SummonID1, SummonID2 }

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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        // A caster who dies during the wind-up summons nothing.
        if (IsDead())
            yield break;

        // The array has a fixed size of two, so the loop runs exactly twice and the parameters
        // must hold at least two entries.
        int[] monsterIDs = new int[2];
        monsterIDs[0] = Property.parameters[(int)Index.SummonID1];
        monsterIDs[1] = Property.parameters[(int)Index.SummonID2];

        for (int i = 0; i < monsterIDs.Length; i++)
        {
            // Each ID is passed as-is, so a repeated ID summons the same monster twice.
            SummonMonster(monsterIDs[i], "ai_monster_scoutaround");
        }
    }
}
