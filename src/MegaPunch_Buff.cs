/*
 * Temporary buff that raises its holder's speed ratio by the MoveSpeed slot, for a lifetime read
 * from the BuffLife slot of the skill's parameters.
 */
using SharedEngine.Game;
using SharedEngine.Tables;

public class MegaPunch_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters
	{
		get;
		set;
	}
	
	public BuffProperty Property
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
		return Parameters[(int)MegaPunch.Index.BuffLife];
	}
	
	public float GetRepeatTime()
	{
		return 0;
	}
	
	public bool IsUpdate
	{
		get { return false; }
	}
	
	public string PropertyName
	{
		get
		{
			return string.Empty;
		}
	}
	public int speedRatio;
	
	public void Begin()
	{
		speedRatio = Parameters[(int)MegaPunch.Index.MoveSpeed];
		AddSpeedRatio(speedRatio);
	}
	
	public void Repeat()
	{
	}
	
	public void Update()
	{
	}
	
	/// <summary>
	/// Re-reads the same slot and subtracts it, so with MoveSpeed 20 the +20 added in Begin is
	/// undone, provided Parameters has not changed in between.
	/// </summary>
	public void End()
	{
		speedRatio = Parameters[(int)MegaPunch.Index.MoveSpeed];
		AddSpeedRatio(-speedRatio);
	}
	
	public void Reset()
	{
	}
}
