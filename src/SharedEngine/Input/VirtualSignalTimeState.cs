using System;

namespace SharedEngine.Input
{
    [Serializable]
    public class VirtualSignalTimeState
    {
        /// <summary>
        /// Time at which this signal was triggered.
        /// </summary>
        public float eventTime; // the time where this signal was triggered
        public bool isConsumed; // whether this is signal is consumed
    }
}
