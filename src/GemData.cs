/*
 * Holds one gem item: its table property, looked up by gem ID, and the properties of gems
 * enchanted into it. Each constructor resolves that property through GemTable, taking the ID and
 * UID from a different source. The DataBinder getter builds its binder on first use by copying the
 * table binder for this gem and attaching delegators for the enchant list and for the gem itself.
 * Later calls return that same binder. Enchant entries go into a plain list and a binder list,
 * which are filled and cleared together.
 */
using MR;
using Shared.Data;
using System.Collections.Generic;

/// <summary>
/// 보석의 데이터를 보관한다.
/// </summary>
class GemData : ItemData
{
    private GemProperty m_property = null;
    private List<GemProperty> m_enchantedList = new List<GemProperty>();
    private DataBinder m_dataBinder = null;
    private DataBinderList m_enchantedDatas = new DataBinderList();
    private DataSource<GemData> m_self = new DataSource<GemData>(null);

    public GemData(MR.Gem gem) : base(gem.uid)
    {
        m_property = GemTable.GetProperty(gem.id);
    }

    public GemData(MR.AddedItem gem) : base(gem.itemUID)
    {
        m_property = GemTable.GetProperty(gem.itemID);
    }

    public GemData(int gemID, long uid) : base(uid)
    {
        m_property = GemTable.GetProperty(gemID);
    }

    public override DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                // Self is pointed at this only when the binder is first built, so anything reading
                // "Self" from it gets this gem.
                m_self.Data = this;
                m_dataBinder = new DataBinder();
                m_dataBinder.Copy(GemTable.GetDataBinder(m_property.id));
                m_dataBinder.SetDelegator("EnchantedList", m_enchantedDatas.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }
            return m_dataBinder;
        }
    }

    public override int ItemID { get { return m_property.id; } }
    public DataBinder EnchantDataBinder { get { return m_enchantedDatas.SelfDataBinder; } }

    public GemProperty Property { get { return m_property; } }
    public int SellPrice { get { return m_property.sellGold; } }
    public int Grade { get { return m_property.grade; } }
    public GemType GemType { get { return m_property.gemType; } }
    public int DescID { get { return m_property.descID; } }

    /// <summary>
    /// 인챈트 된 적이 있는지 확인한다.
    /// </summary>
    public bool IsEnchanted { get { if (0 != m_enchantedList.Count) { return true; } return false; } }

    /// <summary>
    /// 인챈트 정보를 가져온다.
    /// </summary>
    public List<GemProperty> EnchantedList { get { return m_enchantedList; } }

    /// <summary>
    /// 인챈트 정보를 제거한다.
    /// </summary>
    public void ClearEnchantedInfo()
    {
        m_enchantedList.Clear();
        // Both lists are emptied together, so IsEnchanted and the bound enchant list stay in
        // agreement.
        m_enchantedDatas.Clear();
    }

    /// <summary>
    /// 인챈트 정보를 추가한다.
    /// </summary>
    public void AddEnchantedInfo(int gemID)
    {
        GemProperty gem = GemTable.GetProperty(gemID);

        Shared.UnityDebug.Log.Error((null != gem), "테이블에서 인챈트 정보 {0}을 찾을수가 없어요.", gemID);
        // An ID missing from the table is logged and skipped, leaving both enchant lists
        // unchanged.
        if (null == gem) { return; }

        m_enchantedList.Add(gem);
        m_enchantedDatas.AddData(gem.DataBinder);
    }
}
