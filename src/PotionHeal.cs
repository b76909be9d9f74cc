/*
 * Heal skill that sends a target trigger to an ally. It is available while any ally within
 * Property.range is below 90% of max HP. The coroutine takes the first ally from an HP-sorted
 * search, launches from TriggerPosition units above the caster, and creates the trigger after
 * Property.startTime. On arrival, PotionHeal_TargetTrigger plays a heal effect and sound and heals
 * the target with HealType.Atk and the AtkRatio at Parameters[0].
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PotionHeal : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        AtkRatio,
        TriggerPosition,
    }

    //============================================================= ==================

    public Skill.Condition GetCondition()
    {
        MRCharacter[] friends = FindFriends(Property.range);

        foreach (MRCharacter friend in friends)
        {
            // With MaxHP 1000 the threshold is 900: an ally at 899 HP enables the skill, one at
            // 900 does not.
            if (friend.Status.HP < friend.Status.MaxHP * 0.9f)
                return Skill.Condition.Available;
        }
        // Also returned when no ally is in range.
        return Skill.Condition.NoTarget;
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

    //============================================================= ==================

    public void Begin()
    {
    }

    //============================================================= ==================

    public void Update()
    {
    }

    //============================================================= ==================

    public void End()
    {
        StopEffect();
    }

    //============================================================= ==================

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The search happens before the wait, and it passes TargetSort.HP, unlike the search in
        // GetCondition. Only the first entry is ever used.
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP);
        // Launch height is read from the TriggerPosition parameter and added to the caster's y,
        // e.g. 3 puts the trigger 3 units up.
        int triggerPosition = Property.parameters[(int)Index.TriggerPosition];

        Vector3 newPos = Actor.transform.position;
        newPos.y += triggerPosition;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
		LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        // Cancelled if the chosen ally or the caster died during the wait; no other ally is tried.
        if (friends[0].IsDead || IsDead()) yield break;
        CreateTargetTrigger(Property.targetTrigger,
            Actor,
            friends[0],
            newPos,
            Property.parameters);
    }
}

public class PotionHeal_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    //============================================================= ==================

    public int[] Parameters { get; set; }
    public TargetTrigger TargetTrigger { get; set; }

    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }

    //============================================================= ==================

    public void OnBegin()
    {
    }

    //============================================================= ==================

    public void OnEnd()
    {
    }

    //============================================================= ==================

    public void OnUpdate()
    {
    }

    //============================================================= ==================

    public void OnDoneMove()
    {
        // With no target on arrival there is no effect, no sound and no heal.
        if (null == Target)
            return;

        PlayEffectOnce(Target.gameObject, "fx_common_buff_heal_01");
        PlaySound("sfx_common_heal_01");
		int atkRatio = Parameters[0];
        // Heal type and ratio are passed through unchanged; HealTarget computes the amount.
        HealTarget(Target, HealType.Atk, atkRatio);
    }
}
