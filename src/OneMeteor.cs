/*
 * Casts a meteor on the current target: after a casting effect and a wait of Property.startTime,
 * it plays a voice and a second casting effect, then spawns Property.trigger at the target's
 * position with Property.parameters unless the caster has died.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class OneMeteor : ActorScript, ISkillScript {
	public enum Index {
		DamageRatio,
		BuffLifeTime,
		BuffDamageRatio,
		RepeatTime,
	}
    public Skill.Condition GetCondition() {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition() {
        return GetCondition();
    }
    
	public new SkillProperty Property { get; set; }

	public new MRCharacter Caster {
		set { SetOwner(value); }
	}

	public int AnimationCount {
		get { return 1; }
	} 

	public string AnimationName {
		get { return Property.animation; }
	}

	public float Duration {
		get { return 0.0f; }
	}

	public void Begin() {
	}

	public void Update() {
	}

	public void End() {
        StopEffect();
	}

    public IEnumerator<CoroutinePhase> Coroutine() {
        // The target reference is taken before the wait, so a later change of
        // Actor.TargetCharacter does not redirect the strike; its position is still read after the
        // wait.
        var currentTarget = Actor.TargetCharacter;
        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);
        PlaySound (Property.voiceSFX);
        PlayEffectOnce (Property.castingFX2);

        if (IsDead()) {
            yield break;
        }
        CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);
    }

}
