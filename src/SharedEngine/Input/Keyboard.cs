/*
 * Turns polled key states into messages and virtual input signals each frame on non-mobile
 * platforms. For each configured key, the frame's up, down or held state is stored on its entry
 * and a message is sent to its target. Mapped keys also switch their virtual signal on when
 * pressed and off when released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SharedEngine.Input
{
    ///<summary>
    ///Keyboard
    ///</summary>
    [AddComponentMenu("CalsaNex/Input/KeyBoard")]
    public sealed class Keyboard : InputDevice
    {
		public List<KeyCallback> m_acceptableKey = new List<KeyCallback>();
		
		public List<KeyboardVirtualInputConnector> m_virtualInputConnectors = new List<KeyboardVirtualInputConnector>();
        
        public Keyboard() : base(InputDeviceType.Keyboard)
        {
        }
		
		#region Action

		public void Start()
		{
			if( (RuntimePlatform.IPhonePlayer == Application.platform)
				|| (RuntimePlatform.Android == Application.platform) )
			{
				// A disabled component gets no Update calls, so keys are never polled on iPhone or
				// Android.
				enabled = false;
			}
		}
		
        ///<summary>
        ///이벤트 처리
        ///</summary>
		public void Update()
		{
			ProcessKeyEvent();
		}

        #endregion

        #region Private

        ///<summary>
        ///키 이벤트 처리
        ///</summary>
        private void ProcessKeyEvent()
        {
			foreach(KeyCallback kc in m_acceptableKey)
			{
				KeyCode keyCode = kc.keyCode ;
				
				bool isKeyDown = UnityEngine.Input.GetKeyDown(keyCode) ;
				bool isKeyUp   = UnityEngine.Input.GetKeyUp(keyCode);
				bool isKeyPress = UnityEngine.Input.GetKey(keyCode) ;
				
				if(isKeyDown || isKeyUp || isKeyPress)
				{
					string selectorName = "None"  ;
					// Up outranks Down, and Down outranks Pressed, because GetKey is also true on
					// the press frame.
					if( isKeyUp  )
					{
						kc.btnState = ButtonState.Up ;
						selectorName = kc.upFuncName ;
					}
					else if(isKeyDown)
					{
						kc.btnState = ButtonState.Down ;
						selectorName = kc.downFuncName ;
					}
					else if(isKeyPress)
					{
						kc.btnState = ButtonState.Pressed ;
						selectorName = kc.pressedFuncName ;
					}
					
					if( "None" == selectorName || selectorName.Length == 0 )
					{
						// With no name set, the message is the key name joined to the state name;
						// for example, Space with Down gives SpaceDown.
						selectorName = keyCode.ToString() + kc.btnState.ToString() ;
					}
					
					kc.target.SendMessage( selectorName , SendMessageOptions.DontRequireReceiver ) ;
				}
			}
			
			foreach(KeyboardVirtualInputConnector kc in m_virtualInputConnectors)
			{
				KeyCode keyCode = kc.keyCode ;
				
				bool isKeyDown = UnityEngine.Input.GetKeyDown(keyCode) ;
				bool isKeyUp   = UnityEngine.Input.GetKeyUp(keyCode);
				
				if(isKeyDown)
				{
					// Only press and release frames change the signal; while a key is held or
					// idle, its state is left as it is.
					VirtualInput.virtualSignals[ (byte)kc.signalCode ].CurrentState = SignalState.Active ;
				}
				else if(isKeyUp)
				{
					VirtualInput.virtualSignals[ (byte)kc.signalCode ].CurrentState = SignalState.UnActive ;
				}
			}
        }
		
		#endregion
    }
}
