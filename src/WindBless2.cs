using UnityEngine;
using System.Collections.Generic;

using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

// 바람축복
public class WindBless_Buff : ActorBuffScript, IBuffScript
{
	public int defRatio;
	public int atkspeedRatio;
	public int movespeedRatio;
  
  public int[] Parameters { get; set; }
  public BuffProperty		Property {get; set;}
  public BaseCharacter	 Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  

  public float	GetLifeTime()		{ return (float) Parameters[(int)WindBless2.Index.LifeTime]; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate 				{ get { return false; } }
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  /// <summary>
  /// Subtracts exactly the values stored in Begin, so the caster's stats return to where they were
  /// only if Begin ran first.
  /// </summary>
  public void End()
	{
		AddDef(-defRatio);
		AddAtkSpeedRatio(-atkspeedRatio);
		AddSpeedRatio(-movespeedRatio);
	}
  public void Reset(){
  }
  
  public void Begin()
	{
		// Values are cached in fields so End reverts the same amounts even if Parameters is
		// reassigned later.
		defRatio = Parameters[(int) WindBless2.Index.DefRatio];
		atkspeedRatio = Parameters[(int) WindBless2.Index.AtkSpeedRatio];
		movespeedRatio = Parameters[(int) WindBless2.Index.MoveSpeedRatio];
		
		AddDef(defRatio);
		AddAtkSpeedRatio(atkspeedRatio);
		AddSpeedRatio(movespeedRatio);
	}
}

// 바람축복의 버프
public class WindBless2_Buff : ActorBuffScript, IBuffScript
{
  public int defRatio;
  public int atkspeedRatio;
  public int movespeedRatio;
  
  public int[] Parameters { get; set; }
  public BuffProperty		Property {get; set;}
  public BaseCharacter	 Caster {set { SetCaster(value); }}
  public BaseCharacter	Subject{set { SetOwner (value as MRCharacter); }}
  
  public float	GetLifeTime()		{ return (float) Parameters[(int)WindBless2.Index.LifeTime]; }
  public float	GetRepeatTime()	{ return (float) 0.0f; }
	public bool		IsUpdate {get{ return false; }}
  public string PropertyName {get { return ""; }}
  public void Repeat(){
  }
  public void Update() {}
  
  /// <summary>
  /// Reverts the amounts cached by Begin; order of the three calls does not matter as each touches
  /// a separate stat.
  /// </summary>
  public void End()
  {
    AddDef(-defRatio);
    AddAtkSpeedRatio(-atkspeedRatio);
    AddSpeedRatio(-movespeedRatio);
  }
  public void Reset(){
  }
  
  public void Begin()
  {
    defRatio = Parameters[(int)WindBless2.Index.DefRatio];
    atkspeedRatio = Parameters[(int)WindBless2.Index.AtkSpeedRatio];
    movespeedRatio = Parameters[(int)WindBless2.Index.MoveSpeedRatio];

    AddDef(defRatio);
    AddAtkSpeedRatio(atkspeedRatio);
    AddSpeedRatio(movespeedRatio);
  }
}
   

// 바람축복 2
public class WindBless2 : ActorScript, ISkillScript
{
	public enum Index : int
	{
		DefRatio = 0,
    AtkSpeedRatio = 1,
    MoveSpeedRatio = 2,
		LifeTime = 3,
	}

  public SkillProperty	Property {get; set;}
  public MRCharacter		Caster {set { SetOwner(value); }}

	public int 		AnimationCount 	{get { return 1; }}
  public string AnimationName		{get { return "skill"; }}
  public float	Duration				{get { return 0.0f; }}

  public Skill.Condition GetCondition()
  {
		// Any ally in range enables the skill; the result is reported as ENEMY, the same code the
		// other skills use for "usable".
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance, false, -1);
    if(0 != friends.Length) return Skill.Condition.Available;
    return Skill.Condition.NoTarget;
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
    PlaySound(Property.castingSFX);

    yield return Suspend.Do(Property.startTime);

    {
      PlayEffectOnce(Property.castingFX2);
      PlaySound(Property.voiceSFX);
    }

    // A caster that died during the wind-up grants nothing.
    if(IsDead()) yield break;
    AddBuff("WindBless2_Buff", Property.parameters); // 본인에게 먼저 
    // Seven targets in total: the caster plus six allies.
    int targetCount = 7;

    // With a count of one only the caster is buffed.
    if(targetCount == 1) yield break; // 다인

		// The caster already has the buff, so allies are capped at targetCount - 1, for example 7
		// - 1 = 6.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, true, (targetCount-1));

    foreach(MRCharacter friend in friends)
      AddBuff(friend, "WindBless2_Buff", Property.parameters);
  }
}
