/*
 * Estimates the current server time by adding the local time elapsed since the last login sync to
 * the login time the server reported. SetLoginTime stores both reference points, and ServerTime
 * and GetElapsedTime derive from them.
 */
using System;
using Shared.Helper;

public class MRTimer : SingleTon<MRTimer>
{
    private MRTimer()
    {
    }

    public TimeSpan ElapsedTime
    {
        get { return DateTime.Now - m_instancingTime; }
    }

    public DateTime ServerTime
    {
        get { return m_lastLoginTime.Add(ElapsedTime); }
    }

    public DateTime LoginTime
    {
        get { return m_lastLoginTime; }
    }

    public void SetLoginTime(params Int16[] times)
    {
        // Expects year, month, day, hour and minute in that order, with seconds fixed at 0; fewer
        // than five values throws. For example, a login at 10:30 read 90 s later gives a
        // ServerTime of 10:31:30.
        m_lastLoginTime = new DateTime(times[0], times[1], times[2], times[3], times[4], 0);
        m_instancingTime = DateTime.Now;
    }

    public TimeSpan GetElapsedTime(DateTime time)
    {
        DateTime now = ServerTime;
        // Positive when the given time lies before the estimated server time.
        TimeSpan timespan = now - time;
        return timespan;
    }

    private DateTime m_lastLoginTime;
    private DateTime m_instancingTime;
}
