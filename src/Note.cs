/*
 * Holds notes as a list of NoteData exposed through one DataBinder, filled in bulk from MR.Note
 * records and removed one at a time by uid.
 */
using System.Collections.Generic;

using MR;
using Shared.Data;
using Shared;
using UnityEngine;

public class Note
{
	protected DataSources<NoteData> m_data = new DataSources<NoteData>("NoteList");

    public DataBinder DataBinder
    {
        get { return m_data.DataBinder; }
    }
	
    public int Count
    {
        get { return m_data.Count; }
    }

    /// <summary>
    /// MessageTable 기반 데이타 세팅
    /// </summary>
    public void SetDatas(MR.Note[] datas)
    {
        foreach( MR.Note note in datas )
        {
            NoteData data = new NoteData(note);
            // Adds each note without notifying and raises a single notification after the loop.
            // Existing entries are kept, so call Clear first to replace them.
            m_data.Add(data, false);
        }
        
        m_data.Notify();
    }

    /// <summary>
    /// 데이터 클리어
    /// </summary>
    public void Clear(bool isNotify = false)
    {
        m_data.Clear(isNotify);
    }
    public void RemoveData(long uid, bool isNotify = false)
    {
        // Matches on UID; when uids repeat, the first matching note is the one removed.
        NoteData data = m_data.Find((NoteData rhs) => { return rhs.UID == uid; });
        Shared.UnityDebug.Log.Error(null != data, "없는 쪽지를 지우려고 해!!!");

        m_data.Remove(data, isNotify);
    }
    public Note() 
    {
    }
}
