/*
 * Registers ObserveHitInfo as a hit observer in Begin and removes it in End. While the buff is
 * active, every observed hit makes the owner hit the attacker back. The lifetime comes from the
 * BuffLIfeTime slot of VitaReflector.Index.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using Shared;

public class VitaReflector_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }
	public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public float GetLifeTime() { return Parameters[(int)VitaReflector.Index.BuffLIfeTime]; }
	public float GetRepeatTime() { return 0; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }

	public void Begin()
	{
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
		// A dead attacker is skipped, so no counter hit or reflect text appears.
		if (hitInfo.attacker.IsDead)
		{
			return;
		}
		int damageRatio = Parameters[(int)VitaReflector.Index.DamageRatio];
		// The counter hit uses the DamageRatio slot of VitaReflector.Index.
		HitTarget(hitInfo.attacker, damageRatio, HitReason.Skill, false);
		ShowEffect(damageRatio);
	}
	
	private void ShowEffect(int damageRatio)
	{
		PlayEffectOnce("fx_common_text_reflect_01");
	}
	public void Reset()
	{
		Actor.DynamicProperty[PropertyName] = (int)(caster.Status.Atk * Parameters[(int)VitaReflector.Index.DamageRatio] / 100f);
	}
}
