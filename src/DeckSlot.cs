/*
 * Models one deck slot, with a fixed index and actor type, that may hold one actor's data binder.
 * Assigning ActorDataBinder moves the slot registration: the previous actor's RegisteredSlotIdx
 * goes back to -1, and the new actor, read from the binder's "Self" entry, gets this slot's index.
 * The slot's own DataBinder exposes the held binder under "DeckSlot" and the slot itself under
 * "Self".
 */
using Shared.Data;
using Shared.UnityDebug;

public class DeckSlot
{
    int m_index					 = -1;
    ActorType m_type			 = ActorType.Invalid;
    ActorData m_actorData	     = null;

    DataBinder m_dataBinder      = null;
    DataSource<DataBinder> m_dataSource   = new DataSource<DataBinder>(null);
    DataSource<DeckSlot> m_self           = new DataSource<DeckSlot>(null);

    public DeckSlot(int index, ActorType deckType)
    {
        m_index = index;
        m_type = deckType;
    }

    public DataBinder DataBinder
    {
        get
        {
            // Built on first access, and m_self is filled only here, so "Self" stays null until
            // DataBinder has been read once.
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("DeckSlot", m_dataSource.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);

                m_self.Data = this;
            }

            return m_dataBinder;
        }
    }

    public ActorType DeckType
    {
        get { return m_type; }
    }

    public int Index
    {
        get { return m_index; }
    }

    public DataDelegator<DataBinder> ActorDataSelf
    {
        get { return m_dataSource.Delegator; }
    }

    public DataBinder ActorDataBinder		// 여기에 액터데이터를 설정, 슬롯에 설정된 액터데이터를 가져옴
    {
        get { return m_dataSource.Data; }
        set
        {
            // The old actor is unregistered first, so reassigning the same binder still ends with
            // its index set again below.
            if (null != m_actorData)
            {
                m_actorData.RegisteredSlotIdx = -1;
            }

            if (null == value)
            {
                m_actorData = null;
                m_dataSource.Data = null;
            }
            else
            {
                m_actorData = value.Get<ActorData>("Self");
                m_actorData.RegisteredSlotIdx = m_index;
                m_dataSource.Data = value;
            }
        }
    }
    internal ActorData ActorData
    {
        get { return m_actorData; }
    }

    /// <summary>
    /// Valid only while IsEmpty is false, because an empty slot has no actor data to read.
    /// </summary>
    public long UID
    {
        get { return m_actorData.UID; }
    }

    public bool IsEmpty
    {
        get
        {
            if (null != m_actorData)
            {
                return false;
            }

            return true;
        }
    }
}
