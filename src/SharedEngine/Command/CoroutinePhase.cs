namespace SharedEngine.Command
{
    /// <summary>
    /// What a coroutine yields: Suspend with a positive suspendTime waits that many seconds,
    /// Suspend with no time waits until Resume is called, Resume runs on at the next step.
    /// </summary>
    public sealed class CoroutinePhase
    {
        public CoroutineState coroutineState;
        public float suspendTime;
    }
}
