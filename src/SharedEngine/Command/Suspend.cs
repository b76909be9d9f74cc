namespace SharedEngine.Command
{
    public static class Suspend
    {
        /// <summary>
        /// Waits until the command is resumed.
        /// </summary>
        public static CoroutinePhase Do()
        {
            return new CoroutinePhase { coroutineState = CoroutineState.Suspend, suspendTime = 0 };
        }

        /// <summary>
        /// Waits the given seconds; zero or less waits until the command is resumed.
        /// </summary>
        public static CoroutinePhase Do(float time)
        {
            return new CoroutinePhase { coroutineState = CoroutineState.Suspend, suspendTime = time };
        }
    }
}
