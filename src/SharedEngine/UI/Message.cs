/*
 * Carries one input event of a given type with its touch info through UI elements. Reassigning
 * CausedUI appends the previous element to a passed list, which records the route the message has
 * taken. Consume marks it handled, and Reset clears it for reuse.
 */
using System.Collections.Generic;
using SharedEngine.Input;

namespace SharedEngine.UI
{
    public sealed class Message
    {
        private MessageType m_messageType = MessageType.Invalid;
        private UIElement m_causedUI;
        /// <summary>
        /// History of the elements that held CausedUI before the current one.
        /// </summary>
        private List<UIElement> m_passedUI = new List<UIElement>();
        private bool m_isConsume;
        private TouchInfo m_touchInfo;

        public MessageType Type
        {
            get { return m_messageType; }
            set { m_messageType = value; }
        }

        public UIElement CausedUI
        {
            get { return m_causedUI; }
            set
            {
                // The null check keeps the first assignment from adding anything. Setting A and
                // then B leaves the passed list as [A] with CausedUI set to B.
                if (null != m_causedUI)
                {
                    m_passedUI.Add(m_causedUI);
                }

                m_causedUI = value;
            }
        }

        public TouchInfo TouchInfo
        {
            get { return m_touchInfo; }
            set { m_touchInfo  = value; }
        }
        
        /// <summary>
        /// Type is not reset here, so it keeps its last value until it is set again.
        /// </summary>
        public void Reset()
        {
            m_isConsume = false;
            m_passedUI.Clear();
            m_causedUI = null;
            m_touchInfo = null;
        }

        public void Consume()
        {
            m_isConsume = true;
        }

        public bool IsConsume
        {
            get { return m_isConsume; }
        }
    }
}
