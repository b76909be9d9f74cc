/*
 * Keeps every mission as a MissionData object and files its data binder into one of four kind
 * lists (daily, weekly, event, normal), exposed through the four DataBinder properties. SetDatas
 * rebuilds all of this from an array of MissionInfo records. RemoveData takes one mission out of
 * its kind list and the master list. The master list and the kind lists must stay in step, because
 * IsExistReward reads only the master list.
 */
using System.Collections.Generic;
using System;
using Shared.Helper;
using Shared;
using Shared.Data;
using MR;
using UnityEngine;

public class Mission : SingleTon<Mission>
{
    public DataBinder DailyDataBinder
    {
        get { return m_dailyMissions.SelfDataBinder; }
    }

    public DataBinder WeeklyDataBinder
    {
        get { return m_weeklyMissions.SelfDataBinder; }
    }

    public DataBinder EventDataBinder
    {
        get { return m_eventMissions.SelfDataBinder; }
    }
    public DataBinder NormalDataBinder
    {
        get { return m_normalMissions.SelfDataBinder; }
    }

    public bool IsExistReward
    {
        get {
            // Returns true as soon as any mission has reached its target but its reward is not yet
            // received; an empty list gives false.
            foreach (MissionData data in m_datas)
            {
                if (data.IsMissionSuccess == true &&
                    data.IsRecvedReward == false)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Master list of every mission, kept alongside the kind lists, and the one that lookups by ID
    /// search.
    /// </summary>
    protected List<MissionData> m_datas = new List<MissionData>();

    protected DataBinderList m_dailyMissions = new DataBinderList("DailyList");
	protected DataBinderList m_weeklyMissions = new DataBinderList("WeeklyList");
	protected DataBinderList m_eventMissions = new DataBinderList("EventList");
	protected DataBinderList m_normalMissions = new DataBinderList("NormalList");
	
    private Mission() { }

    /// <summary>
    /// Replaces all mission state; a null array would throw in the foreach after the lists were
    /// already cleared.
    /// </summary>
    public void SetDatas(MissionInfo[] datas)
    {
		m_dailyMissions.Clear(false);
		m_weeklyMissions.Clear(false);
		m_eventMissions.Clear(false);
		m_normalMissions.Clear(false);
        m_datas.Clear();

        foreach (MissionInfo info in datas)
        {
            MissionData data = new MissionData(info);
            switch (info.property)
            {
                // Any property not listed below, Chaining included, goes to the normal list.
                default:
                    m_normalMissions.AddData(data.DataBinder, false);
                    break;
                case MissionProperty.Daily:
                    m_dailyMissions.AddData(data.DataBinder, false);
                    break;
                case MissionProperty.Event:
                    m_eventMissions.AddData(data.DataBinder, false);
                    break;
                case MissionProperty.Weekly:
                    m_weeklyMissions.AddData(data.DataBinder, false);
                    break;
            }

            // Each mission lands in exactly one kind list and also in m_datas, which RemoveData
            // searches.
            m_datas.Add(data);
        }

        // Sorting runs once, after every mission is added, rather than on each insert.
        m_dailyMissions.Sort(MRSort.MissionCompleted, true);
        m_weeklyMissions.Sort(MRSort.MissionCompleted, true);
        m_eventMissions.Sort(MRSort.MissionCompleted, true);
        m_normalMissions.Sort(MRSort.MissionCompleted, true);
    }

    public void RemoveData(int id, bool isNotify = false)
    {
        // When ids are duplicated, only the first match is found and removed.
        MissionData data = m_datas.Find((MissionData rhs) => { return rhs.ID == id; });
        // Logs an error when the id is unknown and returns without touching any list.
        Shared.UnityDebug.Log.Error(null != data, string.Format("없는 미션 Data를 지우려고함. ID : {0}", id));
        if (null == data)
            return;

        // Kind is copied from info.property in the MissionData constructor, so this switch reaches
        // the same list the SetDatas switch chose.
        switch (data.Kind)
        {
            case MissionProperty.Event:
                m_eventMissions.RemoveData(data.DataBinder, isNotify);
                break;
            case MissionProperty.Daily:
                m_dailyMissions.RemoveData(data.DataBinder, isNotify);
                break;
            case MissionProperty.Weekly:
                m_weeklyMissions.RemoveData(data.DataBinder, isNotify);
                break;
            default:
                m_normalMissions.RemoveData(data.DataBinder, isNotify);
                break;
        }
		
		m_datas.Remove(data);
    }
}
