/*
 * A check box that keeps its checked flag in a bool delegator taken from the bound DataBinder
 * under the element's own name, and shows that flag through the state transitions of its check
 * image. Setting the DataBinder reads the flag and moves the image to "Checked" or "Unchecked". A
 * tap then plays "Toggle" and writes the inverted flag back. The check image has to be assigned
 * before a binder is set, and IsChecked needs a bound binder, since both use these members
 * directly.
 */
using UnityEngine;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;

namespace SharedEngine.UI
{
    [AddComponentMenu("")] [RequireComponent(typeof(PD_TouchableUI))]
    public sealed class PD_CheckBox : PD_UIElement 
    {
        //-------------------------------------------------------
        // VARIABLE
        //-------------------------------------------------------
        public PD_ImageBox                      m_checkImageBox;
        DataDelegator<bool>                     m_isChecked;
        
        //-------------------------------------------------------
        // PROPERTY
        //-------------------------------------------------------
        public PD_ImageBox CheckImageBox
        {
            get { return m_checkImageBox; }
            set 
            {
                // Only the first assignment takes effect; later values are ignored, so the image
                // is never added as a child a second time.
                if(null != m_checkImageBox) return;
            
                m_checkImageBox = value;
                AddChild(m_checkImageBox);
            }
        }
        
        public override DataBinder DataBinder 
        { 
            set
            {
                // Setting the same binder again does nothing; otherwise the old binding is dropped
                // first, and a null value leaves the box unbound.
                if(m_dataBinder == value) return;            
                ReleaseDataBinder();
    
                if(null == value) return;
                
                m_dataBinder = value;
                
                m_isChecked = null;
                // The delegator key is the GameObject name, so the bound data must expose a bool
                // under that exact name.
                m_isChecked = m_dataBinder.GetDelegator<bool>(this.name);    
                
                bool isChecked = m_isChecked.GetData();
                if(true == isChecked)
                {
                    // The same transition name is both reserved and set, so the image reflects the
                    // bound value from the moment of binding.
                    m_checkImageBox.StateManager.ReserveStartTransition("Checked");                        
                    m_checkImageBox.StateManager.SetTransition("Checked");
                }
                else
                {
                    m_checkImageBox.StateManager.ReserveStartTransition("Unchecked");
                    m_checkImageBox.StateManager.SetTransition("Unchecked");
                }
            }
        }
        
        //-------------------------------------------------------
        // OVERRIDE
        //-------------------------------------------------------
        internal override void ReleaseDataBinder()
        {
            m_dataBinder = null;
            m_isChecked = null;
        }
        
        internal override void OnProcessMessage(PD_UIMessage message)
        {
            switch(message.Type)
            {
            case PD_UIMessageType.Tap:
                // A tap toggles the box and is consumed, but it is still handed to the base
                // handler afterwards.
                Toggle();
                message.Consume();
                break;
            }

            base.OnProcessMessage(message);
        }
        
        internal override void OnPostAwake()
        {
        }
        
        internal override void OnPostStart()
        {
        }
        
        //-------------------------------------------------------
        // PUBLIC
        //-------------------------------------------------------
        public bool IsChecked()
        {            
            return m_isChecked.GetData();
        }

        //-------------------------------------------------------
        // PRIVATE
        //-------------------------------------------------------
        void Toggle()
        {        
            // The Toggle transition plays even while unbound; only the write of the stored value
            // is skipped when there is no delegator.
            m_checkImageBox.StateManager.SetTransition("Toggle");
        
            if(null == m_isChecked) return;
            bool isChecked = m_isChecked.GetData();
            // The stored flag is inverted, for example true becomes false.
            m_isChecked.SetData(!isChecked, true);
        }
    }
}
