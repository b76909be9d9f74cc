	/*
	 * Each frame, the configured joystick axes and keys are turned into SendMessage calls, by
	 * method name, on each entry's target component. Axis entries fire every frame without
	 * checking any input. Key entries cast their code to KeyCode, read Unity's key state, store it
	 * in m_btnState and send the matching name. The component disables itself in Start on iPhone
	 * and Android.
	 */
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	
	namespace SharedEngine.Input
	{
			[Serializable]
			public class JoyStickCallback
			{
				public JoyStickCode		m_modifier;
				public JoyStickCode     m_keyCode;
				public JoyStickAxis		m_axis;
				
				public Component		m_target;
				public string			m_downFuncName;   // the callback functions will be called through the custom send message system.
				public string			m_upFuncName;     // the callback functions will be called through the custom send message system.
				public string			m_pressedFuncName; // the callback functions will be called through the custom send message system.
				
				/// <summary>
				/// Update writes this state. It holds the last state seen, and it keeps that value
				/// while the key is idle.
				/// </summary>
				[HideInInspector] public ButtonState m_btnState;
			}
			
			
			[AddComponentMenu("CalsaNex/Input/JoyStick")]
			public sealed class JoyStick : InputDevice {
				public List<JoyStickCallback>	m_acceptableAxis	= new List<JoyStickCallback>();
				public List<JoyStickCallback>   m_acceptableKey	= new List<JoyStickCallback>();
				
				public JoyStick() : base(InputDeviceType.Joystick) { }
				
				public void Start()
				{
					if (Application.platform == RuntimePlatform.IPhonePlayer
					    ||
					    Application.platform == RuntimePlatform.Android)
					{
						this.enabled = false;
					}
				}
				
				public void Update()
				{
					foreach (JoyStickCallback callback in m_acceptableAxis)
					{
						string func			= callback.m_pressedFuncName;
						
						// "None" or an empty name falls back to the axis enum's name.
						if ("None" == func || 0 == func.Length)
						{
							func = ((JoyStickAxis)callback.m_axis).ToString();
						}
						
						// m_target must be set. DontRequireReceiver lets a missing method pass
						// silently.
						callback.m_target.SendMessage(func, SendMessageOptions.DontRequireReceiver);
					}
					
					foreach (JoyStickCallback callback in m_acceptableKey)
					{
						JoyStickCode keyCode	= callback.m_keyCode;
						
						bool bWasDown		= UnityEngine.Input.GetKeyDown( (KeyCode)keyCode );
						bool bWasUp			= UnityEngine.Input.GetKeyUp( (KeyCode)keyCode );
						bool bIsDown		= UnityEngine.Input.GetKey( (KeyCode)keyCode );
						
						if (bWasDown || bWasUp || bIsDown)
						{
							string func		= "None";
							
							// Up is checked before Down, so a key pressed and released in the same
							// frame reports Up.
							if (bWasUp) 
							{
								callback.m_btnState	= ButtonState.Up;
								func				= callback.m_upFuncName;
							}
							else if (bWasDown) 
							{
								callback.m_btnState	= ButtonState.Down;
								func				= callback.m_downFuncName;
							}
							else if (bIsDown) 
							{
								callback.m_btnState	= ButtonState.Pressed;
								func				= callback.m_pressedFuncName;
							}
							
							if ("None" == func || 0 == func.Length)
							{
								// The fallback name is the key name plus the state. For a code
								// named X that is held, it is "XPressed".
								func			= keyCode.ToString() + callback.m_btnState.ToString();
							}

							callback.m_target.SendMessage(func, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
	}
