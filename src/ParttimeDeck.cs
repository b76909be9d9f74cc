/*
 * Holds one part-time deck of six slots, each bound to an actor's binder or empty, and exposes
 * them to the UI under CardSlot01 to CardSlot06. Queries walk the slots in order and skip empty
 * ones, filtering by actor type or UID where asked.
 */
using System.Collections.Generic;

using Shared.Data;
using Shared.UnityDebug;

internal class PartTimeDeck
{
	private DataBinder m_dataBinder;

	private PartTimeDeckSlot[] m_decks = new PartTimeDeckSlot[6];

	public PartTimeDeck(int deckIndex)
	{
		// Slots carry global indexes: deck 0 owns 0 to 5, and deck 2 owns 12 to 17.
		int startIndex = 6 * deckIndex;

		m_decks = new PartTimeDeckSlot[6];
		for (int i = 0; i < 6; ++i)
		{
			m_decks[i] = new PartTimeDeckSlot(i + startIndex);
			m_decks[i].ActorDataBinder = null;
		}
	}

	public DataBinder DataBinder
	{
		get
		{
			// Built once; each slot's own binder is attached through its SelfDelegator, slot 0 as
			// CardSlot01 through slot 5 as CardSlot06.
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator<DataBinder>("CardSlot01", m_decks[0].DataBinder.SelfDelegator);
				m_dataBinder.SetDelegator<DataBinder>("CardSlot02", m_decks[1].DataBinder.SelfDelegator);
				m_dataBinder.SetDelegator<DataBinder>("CardSlot03", m_decks[2].DataBinder.SelfDelegator);
				m_dataBinder.SetDelegator<DataBinder>("CardSlot04", m_decks[3].DataBinder.SelfDelegator);
				m_dataBinder.SetDelegator<DataBinder>("CardSlot05", m_decks[4].DataBinder.SelfDelegator);
				m_dataBinder.SetDelegator<DataBinder>("CardSlot06", m_decks[5].DataBinder.SelfDelegator);
			}


			return m_dataBinder;
		}
	}

	public PartTimeDeckSlot[] DeckSlots
	{
		get
		{
			return m_decks;
		}
	}

	/// <summary>
	/// A new list on each read, in slot order, with empty slots left out; a deck with no actors
	/// gives an empty list.
	/// </summary>
	public List<ActorData> ActorDatas
	{
		get
		{
			List<ActorData> ret = new List<ActorData>();

			foreach (PartTimeDeckSlot deckSlot in m_decks)
			{
				if (!deckSlot.IsEmpty)
				{
					ret.Add(deckSlot.ActorData);
				}
			}

			return ret;
		}
	}

	public void SetDeckItem(int index, ActorData actorData)
	{
		Log.Error(index >= 0 && index < m_decks.Length, "PartTimeDeck Index {0} Is Invalid..!", index);

		// Passing null empties the slot; otherwise the slot is given the actor's binder.
		m_decks[index].ActorDataBinder = actorData == null ? null : actorData.DataBinder;
	}

	/// <summary>
	/// Appends to the caller's list without clearing it, so calling GetCharacter and then
	/// GetCardmon on one list collects both types.
	/// </summary>
	public void GetCharacter(ref List<ActorData> actorDatas)
	{
		foreach (PartTimeDeckSlot deckSlot in m_decks)
		{
			if (!deckSlot.IsEmpty && deckSlot.ActorType == ActorType.Character)
			{
				actorDatas.Add(deckSlot.ActorData);
			}
		}
	}

	public void GetCardmon(ref List<ActorData> actorDatas)
	{
		foreach (PartTimeDeckSlot deckSlot in m_decks)
		{
			if (!deckSlot.IsEmpty && deckSlot.ActorType == ActorType.Cardmon)
			{
				actorDatas.Add(deckSlot.ActorData);
			}
		}
	}

	public bool ContainsCharacter(long uid)
	{
		foreach (PartTimeDeckSlot deckSlot in m_decks)
		{
			if (!deckSlot.IsEmpty && deckSlot.ActorType == ActorType.Character && deckSlot.ActorData.UID == uid)
			{
				return true;
			}
		}

		return false;
	}

	public bool ContainsCardmon(long uid)
	{
		foreach (PartTimeDeckSlot deckSlot in m_decks)
		{
			if (!deckSlot.IsEmpty && deckSlot.ActorType == ActorType.Cardmon && deckSlot.ActorData.UID == uid)
			{
				return true;
			}
		}

		return false;
	}
}
