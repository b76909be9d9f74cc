/*
 * Zaps the target captured at cast. After the wind-up, if the caster is still alive, it draws a
 * line effect from the weapon node to the target's center node. It then adds TaserGun_Buff to the
 * target with the full parameters array, whose first entry is StunTime, and hits it with the
 * DamageRatio entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


public class TaserGun : ActorScript, ISkillScript
{
    public enum Index
    {
        StunTime,
        DamageRatio,
    }

    public TaserGun()
    {
    }

    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property
    {
        get;
        set;
    }

    public MRCharacter Caster
    {
        set { SetOwner(value); }
    }

    public int AnimationCount
    {
        get
        {
            return 1;
        }
    }

    public string AnimationName
    {
        get
        {
            return Property.animation;
        }
    }

    public float Duration
    {
        get
        {
            return 0.0f;
        }
    }

    public void Begin()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        StopEffect();
    }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // Captured before the wait, so the zap goes to the cast-time target even if the caster's
        // target changes.
        MRCharacter currentCharacter = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        if(Actor.IsDead)
        {
            yield break;
        }

        MRUtil.ShakeCamera("strong");

        int damageRatio = Property.parameters[(int)Index.DamageRatio];

        LineFX lineFX = PlayEffectOnce("fx_pc_gunner_tasergun_02") as LineFX;
        lineFX.AddPoints(Actor.WeaponFXNode, new Transform[] { currentCharacter.CenterFXNode});

        // The buff is added before HitTarget, so it is already on the target when the damage
        // lands.
        AddBuff(currentCharacter, "TaserGun_Buff", Property.parameters);

        HitTarget(currentCharacter, damageRatio);
        PlayEffectOnce(currentCharacter.gameObject, Property.applyFX);
    }
}
