/*
 * Groups several Statistics so that their values share a scale. AddData updates one member and
 * then sets every member's maximum for that type to the largest value in the group, and
 * GetDataBinderList gathers each member's binder for one type into a single list.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared.Data;
using SharedEngine.UI;

public class StatisticsGroup
{
    private List<Statistics> m_statisticsList = new List<Statistics>();

    public Statistics CreateStatistics(ImageCompositor icon, MR.Element element)
    {
        Statistics statistics = new Statistics(icon, element);

        m_statisticsList.Add(statistics);

        return statistics;
    }

    public void AddData(Statistics statistics, StatisticsType type, int value)
    {
        statistics.AddData(type, value);

        // The maximum starts at 0, so it never falls below 0; with members at 30 and 50, every
        // member gets 50. Reading each member also creates its zero entry for the type.
        int maxValue = 0;

        foreach (Statistics elem in m_statisticsList)
        {
            int value1 = elem.GetValue(type);

            maxValue = Mathf.Max(maxValue, value1);
        }

        foreach(Statistics elem in m_statisticsList)
        {
            elem.SetMaxValue(type, maxValue);
        }
    }

    private DataBinderList m_dataBinderList;

    public DataBinderList GetDataBinderList(StatisticsType type)
    {
        // One list is reused for every type, so a list returned for one type is cleared and
        // refilled by the next call for another type.
        if (null == m_dataBinderList)
        {
            m_dataBinderList = new DataBinderList("DamageView");
        }

        m_dataBinderList.Clear();

        foreach (Statistics elem in m_statisticsList)
        {
            m_dataBinderList.AddData(elem.GetDataBinder(type));
        }
        m_dataBinderList.Notify();

        return m_dataBinderList;
    }
}
