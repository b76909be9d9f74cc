/*
 * Drives the caster forward and damages enemies in its path. After the start delay, the coroutine
 * starts a move event on the actor along the vector (0,0,1) and creates a trigger with the
 * parameter array. WooserSpear_Trigger targets enemies. It hits each visitor once on entry, then
 * again on every repeat tick during its life time, and skips dead characters on repeats. LifeTime
 * and RefeatTime are stored in tenths of a second, while DamageRatio is passed to HitTarget
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class WooserSpear : ActorScript, ISkillScript
{
	public enum Index : int
	{
		DamageRatio = 0,
		LifeTime,
		RefeatTime,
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
    // Only z is set, so the move event gets the vector (0,0,1) as given.
    Vector3 forward = Vector3.zero;

    forward.z = 1;

    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);
    PlayEffectOnce(Property.castingFX2);
    PlayEffectOnce(Property.applyFX);

    yield return Suspend.Do(Property.startTime);

    if(IsDead()) yield break;
    
    // The caster is moved before the trigger is created, and the trigger gets the skill's full
    // parameter array.
    CreateMoveEvent(Actor.gameObject, forward, 7.0f, 0.5f, 0.0f);

    CreateTrigger(Property.trigger, Property.parameters);
  }
}

internal class WooserSpear_Trigger : ActorScript, ITriggerScript
{
  public GameObject   OwnerObject {set{ SetOwner(value); }}
  public Trigger      Trigger		  {get;set;}
  public int[]       Parameters  {get;set;}

  public bool		IsAutoMove	  {get { return false; }}
  public bool		IsDestroyAtMaxVisitor	{get { return false; }}

  /// <summary>
  /// In tenths of a second: LifeTime 20 gives a trigger that lasts 2 s.
  /// </summary>
  public float		LifeTime		{get { return Parameters[(int)WooserSpear.Index.LifeTime]/10.0f; }}
  public int 		MaxVisitorCount	{get { return 0; }}
  public Relation	Relation		{get { return Relation.Enemy; }}
  /// <summary>
  /// A RefeatTime of 5 gives a repeat every 0.5 s, so with a 2 s life time the trigger ticks about
  /// four times.
  /// </summary>
  public float		RepeatTime		{get { return Parameters[(int) WooserSpear.Index.RefeatTime]/10.0f; }}
  public float		DelayTime		{get { return 0.0f; }}
  
  public void	OnBegin()		{}
  public void	OnStart()		{}
  public void	OnUpdate()		{}
  public void	OnEnd()		{ StopEffect(); }
	public void	OnEnter(GameObject visitor)
	{
    int damageRatio = Parameters[(int) WooserSpear.Index.DamageRatio];
		HitTarget(visitor, damageRatio, HitReason.Skill);
    PlayEffectOnce(visitor, Actor.HitEffect2);
    PlaySound(Actor.HitSound);
	}
  public void	OnLeave(GameObject visitor) {}
  public void	OnRepeat(GameObject[] visitors) 
  {
    // An empty visitor array returns before the parameter lookup.
    if(0 == visitors.Length) return;
    int damageRatio = Parameters[(int) WooserSpear.Index.DamageRatio];
    
		foreach(GameObject gameObject in visitors)
		{
		    MRCharacter character = gameObject.GetComponent<MRCharacter>();
        // Dead visitors are skipped on repeats, whereas OnEnter hits without this check.
        if(character.IsDead) continue;
        
        HitTarget(gameObject, damageRatio, HitReason.Skill);
        PlayEffectOnce(gameObject, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
		} 
  }
  
  public void	OnDestroy(GameObject[] visitors){}
}
