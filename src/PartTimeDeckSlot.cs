/*
 * Holds one numbered slot that may contain an actor's data binder and keeps that actor's
 * registered part-time index matching the slot. Assigning ActorDataBinder releases the previous
 * actor by resetting its index to -1, then registers the new actor with this slot's index. The
 * DataBinder, built on first access, publishes the held binder under "DeckSlot" and the slot
 * itself under "Self".
 */
using Shared.Data;
using System;
using System.Runtime.CompilerServices;

public class PartTimeDeckSlot
{
	private ActorData m_actorData;
	private DataBinder m_dataBinder;
	private int m_index = -1;
	private DataSource<DataBinder> m_dataSource = new DataSource<DataBinder>((DataBinder) null);
	private DataSource<PartTimeDeckSlot> m_self = new DataSource<PartTimeDeckSlot>((PartTimeDeckSlot) null);

	public PartTimeDeckSlot(int index)
	{
		this.m_index = index;
	}

	public ActorType ActorType
	{
		get
		{
			if (this.m_actorData != null)
			{
				return this.m_actorData.ActorType;
			}
			return ActorType.Invalid;
		}
	}

	public DataBinder ActorDataBinder
	{
		get
		{
			return this.m_dataSource.Data;
		}
		set
		{
			// Releases the outgoing actor first, so an actor replaced or removed here stops
			// claiming this slot.
			if (this.m_actorData != null)
			{
				this.m_actorData.RegisteredPartTimeIndex = -1;
			}
			if (value == null)
			{
				this.m_actorData = null;
				this.m_dataSource.Data = null;
				return;
			}
			this.m_actorData = value.Get<ActorData>("Self");
			this.m_actorData.RegisteredPartTimeIndex = this.m_index;
			this.m_dataSource.Data = value;
		}
	}

	internal ActorData ActorData
	{
		get
		{
			return this.m_actorData;
		}
	}

	public DataBinder DataBinder
	{
		get
		{
			if (this.m_dataBinder == null)
			{
				this.m_dataBinder = new DataBinder();
				this.m_dataBinder.SetDelegator<DataBinder>("DeckSlot", this.m_dataSource.Delegator);
				this.m_dataBinder.SetDelegator<PartTimeDeckSlot>("Self", this.m_self.Delegator);
				// The self reference is published only once the binder is first requested.
				this.m_self.Data = this;
			}
			return this.m_dataBinder;
		}
	}

	public bool IsEmpty
	{
		get
		{
			return this.m_actorData == null;
		}
	}

	public int Index
	{
		get
		{
			return this.m_index;
		}
	}

	public long UID
	{
		get
		{
			// Reads the actor directly, so callers should check IsEmpty first.
			return this.m_actorData.UID;
		}
	}
}
