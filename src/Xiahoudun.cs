/*
 * Taunts nearby enemies, freezes them, then lands a critical hit. The coroutine first makes the
 * enemies it finds target the caster, showing an exclamation effect over each newly taunted one.
 * After the start delay it gathers nearby enemies, puts Xiahoudun_Buff on each, waits the buff's
 * life time, and gives each a critical hit that knocks it down for 0.5 s. The buff freezes its
 * owner by pausing the current action animation, disabling its AI and stopping NavMesh position
 * updates, and End restores all three. Xiahoudun_Trigger gives the same buff to entering enemies,
 * and when destroyed it hits every visitor and turns its AI back on.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Xiahoudun_Buff : ActorBuffScript, IBuffScript
{
  public HitInfo hitInfo;

  public int[]			Parameters {get; set;}
  public BuffProperty		Property {get; set;}
  public BaseCharacter	Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  
  /// <summary>
  /// BuffLifeTime is in tenths of a second: 15 gives 1.5 s, which is both the buff's life and the
  /// length of the animation pause in Begin.
  /// </summary>
  public float	GetLifeTime()		{ return (float) Parameters[(int)Xiahoudun.Index.BuffLifeTime] / 10.0f; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate 				{ get { return false; } }
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  public void End()
	{
		// This must mirror Begin exactly, since leaving out any of the three restores would keep
		// the owner paused, without AI, or fixed in place after the buff expires.
		Actor.ActionStateManager.Current.ResumeAnimation();
		
    Actor.AIStateManager.enabled = true;
    Actor.NavMeshAgent.updatePosition = true;
  }
  public void Reset(){
  }
  
  public void Begin()
	{
		Actor.ActionStateManager.Current.PauseAnimation(GetLifeTime()); 
		
		Actor.AIStateManager.enabled = false;
    	Actor.NavMeshAgent.updatePosition = false;
	}
}

public class Xiahoudun : ActorScript, ISkillScript
{
	public enum Index : int
	{
		DamageRatio = 0,
		BuffLifeTime,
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
    PlayEffectOnce(Property.castingFX);
	PlayEffectOnce(Property.castingFX2);

	MRCharacter[] enemys = FindEnemiesExceptCharacter(15.0f, true, 5);
    foreach(MRCharacter character in enemys)
    {
      // Enemies already targeting the caster are skipped, so the exclamation effect plays only
      // over newly taunted ones.
      if(character.TargetCharacter == Actor) continue;
        
      character.TargetCharacter = Actor;
      PlayEffectOnce(character.gameObject, "fx_ui_exclamation_01");
    }

    yield return Suspend.Do(Property.startTime);

    PlaySound(Property.voiceSFX);
    PlayEffectOnce(Property.applyFX);

    // The voice and apply effect play before this check, so they still fire if the caster died
    // during the delay.
    if(IsDead()) yield break;
    MRCharacter[] targets = FindEnemies(6.0f, TargetSort.Distance, true, -1);

    int damageRatio = Property.parameters[(int) Index.DamageRatio];
    // This uses the same tenths value as the buff's life time, so the hit lands as the freeze
    // ends: 15 gives a 1.5 s wait.
    float delayTime = Property.parameters[(int) Index.BuffLifeTime] / 10.0f;

    // With no targets there is no buff and no delayed hit.
    if(targets.Length == 0) yield break; 


    foreach(MRCharacter target in targets)
      AddBuff(target, "Xiahoudun_Buff", Property.parameters);	
      
    yield return Suspend.Do(delayTime);
    foreach(MRCharacter target in targets)
    {
      // Unlike the trigger's plain HitTarget, this hit is critical and is followed by a fixed 0.5
      // s knockdown.
      HitTargetCritical(target, damageRatio, HitReason.Skill);
      SetTargetAction(target, "Down");
      SetTargetDownTime(target, 0.5f);
    }

  }//IEnumerator<CoroutinePhase> Coroutine()
}// public class Xiahoudun : ActorScript, ISkillScript{}

internal class Xiahoudun_Trigger : ActorScript, ITriggerScript
{
  public GameObject   OwnerObject {set{ SetOwner(value); }}
  public Trigger      Trigger		  {get;set;}
  public int[]       Parameters  {get;set;}

  public bool		IsAutoMove	  {get { return false; }}
  public bool		IsDestroyAtMaxVisitor	{get { return false; }}

  public float		LifeTime		{get { return Parameters[(int)Xiahoudun.Index.BuffLifeTime]/10.0f; }}
  public int 		MaxVisitorCount	{get { return 0; }}
  public Relation	Relation		{get { return Relation.Enemy; }}
  public float		RepeatTime		{get { return 0.0f; }}
  public float		DelayTime		{get { return 0.0f; }}
  
  public void	OnBegin()		{}
  public void	OnStart()		{}
  public void	OnUpdate()		{}
  public void	OnEnd()		{ StopEffect(); }
	public void	OnEnter(GameObject visitor)
	{
		AddBuff(visitor, "Xiahoudun_Buff", Parameters);
	}
  public void	OnLeave(GameObject visitor) {}
  public void	OnRepeat(GameObject[] visitors) {}
  public void	OnDestroy(GameObject[] visitors)
  {
    int damageRatio = Parameters[(int) Xiahoudun.Index.DamageRatio];
    
		foreach(GameObject gameObject in visitors)
		{
			HitTarget(gameObject, damageRatio, HitReason.Skill);
      PlayEffectOnce(gameObject, Actor.HitEffect2);
      // AI is turned back on for each visitor after it is hit, matching the AI the buff disabled.
      EnableTargetAI(gameObject);
		} 
  }
}
