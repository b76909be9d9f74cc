/*
 * Describes one collection entry read from XML attributes: up to thirty member IDs, a reward item
 * and display data. AcquireIDs turns the numbered slot fields into a compact ID list, and
 * DataBinder exposes the values to the UI through named delegators. The binder itself is built on
 * first read, but its Items list and acquired count are rebuilt on every read. That rebuild uses
 * the cardmon or character tables and the user's collection.
 */
using System;
using System.Collections.Generic;

[global::System.Serializable]
public class CollectionProperty
{
	[global::System.Xml.Serialization.XmlAttributeAttribute("ID")]
	public int id;

	[global::System.Xml.Serialization.XmlAttributeAttribute("NameID")]
	public int nameID;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Category")]
	public CollectionCategory category;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Type")]
	public MR.ItemType type;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Grade")]
	public int grade;

	/// <summary>
	/// The thirty acquire fields are slots for member IDs; a slot holding zero counts as empty and
	/// is dropped by AcquireIDs.
	/// </summary>
	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire1")]
	public int acquire1;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire2")]
	public int acquire2;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire3")]
	public int acquire3;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire4")]
	public int acquire4;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire5")]
	public int acquire5;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire6")]
	public int acquire6;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire7")]
	public int acquire7;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire8")]
	public int acquire8;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire9")]
	public int acquire9;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire10")]
	public int acquire10;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire11")]
	public int acquire11;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire12")]
	public int acquire12;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire13")]
	public int acquire13;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire14")]
	public int acquire14;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire15")]
	public int acquire15;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire16")]
	public int acquire16;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire17")]
	public int acquire17;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire18")]
	public int acquire18;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire19")]
	public int acquire19;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire20")]
	public int acquire20;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire21")]
	public int acquire21;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire22")]
	public int acquire22;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire23")]
	public int acquire23;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire24")]
	public int acquire24;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire25")]
	public int acquire25;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire26")]
	public int acquire26;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire27")]
	public int acquire27;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire28")]
	public int acquire28;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire29")]
	public int acquire29;

	[global::System.Xml.Serialization.XmlAttributeAttribute("Acquire30")]
	public int acquire30;

	[global::System.Xml.Serialization.XmlAttributeAttribute("ItemType")]
	public MR.ItemType itemType;

	[global::System.Xml.Serialization.XmlAttributeAttribute("ItemID")]
	public int itemID;

	[global::System.Xml.Serialization.XmlAttributeAttribute("ItemCount")]
	public int itemCount;
	
	/// <summary>
	/// Cache for AcquireIDs; it stays null until the first read and is not rebuilt afterwards, so
	/// later changes to the acquire fields are not seen.
	/// </summary>
	private List<int> m_acquireIDs = null;
	public int[] AcquireIDs
	{
		get
		{
			// The fields are filled during deserialization, so the list is built lazily
			// rather than in the constructor, after the XML values are in place.
			if (m_acquireIDs == null)
			{
				m_acquireIDs = new List<int>();

				// Zero slots are skipped while order is kept: acquire1=5, acquire2=0, acquire3=9
				// and the rest zero gives [5, 9].
				if (acquire1 != 0) m_acquireIDs.Add(acquire1);
				if (acquire2 != 0) m_acquireIDs.Add(acquire2);
				if (acquire3 != 0) m_acquireIDs.Add(acquire3);
				if (acquire4 != 0) m_acquireIDs.Add(acquire4);
				if (acquire5 != 0) m_acquireIDs.Add(acquire5);
				if (acquire6 != 0) m_acquireIDs.Add(acquire6);
				if (acquire7 != 0) m_acquireIDs.Add(acquire7);
				if (acquire8 != 0) m_acquireIDs.Add(acquire8);
				if (acquire9 != 0) m_acquireIDs.Add(acquire9);
				if (acquire10 != 0) m_acquireIDs.Add(acquire10);
				if (acquire11 != 0) m_acquireIDs.Add(acquire11);
				if (acquire12 != 0) m_acquireIDs.Add(acquire12);
				if (acquire13 != 0) m_acquireIDs.Add(acquire13);
				if (acquire14 != 0) m_acquireIDs.Add(acquire14);
				if (acquire15 != 0) m_acquireIDs.Add(acquire15);
				if (acquire16 != 0) m_acquireIDs.Add(acquire16);
				if (acquire17 != 0) m_acquireIDs.Add(acquire17);
				if (acquire18 != 0) m_acquireIDs.Add(acquire18);
				if (acquire19 != 0) m_acquireIDs.Add(acquire19);
				if (acquire20 != 0) m_acquireIDs.Add(acquire20);
				if (acquire21 != 0) m_acquireIDs.Add(acquire21);
				if (acquire22 != 0) m_acquireIDs.Add(acquire22);
				if (acquire23 != 0) m_acquireIDs.Add(acquire23);
				if (acquire24 != 0) m_acquireIDs.Add(acquire24);
				if (acquire25 != 0) m_acquireIDs.Add(acquire25);
				if (acquire26 != 0) m_acquireIDs.Add(acquire26);
				if (acquire27 != 0) m_acquireIDs.Add(acquire27);
				if (acquire28 != 0) m_acquireIDs.Add(acquire28);
				if (acquire29 != 0) m_acquireIDs.Add(acquire29);
				if (acquire30 != 0) m_acquireIDs.Add(acquire30);
			}

			// Returns a new array on each call, so callers cannot change the cached list through
			// it.
			return m_acquireIDs.ToArray();
		}
	}

	private Shared.Data.DataSource<int> m_nameID = new Shared.Data.DataSource<int>(0);
	private Shared.Data.DataSource<int> m_collectionCount = new Shared.Data.DataSource<int>(0);
	private Shared.Data.DataSource<int> m_acquireCount = new Shared.Data.DataSource<int>(0);
	private Shared.Data.DataSource<int> m_rewardCount = new Shared.Data.DataSource<int>(0);
	/// <summary>
	/// The reward icon stays null until the binder is first built.
	/// </summary>
	private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_rewardIcon = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
	private Shared.Data.DataBinderList m_dataBinderList = new Shared.Data.DataBinderList();
	/// <summary>
	/// Exposes the property itself under the Self key so bound UI can reach the whole entry.
	/// </summary>
	private Shared.Data.DataSource<CollectionProperty> m_self = new Shared.Data.DataSource<CollectionProperty>(null);

	private Shared.Data.DataBinder m_dataBinder = null;
	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			// Cleared first so the member list is rebuilt rather than appended calsanex each read;
			// without this, items would be duplicated every time the binder is fetched.
			m_dataBinderList.Clear();

			// Values set in this block are captured once; edits to nameID, itemCount or the reward
			// item fields after the first read are not pushed to the binder.
			if (m_dataBinder == null)
			{
				m_self.Data = this;
				// Member count from the non-zero slots; with the [5, 9] example this is 2.
				m_collectionCount.Data = AcquireIDs.Length;
				m_rewardCount.Data = itemCount;
				m_rewardIcon.Data = MRUtil.GetItemIcon(itemType, itemID);
				m_nameID.Data = nameID;
				m_dataBinder = new Shared.Data.DataBinder();
				m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
				m_dataBinder.SetDelegator("AcquireCountNumber", m_acquireCount.Delegator);
				m_dataBinder.SetDelegator("CollectionCountNumber", m_collectionCount.Delegator);
				m_dataBinder.SetDelegator("Items", m_dataBinderList.Delegator);
				m_dataBinder.SetDelegator("RewardCountNumber", m_rewardCount.Delegator);
				m_dataBinder.SetDelegator("RewardIcon", m_rewardIcon.Delegator);
				m_dataBinder.SetDelegator("Self", m_self.Delegator);
			}

			// Recounted on every read, so the acquired number follows the user's current
			// collection.
			var acquireCount = 0;
			// Only Cardmon and Character types fill Items; any other type leaves Items empty and
			// the acquired count at zero.
			switch (type)
			{
			case MR.ItemType.Cardmon:
				foreach (var acquireID in AcquireIDs)
				{
					// Each acquire ID is matched against the cardmon table's collection IDs, and
					// the same ID, narrowed to short, is checked against the user's owned
					// cardmons.
					var cardmonProperty = CardmonTable.GetPropertyByCollectionID(acquireID);
					m_dataBinderList.AddData(cardmonProperty.DataBinder);
					if (Shared.Helper.SingleTon<UserData>.Instance.Collection.HasCardmon((short)acquireID))
						++acquireCount;
				}
				break;
			case MR.ItemType.Character:
				foreach (var acquireID in AcquireIDs)
				{
					// Same flow for characters: with members [5, 9] and only 9 owned, Items holds
					// two binders and AcquireCountNumber becomes 1.
					var characterProperty = CharacterTable.GetPropertyByCollectionID(acquireID);
					m_dataBinderList.AddData(characterProperty.DataBinder);
					if (Shared.Helper.SingleTon<UserData>.Instance.Collection.HasCharacter((short)acquireID))
						++acquireCount;
				}
				break;
			}
			
			// Set after the loop so the binder publishes the finished count.
			m_acquireCount.Data = acquireCount;
			return m_dataBinder;
		}
	}
}
