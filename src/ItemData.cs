/*
 * Base for owned items. It stores a 64-bit unique ID in a CryptoInt64, set once at construction,
 * and requires subclasses to supply an item ID and a UI DataBinder.
 */
using Shared;
using Shared.Data;

abstract class ItemData
{
	//========================variable==================
	private CryptoInt64 m_uid = new CryptoInt64(0);
	//========================variable==================
	public ItemData(long uid)
	{
		m_uid.Data = uid;
	}

	//========================property==================
	public long UID
	{
		get
		{
			return this.m_uid.Data;
		}
	}

	public abstract int ItemID
	{
		get;
	}

	public abstract DataBinder DataBinder
	{
		get;
	}
	//========================property==================
}
