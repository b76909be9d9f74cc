/*
 * Represents one gem slot: its gem ID, a per-slot binder built from the gem table, its icon, and a
 * list of enchanted gem IDs mirrored in a DataBinderList. SetData chooses between an empty slot
 * and an equipped one, and GetSlotState reads the same ID back as a state. ClearEnchantedInfo and
 * AddEnchantedInfo update the ID list and the binder list together, so the two keep the same order
 * and length.
 */
using Shared.Data;
using SharedEngine.UI;
using System.Collections.Generic;

public class GemSocket
{
    private DataSource<DataBinder> m_gem = new DataSource<DataBinder>(null);
    private DataSource<ImageCompositor> m_gemIcon = new DataSource<ImageCompositor>(null);
    private DataSource<GemSocket> m_self = new DataSource<GemSocket>(null);
    /// <summary>
    /// -1 means not opened, 0 means empty, and a positive ID means a gem; GetSlotState maps these
    /// to states.
    /// </summary>
    private int m_gemID = -1;
    private List<int> m_enchantedInfo = new List<int>();
    private DataBinderList m_enchantedDatas = new DataBinderList("EnchantedList");

    public DataDelegator<DataBinder>            GemDelegator            { get { return m_gem.Delegator; } }
    public DataDelegator<ImageCompositor>       GemIconDelegator        { get { return m_gemIcon.Delegator; } }
    public DataBinder                           EnchantedDataBinder     { get { return m_enchantedDatas.SelfDataBinder; } }
    public List<int>                            EnchantedList           { get { return m_enchantedInfo; } }
    public int                                  GemID                   { get { return m_gemID; } }
    public DataBinder DataBinder                                        { get { return m_gem.Data; } }

    public GemSocket()
    {
        // Set once here so the GemSocket entry added in SetData refers back to this socket.
        m_self.Data = this;
    }

    public void SetData(int id)
    {
        m_gemID = id;

        // IDs of 0 or below clear the gem binder and show the empty icon, but the ID itself is
        // still stored above.
        if (0 >= id)
        {
            m_gem.Data = null;
            m_gemIcon.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
            return;
        }

        // Each call creates a new binder, fills it from the table's binder, and then adds the two
        // slot-specific delegators. These are set on this socket's binder, not on the one GemTable
        // returns.
        DataBinder binder = new DataBinder();
        binder.Copy(GemTable.GetDataBinder(id));
        binder.SetDelegator("GemSocket", m_self.Delegator);
        binder.SetDelegator("EnchantedList", m_enchantedDatas.Delegator);
        m_gem.Data = binder;
        m_gemIcon.Data = GemTable.GetProperty(id).IconImage;
    }

    public GemSocketState GetSlotState()
    {
        switch (m_gemID)
        {
            case -1:
                return GemSocketState.NotOpened;
            case 0:
                return GemSocketState.Empty;
            default:
                return GemSocketState.Equipped;
        }
    }

    public void ClearEnchantedInfo()
    {
        m_enchantedInfo.Clear();
        m_enchantedDatas.Clear(true);
    }

    public void AddEnchantedInfo(int gemID)
    {
        m_enchantedInfo.Add(gemID);
        m_enchantedDatas.AddData(GemTable.GetDataBinder(gemID), true);
    }
}
