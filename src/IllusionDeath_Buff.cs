/*
 * Buff that takes control of its owner. Begin disables the AI and End turns it back on. At start
 * and at every repeat interval it sets the MovePos action and calls GoToRandomPosition(10, 15).
 * The interval and lifetime come from the parameters set by IllusionDeath.
 */
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class IllusionDeath_Buff : ActorBuffScript, IBuffScript
{
	public HitInfo hitInfo;

	public BaseCharacter Caster{ set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public BuffProperty Property{ get; set; }
	public int[] Parameters{ get; set; }
	public float GetLifeTime() { return Parameters[(int)IllusionDeath.Index.BuffLifeTime]; }
	public float GetRepeatTime() { return Parameters[(int)IllusionDeath.Index.BuffRepeatTime]; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }

	public void Begin()
	{
		DisableAI();
		SetAction("MovePos");

		// The move is issued only when the action really became MovePos after SetAction.
		if("MovePos" == Action)
			GoToRandomPosition(10, 15);
	}
	
	public void Repeat()
	{
		SetAction("MovePos");

		// The same guard as in Begin, repeated on each repeat tick so the owner keeps being sent
		// somewhere new.
		if("MovePos" == Action)
			GoToRandomPosition(10, 15);
	}
	
	public void Update()
	{
	}
	
	public void End()
	{
		EnableAI();
	}

	public void Reset()
	{
	}
}
