/*
 * Gives allies a timed buff to several stats at once. The skill coroutine plays casting effects,
 * waits the start time, then gives Bless_Buff, with the skill's parameter array, to each friend
 * found in range. The buff reads its life time and one ratio from that array. It adds the ratio to
 * five stats on Begin and subtracts the same amount on End, so the two must stay paired.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Bless_Buff : ActorBuffScript, IBuffScript
{
  public int[] Parameters { get; set; }
  public BuffProperty		Property {get; set;}
  public BaseCharacter	 Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  

  public float	GetLifeTime()		{ return (float) Parameters[(int)Bless.Index.LifeTime]; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate {get{ return false; }}
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  public void End()
	{
		// End reads the same slot as Begin, so the subtraction undoes the addition exactly: a
		// ratio of 10 adds 10 to each of the five stats, and End later removes 10 from each.
		int ratio = Parameters[(int) Bless.Index.AtkRatio];
		
		AddAtkRatio(-ratio);
    AddCritical(-ratio);
    AddDefRatio(-ratio);
    AddAtkSpeedRatio(-ratio);
    AddSpeedRatio(-ratio);
	}
  public void Reset(){
  }
  
  public void Begin()
	{
		int ratio = Parameters[(int) Bless.Index.AtkRatio];

		AddAtkRatio(ratio);
		AddCritical(ratio);
    AddDefRatio(ratio);
    AddAtkSpeedRatio(ratio);
    AddSpeedRatio(ratio);
	}
}

public class Bless : ActorScript, ISkillScript
{
	public enum Index : int
	{
		LifeTime = 0,
		AtkRatio,
	}

  public SkillProperty	Property {get; set;}
  public MRCharacter		Caster {set { SetOwner(value); }}

	public int 		AnimationCount 	{get { return 1; }}
  public string AnimationName		{get { return Property.animation; }}
  public float	Duration				{get { return 0.0f; }}

  public Skill.Condition GetCondition()
  {
    return Skill.Condition.Available;
  }
  
  public Skill.Condition GetAICondition()
  {
    // The AI casts only when a target is within the skill range, while GetCondition lets the skill
    // be used at any time.
    return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
  }

    public void Begin() {}
    public void Update() {}
    public void End()	{ StopEffect(); }

  public IEnumerator<CoroutinePhase> Coroutine()
  {
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return Suspend.Do(Property.startTime);

    // If the caster died during the wait, the coroutine stops before any buff is handed out.
    if(IsDead()) yield break;

	MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, true, -1); // 아군
    foreach(MRCharacter friend in friends)
      AddBuff(friend, "Bless_Buff", Property.parameters);
  }
}
