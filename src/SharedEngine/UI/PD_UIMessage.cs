using System.Collections.Generic;
using SharedEngine.Input;

namespace SharedEngine.UI
{
    /// <summary>
    /// The UI message to handle event
    /// </summary>
    public sealed class PD_UIMessage
    {
        private PD_UIMessageType  m_messageType  = PD_UIMessageType.Invalid; // the message type of this UI
        private PD_UIElement      m_causedUI     = null;                     // The UI that triggered the message
        private List<PD_UIElement> m_passedUI    = new List<PD_UIElement>(); // store those UI which could not process this message
        private bool              m_isConsume    = false;                    // whether this message is consumed.
        private SharedEngine.Input.TouchInfo        m_touchInfo    = null;                     // the corresponding touch information of this UI, it should be largely limit to the touch event

        public PD_UIMessageType Type
        {
            get { return m_messageType; }
            set { m_messageType = value; }
        }

        public PD_UIElement CausedUI
        {
            get { return m_causedUI; }
            set
            { 
                // The UI that previously handled the message is recorded as having passed it on
                // before being replaced.
                if( null != m_causedUI )
                {
                    m_passedUI.Add( m_causedUI );
                }

                m_causedUI = value;
            }
        }

        public TouchInfo TouchInfo
        {
            get { return m_touchInfo; }
            set { m_touchInfo = value; }
        }

        /// <summary>
        /// Clears the consumed flag, the passed list, the source UI and the touch so the message
        /// can be reused; Type is kept.
        /// </summary>
        public void Reset()
        {
            m_isConsume    = false;
            m_passedUI.Clear();
            m_causedUI     = null;
            m_touchInfo    = null;
        }

        /// <summary>
        /// Consumption is one-way until Reset.
        /// </summary>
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
