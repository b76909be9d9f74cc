/*
 * Strikes the actor's current target once. Effects play on the caster and on the target captured
 * at cast time. After the start delay, the camera shakes and that target is hit with the
 * DamageRatio parameter. The hit is skipped if the caster has died or the captured target is null.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class YosiSpear : ActorScript, ISkillScript
{
	public enum Index : int
	{
		DamageRatio = 0,
	}

  public SkillProperty	Property {get; set;}
  public MRCharacter		Caster {set { SetOwner(value); }}

	public int 		AnimationCount 	{get { return 1; }}
  public string AnimationName		{get { return Property.animation; }}
  public float	Duration				{get { return 0.0f; }}

  public Skill.Condition GetCondition()
  {
    return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
  }

  public Skill.Condition GetAICondition()
  {
    return this.GetCondition();
  }

  public void Begin() {}
  public void Update() {}
  public void End()	{ StopEffect(); }

	public IEnumerator<CoroutinePhase> Coroutine()
  {
    // The target is captured before the delay, so the hit goes to this character even if the actor
    // switches targets in the meantime.
    MRCharacter	target = Actor.TargetCharacter;
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);
    PlayEffectOnce(target.gameObject, Property.castingFX2);
    PlayEffectOnce(target.gameObject, Property.applyFX);

    yield return Suspend.Do(Property.startTime);

    if(IsDead()) yield break;
    if(target == null) yield break;
	    
    // The camera shake comes after both early exits, so it happens only when a hit follows.
    MRUtil.ShakeCamera("strong");

	int damageRatio = Property.parameters[(int) Index.DamageRatio];
    HitTarget(target, damageRatio, HitReason.Skill);
  }
}
