/*
 * Defines a timeline asset that holds a life time, a remaining time and a list of timeline
 * objects, with abstract playback controls. The simplex variant reports EventFlow.Simplex and
 * advances its objects whenever its Update is called.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.Timeline
{
    class TimelineEvent
    {
    }

    public abstract class Timeline : ScriptableObject
    {
        public float m_lifeTime = 0.0f;
        public float m_leftTime = 0.0f;
        /// <summary>
        /// Objects driven by the timeline; TimelineSimplex updates them in list order.
        /// </summary>
        public List<TimelineObject> m_timelineObjects = new List<TimelineObject>();
        public abstract EventFlow EventFlow { get; }

        public float LifeTime
        {
            get { return m_lifeTime; }
            set { m_lifeTime = value; }
        }

        public abstract void Update();
        public abstract void Play();
        public abstract void Stop();
        public abstract void Suspend();
        public abstract void Resume();
    }

    public class TimelineSimplex : Timeline
    {
        public override EventFlow EventFlow
        {
            get { return EventFlow.Simplex; }
        }

        public override void Update()
        {
            // Each object gets one Update per timeline Update, in list order.
            m_timelineObjects.ForEach( rhs => rhs.Update() );
        }

        public override void Play()
        {
        }

        public override void Stop()
        {
        }

        public override void Suspend()
        {
        }

        public override void Resume()
        {
        }
    }
}
