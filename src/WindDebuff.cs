/*
 * Slows enemies' attack speed. The skill plays two casting effects and a sound, waits the start
 * delay, plays a voice line and creates a trigger with the parameter array. WindDebuff_Trigger
 * targets enemies and lives 0.1 s, adding WindDebuff_Buff to each visitor that enters in that
 * time. The buff subtracts the AttackSpeed parameter from the attack speed ratio on Begin and adds
 * it back on End, and calls ApplyAttackSpeed after each change.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class WindDebuff_Buff : ActorBuffScript, IBuffScript
{
	/// <summary>
	/// This holds the amount last read from the parameters, but Begin and End each read it again
	/// rather than relying on the stored value.
	/// </summary>
	public int speedRatio;

	public int[]			 		Parameters {get; set;}
  public BuffProperty		Property {get; set;}
  public BaseCharacter	Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject {set { SetOwner(value as MRCharacter); }}

  /// <summary>
  /// The life time parameter is used as it is, with no tenths scaling.
  /// </summary>
  public float	GetLifeTime() { return (float) Parameters[(int) WindDebuff.Index.BuffLifeTime]; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate {get{ return false; }}
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  public void End()
  {
    // End adds back the same parameter that Begin subtracted, so a value of 20 lowers the ratio by
    // 20 and later restores it by 20.
    speedRatio = Parameters[(int)WindDebuff.Index.AttackSpeed];
    AddAtkSpeedRatio(speedRatio);
    ApplyAttackSpeed();
  }
  public void Reset(){
  }
	public void Begin()
	{
		speedRatio = Parameters[(int) WindDebuff.Index.AttackSpeed];
	
		AddAtkSpeedRatio(-speedRatio);
		ApplyAttackSpeed();
	}

}

public class WindDebuff : ActorScript, ISkillScript
{
	public enum Index : int
	{
		AttackSpeed = 0,
		BuffLifeTime,
	}

  public SkillProperty	Property {get; set;}
  public MRCharacter		Caster {set { SetOwner(value); }}

	public int 		AnimationCount 	{get { return 1; }}
  /// <summary>
  /// This uses a fixed animation name instead of the property's animation field.
  /// </summary>
  public string AnimationName		{get { return "skill"; }}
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

    PlaySound(Property.castingSFX);

    yield return Suspend.Do(Property.startTime);
    if (IsDead())
      yield break;

    PlaySound(Property.voiceSFX);

    // No target check follows the delay, so the trigger is created whenever the caster is still
    // alive.
    CreateTrigger(Property.trigger, Property.parameters); 
  }
}


internal class WindDebuff_Trigger : ActorScript, ITriggerScript
{
  public GameObject   OwnerObject {set{ SetOwner(value); }}
  public Trigger      Trigger		  {get;set;}
  public int[]       Parameters  {get;set;}

  public bool		IsAutoMove	  {get { return false; }}
  public bool		IsDestroyAtMaxVisitor	{get { return false; }}

  /// <summary>
  /// This is 100 ms in seconds, giving visitors a 0.1 s window to enter and receive the debuff.
  /// </summary>
  public float		LifeTime		{get { return 100.0f*0.001f; }}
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
		// Every entering visitor gets the debuff, with the trigger's whole parameter array passed
		// on to the buff.
		AddBuff(visitor, "WindDebuff_Buff", Parameters);
	}
  public void	OnLeave(GameObject visitor) {}
  public void	OnRepeat(GameObject[] visitors) {}
  public void	OnDestroy(GameObject[] visitors){}
}
