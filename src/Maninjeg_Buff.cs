/*
 * Buff that turns off the subject's AI and sends it to a random position, once at Begin and again
 * on every repeat, until End turns the AI back on. Life and repeat times come straight from
 * Maninjeg's parameter slots, so they are whole seconds converted to float.
 */
using UnityEngine;
using SharedEngine.Game;

public class Maninjeg_Buff : ActorBuffScript, IBuffScript
{	
	#region Implement IBuffScript
	public int[] Parameters
	{
		get;
		set;
	}
	
	public SharedEngine.Tables.BuffProperty Property
	{
		get;
		set;
	}
	
	public BaseCharacter Caster
	{
		set { SetCaster(value); }
	}
	
	public BaseCharacter Subject
	{
		set { SetOwner(value as MRCharacter); }
	}
	
	public float GetLifeTime()
	{
		return Parameters[(int)Maninjeg.Index.BuffLifeTime];
	}
	
	public float GetRepeatTime()
	{
		return Parameters[(int)Maninjeg.Index.BuffRepeatTime];
	}
	
	public bool IsUpdate
	{
		get { return false; }
	}
	
	public string PropertyName
	{
		get { return string.Empty; }
	}
	
	public HitInfo hitInfo;
	
	
	public void Begin()
	{
		DisableAI();
		
		// The random move runs only if the subject's action really became MovePos, so a subject
		// whose action change did not take stays put.
		SetAction("MovePos");
		if( "MovePos" == Action )
			GoToRandomPosition(0.1f, 0.1f);
	}
	
	public void Repeat()
	{
		SetAction("MovePos");
		if( "MovePos" == Action )
			GoToRandomPosition(0.1f, 0.1f);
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
	#endregion
}
