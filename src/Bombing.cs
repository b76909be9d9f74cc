/*
 * Drops a series of bombs on enemies. After the start delay, the coroutine runs TargetCount
 * rounds, each spawning a target trigger 10 units above and 10 units to the side of a chosen
 * enemy, with a 0.2 s pause between rounds. When a trigger finishes moving, Bombing_TargetTrigger
 * shakes the camera, then damages and knocks down its target. It then does the same to the enemies
 * found around the trigger's position. Each trigger gets the whole parameter array, so both
 * classes rely on the same Index layout.
 */
using UnityEngine;
using System.Collections.Generic;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Bombing_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
  public int[]			Parameters {get; set;}
  public TargetTrigger	TargetTrigger {get; set;}
  public GameObject	OwnerObject { set { SetOwner(value); }}
  public GameObject	TargetObject { set { SetTarget(value); }}
  
  public void OnBegin()
  {
  }
  
  public void OnEnd()
  {
  }
  
  public void OnUpdate()
  {
  }

  public void OnDoneMove()
  {
	if(null == Target) return;
	MRUtil.ShakeCamera("strong");
    
	int damageRatio = Parameters[(int) Bombing.Index.DamageRatio];
	// DownTime is stored in tenths of a second, so a parameter of 15 gives 1.5 s of knockdown.
	float downTime = Parameters[(int) Bombing.Index.DownTime] / 10.0f;
	HitTarget(Target,damageRatio, HitReason.Skill);
	PlayEffectOnce(Target.gameObject, "fx_pc_launcher_bombing_explo_01");
	PlayEffectOnce(Target.gameObject, "fx_common_hit_bomb_01");
	PlaySound("sfx_pc_launcher_bombing_02");
	SetTargetDownTime(Target, downTime);
	SetTargetAction(Target, "Down");

    // The extra array holds the direct target, which was already hit above, and the search is
    // centred on the trigger's position rather than on the target.
    MRCharacter[] targets = FindEnemies(5.0f, TargetSort.Distance, TargetTrigger.transform.position, false, -1, new MRCharacter[]{ Target });
      foreach(MRCharacter character in targets)
      {
       	HitTarget(character, damageRatio, HitReason.Skill);
		PlayEffectOnce(character.gameObject, "fx_pc_launcher_bombing_explo_01");
		PlayEffectOnce(character.gameObject, "fx_common_hit_bomb_01");
		PlaySound("sfx_pc_launcher_bombing_02");
		SetTargetDownTime(character, downTime);
		SetTargetAction(character, "Down");
      }
  }
}

public class Bombing : ActorScript, ISkillScript
{
	public enum Index : int
	{
		DamageRatio = 0,
		DownTime,
		TargetCount,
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
    // This is captured before the delay, so a fallback target is still there if no random enemy is
    // found later.
    MRCharacter beginTarget = Actor.TargetCharacter;
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return Suspend.Do(Property.startTime);

    if(IsDead()) yield break;
    
	int targetCount = Property.parameters[(int)Index.TargetCount];

	for(int i = 0; i < targetCount; i++)
	{
		MRCharacter target = FindRandomEnemy(Property.range, false, null);
		if(null == target) target = beginTarget;
		// With neither a random enemy nor a cast-time target, the remaining drops are abandoned.
		if(null == target)	yield break;
		Vector3 origin = target.transform.position;
		origin.y += 10;
		// The spawn point goes opposite the sign of the facing x: facing x ≤ 0 puts it at +10 on
		// x, otherwise at −10.
		if(Actor.transform.forward.x <= 0) origin.x += 10;
		else origin.x += -10;
		CreateTargetTrigger(Property.targetTrigger, Actor, target, origin, Property.parameters);
		yield return Suspend.Do(0.2f);
	}
  }
}
