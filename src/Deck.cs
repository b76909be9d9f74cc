using System.Collections.Generic;

using MR;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;

/// <summary>
/// The player's three battle decks. Deck N owns character slots 3N to 3N+2 and cardmon slots 6N to
/// 6N+5, so CharacterSlots holds 9 slots and CardmonSlots 18, in the same order as the deck
/// registration packets.
/// </summary>
internal class Deck
{
	public const int DeckCount = 3;
	public const int CharacterCountPerDeck = 3;
	public const int CardmonCountPerDeck = 6;

	public const int CharacterSlotCount = DeckCount * CharacterCountPerDeck;
	public const int CardmonSlotCount = DeckCount * CardmonCountPerDeck;

	private DataBinder m_dataBinder;

	private DeckSlot[] m_characterSlots = new DeckSlot[CharacterSlotCount];
	private DeckSlot[] m_cardmonSlots = new DeckSlot[CardmonSlotCount];

	public Deck()
	{
		for (int i = 0; i < CharacterSlotCount; ++i)
		{
			m_characterSlots[i] = new DeckSlot(i, ActorType.Character);
		}

		for (int i = 0; i < CardmonSlotCount; ++i)
		{
			m_cardmonSlots[i] = new DeckSlot(i, ActorType.Cardmon);
		}
	}

	/// <summary>
	/// Fills the slots in order from slot 0, so deck 0 is filled first; actors beyond the slot count
	/// are left out.
	/// </summary>
	public Deck(CharacterData[] characters, CardmonData[] cardmons) : this()
	{
		for (int i = 0; i < characters.Length && i < CharacterSlotCount; ++i)
		{
			SetCharacter(i, characters[i].DataBinder);
		}

		for (int i = 0; i < cardmons.Length && i < CardmonSlotCount; ++i)
		{
			SetCardmon(i, cardmons[i].DataBinder);
		}
	}

	/// <summary>
	/// Built lazily once. Each slot is bound under its button name, 1-based and two-digit:
	/// "CharacterSlot01" to "CharacterSlot09" and "CardmonSlot01" to "CardmonSlot18".
	/// </summary>
	public DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_dataBinder = new DataBinder();

				for (int i = 0; i < CharacterSlotCount; ++i)
				{
					m_dataBinder.SetDelegator<DataBinder>(string.Format("CharacterSlot{0:00}", i + 1), m_characterSlots[i].DataBinder.SelfDelegator);
				}

				for (int i = 0; i < CardmonSlotCount; ++i)
				{
					m_dataBinder.SetDelegator<DataBinder>(string.Format("CardmonSlot{0:00}", i + 1), m_cardmonSlots[i].DataBinder.SelfDelegator);
				}
			}

			return m_dataBinder;
		}
	}

	public DeckSlot[] CharacterSlots
	{
		get { return m_characterSlots; }
	}

	public DeckSlot[] CardmonSlots
	{
		get { return m_cardmonSlots; }
	}

	/// <summary>
	/// The three character slots of one deck; slot 0 of the result is that deck's leader.
	/// </summary>
	public DeckSlot[] GetCharacterSlot(int deckIndex)
	{
		return GetSlots(m_characterSlots, deckIndex, CharacterCountPerDeck);
	}

	public DeckSlot[] GetCardmonSlots(int deckIndex)
	{
		return GetSlots(m_cardmonSlots, deckIndex, CardmonCountPerDeck);
	}

	/// <summary>
	/// A new list of the actors in every deck, characters first, empty slots skipped.
	/// </summary>
	public List<ActorData> GetActorDatas()
	{
		List<ActorData> ret = new List<ActorData>();

		AddActorDatas(m_characterSlots, ref ret);
		AddActorDatas(m_cardmonSlots, ref ret);

		return ret;
	}

	public List<ActorData> GetActorDatas(int deckIndex)
	{
		List<ActorData> ret = new List<ActorData>();

		AddActorDatas(GetCharacterSlot(deckIndex), ref ret);
		AddActorDatas(GetCardmonSlots(deckIndex), ref ret);

		return ret;
	}

	/// <summary>
	/// 27 UIDs in packet order: the 9 character slots, then the 18 cardmon slots; an empty slot
	/// gives 0.
	/// </summary>
	public List<long> GetDeckActorUIDs()
	{
		List<long> ret = new List<long>(CharacterSlotCount + CardmonSlotCount);

		foreach (DeckSlot slot in m_characterSlots)
		{
			ret.Add(slot.IsEmpty ? 0L : slot.UID);
		}

		foreach (DeckSlot slot in m_cardmonSlots)
		{
			ret.Add(slot.IsEmpty ? 0L : slot.UID);
		}

		return ret;
	}

	/// <summary>
	/// Original IDs of the characters in one deck, which is what item sets are matched against.
	/// </summary>
	public List<int> GetDeckCharacterIDs(int deckIndex)
	{
		return GetOriginalIDs(GetCharacterSlot(deckIndex));
	}

	public List<int> GetDeckCardmonIDs(int deckIndex)
	{
		return GetOriginalIDs(GetCardmonSlots(deckIndex));
	}

	/// <summary>
	/// Counts the characters and cardmons of one deck that have the given element.
	/// </summary>
	public int GetElementCount(Element element, int deckIndex)
	{
		List<ActorData> actorDatas = GetActorDatas(deckIndex);

		return actorDatas.FindAll(rhs => rhs.Element == element).Count;
	}

	/// <summary>
	/// A null binder empties the slot; the slot keeps the actor's RegisteredSlotIdx in step.
	/// </summary>
	public void SetCharacter(int index, DataBinder actorDataBinder)
	{
		Log.Error(0 <= index && index < CharacterSlotCount, "Deck Character Index {0} Is Invalid..!", index);

		m_characterSlots[index].ActorDataBinder = actorDataBinder;
	}

	/// <summary>
	/// Places a character from the inventory by UID; UID 0 empties the slot.
	/// </summary>
	public void SetCharacter(int index, long uid)
	{
		CharacterData characterData = (0L == uid) ? null : SingleTon<UserData>.Instance.CharacterInven.GetItem(uid);

		SetCharacter(index, null == characterData ? null : characterData.DataBinder);
	}

	/// <summary>
	/// Replaces every character slot from the server's list, slot i taking uids[i]. All slots are
	/// emptied first, so an actor moving between slots is not released by its old slot afterwards.
	/// </summary>
	public void SetCharacter(long[] uids)
	{
		foreach (DeckSlot slot in m_characterSlots)
		{
			slot.ActorDataBinder = null;
		}

		for (int i = 0; i < uids.Length && i < CharacterSlotCount; ++i)
		{
			SetCharacter(i, uids[i]);
		}
	}

	public void SetCardmon(int index, DataBinder actorDataBinder)
	{
		Log.Error(0 <= index && index < CardmonSlotCount, "Deck Cardmon Index {0} Is Invalid..!", index);

		m_cardmonSlots[index].ActorDataBinder = actorDataBinder;
	}

	public void SetCardmon(int index, long uid)
	{
		CardmonData cardmonData = (0L == uid) ? null : SingleTon<UserData>.Instance.CardmonInven.GetItem(uid);

		SetCardmon(index, null == cardmonData ? null : cardmonData.DataBinder);
	}

	public void SetCardmons(long[] uids)
	{
		foreach (DeckSlot slot in m_cardmonSlots)
		{
			slot.ActorDataBinder = null;
		}

		for (int i = 0; i < uids.Length && i < CardmonSlotCount; ++i)
		{
			SetCardmon(i, uids[i]);
		}
	}

	/// <summary>
	/// Sends the edited deck (GlobalData.NewDeckUIDs) to the server when any slot differs from the
	/// deck as it was before editing (GlobalData.OriginDeckUIDs). With syncLocal the selected deck
	/// index is checked and saved locally first. The sent deck becomes the new baseline until the
	/// server's reply replaces it with the registered one.
	/// </summary>
	public static void Sync(bool syncLocal = true)
	{
		if (syncLocal)
		{
			LocalSaveData.EnsureSelectedDeckIndex();
		}

		List<long> originUIDs = GlobalData.OriginDeckUIDs;
		List<long> newUIDs = GlobalData.NewDeckUIDs;

		if (null == originUIDs || null == newUIDs)
		{
			return;
		}

		if (false == IsChanged(originUIDs, newUIDs))
		{
			return;
		}

		PKT_MR_CS_REGISTER_CARD_DECK packet = new PKT_MR_CS_REGISTER_CARD_DECK();
		packet.oldCharacaterUID = originUIDs.GetRange(0, CharacterSlotCount).ToArray();
		packet.oldCardmonUID = originUIDs.GetRange(CharacterSlotCount, CardmonSlotCount).ToArray();
		packet.newCharacterUID = newUIDs.GetRange(0, CharacterSlotCount).ToArray();
		packet.newCardmonUID = newUIDs.GetRange(CharacterSlotCount, CardmonSlotCount).ToArray();

		GlobalData.OriginDeckUIDs = newUIDs;
		GlobalData.NewDeckUIDs = null;

		MRNetwork.GameServer.Enqueue(packet);
	}

	private static bool IsChanged(List<long> originUIDs, List<long> newUIDs)
	{
		if (originUIDs.Count != newUIDs.Count)
		{
			return true;
		}

		for (int i = 0; i < newUIDs.Count; ++i)
		{
			if (originUIDs[i] != newUIDs[i])
			{
				return true;
			}
		}

		return false;
	}

	private static DeckSlot[] GetSlots(DeckSlot[] slots, int deckIndex, int countPerDeck)
	{
		Log.Error(0 <= deckIndex && deckIndex < DeckCount, "Deck Index {0} Is Invalid..!", deckIndex);

		DeckSlot[] ret = new DeckSlot[countPerDeck];
		System.Array.Copy(slots, deckIndex * countPerDeck, ret, 0, countPerDeck);

		return ret;
	}

	private static void AddActorDatas(DeckSlot[] slots, ref List<ActorData> actorDatas)
	{
		foreach (DeckSlot slot in slots)
		{
			if (false == slot.IsEmpty)
			{
				actorDatas.Add(slot.ActorData);
			}
		}
	}

	private static List<int> GetOriginalIDs(DeckSlot[] slots)
	{
		List<int> ret = new List<int>();

		foreach (DeckSlot slot in slots)
		{
			if (false == slot.IsEmpty)
			{
				ret.Add(slot.ActorData.OriginalID);
			}
		}

		return ret;
	}
}
