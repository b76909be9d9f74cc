using System.Collections.Generic;
using Shared.Helper;
using SharedEngine.Timer;

namespace SharedEngine.Command
{
    /// <summary>
    /// Steps every registered command once per Update and drops the ones that have finished.
    /// </summary>
    public sealed class CoroutineManager : SingleTon<CoroutineManager>
    {
        List<CoroutineCommand> m_commandList = new List<CoroutineCommand>();

        CoroutineManager()
        {
        }

        /// <summary>
        /// Volatile commands are dropped in bulk by RemoveVolatileCommand.
        /// </summary>
        public CoroutineCommand Register(IEnumerator<CoroutinePhase> coroutine, TimerType timerType = TimerType.Unity, bool isVolatile = true)
        {
            CoroutineCommand command = new CoroutineCommand(coroutine, timerType, isVolatile);
            m_commandList.Add(command);

            return command;
        }

        public void Unregister(CoroutineCommand command)
        {
            if (null == command)
                return;

            // Marked expired before removal, so a command still in the copy being stepped by
            // Update is skipped.
            command.Expire();
            m_commandList.Remove(command);
        }

        public void RemoveVolatileCommand()
        {
            // Removed commands are not marked expired; if this runs inside Update, the copy in use
            // still steps them this frame.
            m_commandList.RemoveAll(rhs => rhs.IsVolatile);
        }

        internal void Update()
        {
            // A copy is stepped, so a coroutine may register or unregister others while it runs.
            foreach (CoroutineCommand command in m_commandList.ToArray())
                command.MoveNext();
            // Runs after stepping, so commands that expired during this pass are dropped in the
            // same Update.
            m_commandList.RemoveAll(rhs => rhs.IsExpired);
        }
    }
}
