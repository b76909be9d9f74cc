/*
 * Trades health for attack. After the casting effects and start delay, the skill calls AddBuff
 * with BloodDesire_Buff and the skill's parameter array. On Begin the buff raises the attack ratio
 * by the AtkRatio parameter and lowers the HP ratio by the HPRatio parameter. End undoes only the
 * attack change, with no matching AddHPRatio call.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class BloodDesire_Buff : ActorBuffScript, IBuffScript
{
  public int[]			Parameters {get; set;}
  public BuffProperty		Property {get; set;}
  public BaseCharacter	Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  
  public float	GetLifeTime()		{ return (float) Parameters[(int)BloodDesire.Index.BuffTime]; }
  public float	GetRepeatTime()	{ return (float)  0.0f; }
	public bool		IsUpdate 				{ get { return false; } }
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  public void End()
	{
		int atkRatio = Parameters[(int) BloodDesire.Index.AtkRatio];
		AddAtkRatio(-atkRatio);
  }
  public void Reset(){
  }
  
  public void Begin()
	{
		int atkRatio = Parameters[(int) BloodDesire.Index.AtkRatio];
		int damageRatio = Parameters[(int) BloodDesire.Index.HPRatio];

		AddAtkRatio(atkRatio);
		AddHPRatio(-damageRatio);
	}
}

public class BloodDesire : ActorScript, ISkillScript
{
	/// <summary>
	/// These are positions in the skill's parameter array, and the byte-backed values are cast to
	/// int when used as indexes.
	/// </summary>
	public enum Index : byte
	{
		BuffTime = 0,
		HPRatio,
		AtkRatio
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
    // The AI avoids this skill below 20% health: with a MaxHP of 1000 it returns NoSituation
    // whenever HP is under 200.
    if(Actor.Status.HP < Actor.Status.MaxHP * 0.2f)
      return Skill.Condition.NoSituation;

    return Skill.Condition.Available;
  }

  public void Begin() {}
  public void Update() {}
  public void End()	{ StopEffect(); }

  public IEnumerator<CoroutinePhase> Coroutine()
  {
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return Suspend.Do(Property.startTime);

    if(IsDead()) yield break;

    AddBuff("BloodDesire_Buff", Property.parameters);
  }
}
