/*
 * Holds one received note for display. The constructor replaces the characters ㏉ and ㏜ in the
 * message with % and ', runs the word filter, and stores the result both as the original text and
 * as the displayed text, which ChangeLastString can later shorten.
 */
using UnityEngine;

using Shared.Data;

public class NoteData : IData
{
    DataBinder m_dataBinder;

    MR.NoteType m_noteType;

    CryptoInt64 m_uid = new CryptoInt64(0);
    DataSource<string> m_sender = new DataSource<string>("");
    DataSource<string> m_originalContent = new DataSource<string>("");
    DataSource<string> m_content = new DataSource<string>("");
    DataSource<NoteData> m_self = new DataSource<NoteData>(null);

    public NoteData(MR.Note noteData)
    {        
        m_uid.Data = noteData.key;
        m_noteType = noteData.noteType;
        m_sender.Data = noteData.sender;

        string temp = noteData.message.Replace('㏉', '%');
        temp = temp.Replace('㏜', '\'');

        m_originalContent.Data = FilteringWordTable.Filtering(temp);
        m_content.Data = m_originalContent.Data;
    }

    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();

                m_dataBinder.SetDelegator<string>("SenderString", m_sender.Delegator);
                m_dataBinder.SetDelegator<string>("ContentString", m_content.Delegator);
                m_dataBinder.SetDelegator<NoteData>("Self", m_self.Delegator);

                m_self.Data = this;
            }

            return m_dataBinder;
        }
    }

    public long UID
    {
        get
        {
            return m_uid.Data;
        }
    }

    /// <summary>
    /// Returns the full filtered text, not the displayed text that ChangeLastString may have
    /// shortened.
    /// </summary>
    public string Content
    {
        get
        {
            return m_originalContent.Data;
        }
    }

    /// <summary>
    /// Shortens the displayed text to its first index - 2 characters plus "...", leaving the
    /// original intact; for index 10 it keeps 8 characters and shows 11. Index -1, or any index up
    /// to 2, changes nothing, and index - 2 must not exceed the original length or Remove throws.
    /// </summary>
    public void ChangeLastString(int index)
    {
        if (-1 == index)
        {
            return;
        }

        if (0 >= (index - 2))
        {
            return;
        }

        m_content.Data = m_originalContent.Data.Remove(index - 2);
        m_content.Data += "...";
    }
}
