/*
 * Adrenaline's coroutine plays the casting effect and sound, waits startTime, then gives the
 * caster an Adrenaline_Buff built from the skill's own parameter array. The buff reads that same
 * array through Adrenaline.Index, so both classes share one slot layout. Players may always cast;
 * the AI needs a target in range.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// Raises critical by CriRatio for LifeTime seconds; End subtracts the same parameter.
/// </summary>
public class Adrenaline_Buff : ActorBuffScript, IBuffScript
{
  public int[]			Parameters {get; set;}
  public BuffProperty		Property {get; set;}
  public BaseCharacter	Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  
  /// <summary>
  /// LifeTime here is whole seconds, not tenths.
  /// </summary>
  public float	GetLifeTime()		{ return (float) Parameters[(int)Adrenaline.Index.LifeTime]; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate 				{ get { return false; } }
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  public void End()
	{
		// The value is read again from Parameters instead of being stored, so End undoes Begin
		// exactly only while the array is unchanged. For example, a CriRatio of 15 adds 15 and
		// later removes 15.
		int criRatio = Parameters[(int) Adrenaline.Index.CriRatio];
		AddCritical(-criRatio);
  }
  public void Reset(){
  }
  
  public void Begin()
	{
		int criRatio = Parameters[(int) Adrenaline.Index.CriRatio];
		AddCritical(criRatio);
	}
}

public class Adrenaline : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot 0 holds the lifetime and slot 1 the critical amount, in the array passed whole to the
	/// buff.
	/// </summary>
	public enum Index : int
	{
		LifeTime = 0,
		CriRatio,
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

    // A dead caster gets no buff.
    if(IsDead()) yield break;
    // The buff goes on the caster, since no target is given.
    AddBuff("Adrenaline_Buff", Property.parameters);
  }

}
