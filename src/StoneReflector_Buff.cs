/*
 * While active, watches every hit on its owner and answers each one by hitting the attacker with
 * the skill's damage ratio. The incoming damage is left unchanged.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class StoneReflector_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters
    {
        get;
        set;
    }

    public BuffProperty Property
    {
        get;
        set;
    }

    public BaseCharacter Caster
    {
        set { SetCaster(value); }
    }

    public BaseCharacter Subject
    {
        set { SetOwner(value as MRCharacter); }
    }

    public float GetLifeTime()
    {
        return Parameters[(int)StoneReflector.Index.BuffLIfeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    public string PropertyName
    {
        get { return string.Empty; }
    }

    public void Begin()
    {
        // The observer is added at Begin and removed at End, so reflection lasts exactly as long
        // as the buff.
        AddHitObserver(ObserveHitInfo);
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        RemoveHitObserver(ObserveHitInfo);
    }

    public void ObserveHitInfo(ref HitInfo hitInfo)
    {
        // A dead attacker gets no reflected hit.
        if (hitInfo.attacker.IsDead == true)
        {
            return;
        }

        int damageRatio = Parameters[(int)StoneReflector.Index.DamageRatio];

        // hitInfo is not modified, so the owner still takes the full damage.
        HitTarget(hitInfo.attacker, damageRatio, HitReason.Skill, false);

        ShowEffect(damageRatio);
    }

    /// <summary>
    /// The damage ratio is passed in, but only a fixed text effect is played.
    /// </summary>
    private void ShowEffect(int damageRatio)
    {
        PlayEffectOnce("fx_common_text_reflect_01");
    }

    public void Reset()
    {
        Actor.DynamicProperty[PropertyName] =
            (int)(caster.Status.Atk * Parameters[(int)StoneReflector.Index.DamageRatio] / 100f);
    }

}
