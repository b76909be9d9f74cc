using System.Collections.Generic;
using SharedEngine.Timer;

namespace SharedEngine.Command
{
    /// <summary>
    /// A registered coroutine; CoroutineManager steps it once a frame.
    /// </summary>
    public sealed class CoroutineCommand
    {
        IEnumerator<CoroutinePhase> m_coroutine;
        TimerType m_timerType;
        bool m_isExpired = false;

        internal bool IsVolatile { get; private set; }

        internal CoroutineCommand(IEnumerator<CoroutinePhase> coroutine, TimerType timerType, bool isVolatile)
        {
            m_coroutine = coroutine;
            m_timerType = timerType;
            IsVolatile = isVolatile;
        }

        public CoroutinePhase CoroutinePhase { get; private set; }

        public CoroutineState CoroutineState
        {
            // Reads as Resume before the first phase arrives, so a new command advances on its
            // first MoveNext.
            get { return null == CoroutinePhase ? CoroutineState.Resume : CoroutinePhase.coroutineState; }
        }

        public bool IsExpired
        {
            get { return m_isExpired; }
        }

        public void Resume()
        {
            // Without a phase this does nothing, and the state already reads Resume.
            if (null != CoroutinePhase)
                CoroutinePhase.coroutineState = CoroutineState.Resume;
        }

        internal void Expire()
        {
            m_isExpired = true;
        }

        /// <summary>
        /// One step: a suspended command counts its time down and resumes when it runs out,
        /// otherwise the coroutine advances to its next phase.
        /// </summary>
        public void MoveNext()
        {
            if (m_isExpired)
                return;

            // A suspended command does not advance in the frame it resumes; the coroutine moves on
            // in the next MoveNext.
            if (CoroutineState.Suspend == CoroutineState)
            {
                // A suspension with no time left is never counted down, so it stays suspended
                // until Resume is called from outside.
                if (0 < CoroutinePhase.suspendTime)
                {
                    CoroutinePhase.suspendTime -= (TimerType.CalsaNex == m_timerType) ? CalsaNexTimer.DeltaTime : UnityEngine.Time.deltaTime;
                    if (0 >= CoroutinePhase.suspendTime)
                    {
                        // Clamped so the overshoot past zero is not kept in the phase.
                        CoroutinePhase.suspendTime = 0;
                        Resume();
                    }
                }
                return;
            }

            if (m_coroutine.MoveNext())
                CoroutinePhase = m_coroutine.Current;
            else
                m_isExpired = true;
        }
    }
}
