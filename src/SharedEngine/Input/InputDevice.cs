using UnityEngine;

namespace SharedEngine.Input
{
    /// <summary>
    /// The singleton input device which combines the output of keyboard, mouse, touch screen, or pad.
    /// </summary>
    [AddComponentMenu("")]
    public abstract class InputDevice: MonoBehaviour
    {
        public InputDeviceType m_deviceType;

        /// <summary>
        /// The device type is fixed at construction.
        /// </summary>
        public InputDevice( InputDeviceType type)
        {
            m_deviceType      = type; 
        }
    }
}
