/*
 * Holds a card's three gem sockets and exposes each socket's gem binder and icon under per-slot
 * names. A new Gem starts with the first socket empty and the other two not opened, following
 * GemSocket's ID rules. Every method that takes an index forwards to a socket and accepts only 0
 * to 2.
 */
using Shared.Data;
using SharedEngine.NativeBinder;
using System.Collections.Generic;
using System.Xml.Serialization;
using SharedEngine.UI;

public class Gem
{
    private DataBinder m_dataBinder;
    private GemSocket[] m_gemSockets = new GemSocket[3] { new GemSocket(), new GemSocket(), new GemSocket() };
    
    public DataBinder DataBinder
    {
        get
        {
            // The binder is built on first read and reused afterwards.
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("GemSlot00", m_gemSockets[0].GemDelegator);
                m_dataBinder.SetDelegator("GemSlot01", m_gemSockets[1].GemDelegator);
                m_dataBinder.SetDelegator("GemSlot02", m_gemSockets[2].GemDelegator);

                m_dataBinder.SetDelegator("GemIcon00", m_gemSockets[0].GemIconDelegator);
                m_dataBinder.SetDelegator("GemIcon01", m_gemSockets[1].GemIconDelegator);
                m_dataBinder.SetDelegator("GemIcon02", m_gemSockets[2].GemIconDelegator);
            }

            return m_dataBinder;
        }
    }

    public Gem()
    {
        m_gemSockets[0].SetData(0);
        m_gemSockets[1].SetData(-1);
        m_gemSockets[2].SetData(-1);
    }

    public void SetData(int index, int id)
    {
        m_gemSockets[index].SetData(id);
    }
    
    public int GetGemID(int index)
    {
        return m_gemSockets[index].GemID;
    }

    public List<int> GetEnchantedList(int index)
    {
        // Returns the socket's own list, not a copy, so changes made to it show in the socket.
        return m_gemSockets[index].EnchantedList;
    }

    public GemSocket GetSocket(int index)
    {
        return m_gemSockets[index];
    }

    public DataBinder SocketDataBinder(int index)
    {
        // Null for a socket whose ID is 0 or below, since SetData clears the gem binder in that
        // case.
        return m_gemSockets[index].DataBinder;
    }

    public GemSocketState GetSocketState(int index)
    {
        return m_gemSockets[index].GetSlotState();
    }
}
