using System;
using Shared.Helper;
using SharedEngine.Timer;
using System.Collections.Generic;

namespace SharedEngine.Command
{
    public sealed class TimeCommandManager : SingleTon<TimeCommandManager>
    {
        List<TimeCommand> m_timeCommandList = new List<TimeCommand>();

        TimeCommandManager()
        {
        }

        /// <summary>
        /// Volatile commands are dropped in bulk by RemoveVolatileCommand.
        /// </summary>
        public TimeCommand RegisterCommand(Delegate delegator, float leftTime, bool isVolatile = true, TimerType timerType = TimerType.Unity)
        {
            TimeCommand timeCommand = new TimeCommand(delegator, leftTime, isVolatile, timerType, null);
            m_timeCommandList.Add(timeCommand);

            return timeCommand;
        }

        public TimeCommand RegisterCommand(Delegate delegator, float leftTime, object[] args, bool isVolatile = true, TimerType timerType = TimerType.Unity)
        {
            TimeCommand timeCommand = new TimeCommand(delegator, leftTime, isVolatile, timerType, args);
            m_timeCommandList.Add(timeCommand);

            return timeCommand;
        }

        public void UnregisterCommand(TimeCommand timeCommand)
        {
			m_timeCommandList.Remove(timeCommand);
        }

        public void RemoveVolatileCommand()
        {
            m_timeCommandList.RemoveAll(rhs => rhs.IsVolatile);
        }

        internal void Update()
        {
            if (0 != m_timeCommandList.Count)
            {
                // Every command is updated first and expired ones are removed afterwards, so a
                // command that expires during a frame still gets that frame's update.
                // A command that an earlier one removed this frame is not updated.
                foreach (TimeCommand command in m_timeCommandList.ToArray())
                {
                    if (m_timeCommandList.Contains(command))
                        command.Update();
                }
                m_timeCommandList.RemoveAll(rhs => rhs.IsExpired);
            }
        }
    }
}
