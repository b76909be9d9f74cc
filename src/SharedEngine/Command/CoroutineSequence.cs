using Shared.Helper;

namespace SharedEngine.Command
{
    /// <summary>
    /// Stepped each frame by GlobalInitializer beside CoroutineManager; nothing in this program
    /// queues a sequence, so a frame has nothing to run.
    /// </summary>
    public sealed class CoroutineSequence : SingleTon<CoroutineSequence>
    {
        CoroutineSequence()
        {
        }

        internal void Update()
        {
        }
    }
}
