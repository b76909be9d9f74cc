using System;
using SharedEngine.Timer;

namespace SharedEngine.Command
{
    /// <summary>
    /// Calls its delegate once, with its arguments, when its time has run out.
    /// </summary>
    public sealed class TimeCommand
    {
        Delegate m_delegator;
        float m_leftTime;
        TimerType m_timerType;
        object[] m_args;

        public bool IsVolatile { get; private set; }
        public bool IsExpired { get; private set; }

        public TimeCommand(Delegate delegator, float leftTime, bool isVolatile, TimerType timerType, object[] args)
        {
            m_delegator = delegator;
            m_leftTime = leftTime;
            IsVolatile = isVolatile;
            m_timerType = timerType;
            m_args = args;
        }

        public void Update()
        {
            if (IsExpired)
                return;

            // Example: leftTime 0.5 with 0.2 per frame fires on the third Update, at -0.1. A
            // leftTime of zero or less fires on the first Update.
            m_leftTime -= (TimerType.CalsaNex == m_timerType) ? CalsaNexTimer.DeltaTime : UnityEngine.Time.deltaTime;
            if (0 < m_leftTime)
                return;

            // Set before the call, so an Update reached from inside the delegate or after it
            // throws cannot fire it again.
            IsExpired = true;
            // DynamicInvoke reports a throwing delegate as a TargetInvocationException wrapping
            // the original.
            m_delegator.DynamicInvoke(m_args);
        }
    }
}
