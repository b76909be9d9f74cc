/*
 * A tab button among the children of its owner. Invoking it puts it in the Selected state and
 * shows its view, while every other Tab sibling goes Idle and hides its view. The shared callback
 * then receives the tab and its name. Setting SelectedTabCallback on any one tab copies the
 * callback to all Tab siblings. A Down or Tap message invokes the tab according to m_invokeType,
 * and a drag end cancels it. A tab with m_isEnableView set invokes itself whenever it is enabled.
 */
using UnityEngine;
using Shared;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.States;

namespace SharedEngine.UI
{
    [RequireComponent(typeof(TouchableUI))]
    [AddComponentMenu("")] public sealed class Tab : UIElement 
    {    
        public enum InvokeType { Down, Tap }
    
        /// <summary>
        /// Chooses whether a Down or a Tap message invokes the tab.
        /// </summary>
        public InvokeType           m_invokeType = InvokeType.Tap;    
        /// <summary>
        /// Content shown while this tab is selected; it may be null, in which case only the state
        /// transitions happen.
        /// </summary>
        public UIElement            m_viewUIElement;
        public bool                 m_isEnableView;

        TabCallback                 m_tabCallback = null;

        //-------------------------------------------------------
        // PROPERTY
        //-------------------------------------------------------
        public TabCallback SelectedTabCallback
        {
            get     { return m_tabCallback; }
            // The callback is copied to every Tab sibling, so whichever tab is invoked reports to
            // the same handler; children that are not Tabs are skipped.
            set 
            {   
                m_tabCallback = value;
                
                foreach(var e in m_owner.Children)
                {
    		        Tab tab = e as SharedEngine.UI.Tab;

    		        // NOTE: protects UIAnimation
                    if(null==tab) continue;

                    if(true == tab.Equals(this)) continue;
                        tab.m_tabCallback = m_tabCallback;                    
                }
            }
        }

        //-------------------------------------------------------
        // OVERRIDE
        //-------------------------------------------------------
        internal override void ReleaseDataBinder() {}
        internal override void OnNotifyState(ObserveStateInfo observedStateInfo) { }
        internal override void OnPostAwake() { }
        internal override void OnPostStart() { }
        /// <summary>
        /// Clips once on the first late update, then disables the component so that no further
        /// updates run.
        /// </summary>
        internal override void OnLateUpdate()
        {
            ExecuteClip();
            enabled = false;
        }
        
		internal override void OnEnableUI()
        {        
            // The tab selects itself, and hides its siblings' views, before the base enable
            // handling runs.
            if(true == m_isEnableView) 
            {
                Invoke();
            }
			
			base.OnEnableUI();
        }
        
        internal override void OnProcessMessage(Message message)
        {            
    		switch(message.Type)
    		{
    		// The Down transition plays for every press, whatever m_invokeType is.
    		case MessageType.Down:				            
    			StateManager.SetTransition( "Down" );
    			if(InvokeType.Down == m_invokeType) Invoke();				
    			break;
				
    		case MessageType.Tap:
                // The tap is consumed before the transition and, like every message here, still
                // goes to the base handler.
                message.Consume();
                
                StateManager.SetTransition( "Tap" );
                if( InvokeType.Tap == m_invokeType) Invoke();                
				break;
                
    		case MessageType.DragEnd:				
    			message.Consume();
                
                // A drag end is consumed and only plays the Cancel transition; it never invokes
                // the tab.
                StateManager.SetTransition( "Cancel" );
    			break;
    		}
    		
			base.OnProcessMessage(message);
        }
        
        //-------------------------------------------------------
        // Public Methods
        //-------------------------------------------------------
        public void Invoke()
        {
            // enable this
            EnableView();
            
            // Only Tab siblings are hidden. Other children, such as animation elements, are
            // skipped by the type check.
            foreach(var e in m_owner.Children)
            {
		        Tab tab = e as SharedEngine.UI.Tab;

		        // NOTE: UIAnimation Tab 개체에 Attach해서 사용하기 때문에
                //       타입 체크
                if(null==tab) continue;
                if(true == tab.Equals(this)) continue;
                
                tab.DisableView();
            }
            
            // invoke
            if(null != m_tabCallback)
            {                
                // The callback gets the tab itself and its GameObject name.
                m_tabCallback(this, this.name);
            }
        }

        //-------------------------------------------------------
        // Private Methods
        //-------------------------------------------------------
        private void DisableView()
        {
            StateManager.SetTransition( "Idle" );

            if(null != m_viewUIElement)
            {
                m_viewUIElement.IsActive = false;
            }
        }
        
        private void EnableView()
        {
            StateManager.SetTransition( "Selected" );

            // The view is clipped again right after it is activated.
            if(null != m_viewUIElement)
            {
                m_viewUIElement.IsActive = true;
                m_viewUIElement.RequestClip();
            }
        }
    }
}
