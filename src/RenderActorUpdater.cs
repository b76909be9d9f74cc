/*
 * Keeps RenderActorManager's visible set matching a ListBox's visible rows. Each Update reads the
 * first and last visible indices. When the range differs from the last one stored, it rebuilds a
 * list from the given exceptions plus each visible child's "Self" ActorData and passes it to
 * SetVisible. Reset forces a rebuild on the next Update.
 */
using UnityEngine;
using Shared.Data;
using System.Collections.Generic;

using SharedEngine.UI;
using Shared.Helper;

class RenderActorUpdater
{
    private ListBox m_listBox;
    /// <summary>
    /// -1 means no range has been applied yet, so the first Update with visible rows always
    /// rebuilds.
    /// </summary>
    private int m_begin = -1;
    private int m_end = -1;
    private List<ActorData> m_exceptions = new List<ActorData>();

    public RenderActorUpdater(ListBox listBox)
    {
        m_listBox = listBox;
    }

    public void Update(params ActorData[] exceptions)
    {
        int first = m_listBox.GetFirstVisibleIdx();
        int last = m_listBox.GetLastVisibleIdx();

        // Nothing visible leaves the stored range and the manager untouched.
        if (-1 == first || -1 == last)
        {
            return;
        }

        // With an unchanged range, new exceptions are ignored; call Reset first to apply them.
        if (m_begin != first || m_end != last)
        {
            m_begin = first;
            m_end = last;
            m_exceptions.Clear();

            m_exceptions.AddRange(exceptions);
            // The range is inclusive: first 3 and last 5 add rows 3, 4 and 5.
            for (int i = first; i <= last; i++)
            {
                ActorData actorData = m_listBox.Children[i].DataBinder.Get<ActorData>("Self");
                m_exceptions.Add(actorData);
            }

            RenderActorManager.Instance.SetVisible(m_exceptions);
        }
    }

    public void Update(ActorData exception, params ActorData[] exceptions)
    {
        int first = m_listBox.GetFirstVisibleIdx();
        int last = m_listBox.GetLastVisibleIdx();

        if (-1 == first || -1 == last)
        {
            return;
        }

        if (m_begin != first || m_end != last)
        {
            m_begin = first;
            m_end = last;
            m_exceptions.Clear();

            m_exceptions.Add(exception);
            m_exceptions.AddRange(exceptions);
            for (int i = first; i <= last; i++)
            {
                ActorData actorData = m_listBox.Children[i].DataBinder.Get<ActorData>("Self");
                m_exceptions.Add(actorData);
            }

            RenderActorManager.Instance.SetVisible(m_exceptions);
        }
    }

    public void Reset()
    {
        m_begin = -1;
        m_end = -1;
    }
}
