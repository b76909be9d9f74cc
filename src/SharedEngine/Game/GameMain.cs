/*
 * Abstract scene entry component that wires up the shared cameras, GUI roots and virtual input,
 * then hands control to subclass hooks. Awake finds the UI nodes by object name, registers them
 * with UIManager, routes virtual pad signals to the subclass's ReceiveVirtualInput, records the
 * main camera and calls OnPostAwake. Start then sizes the scaled GUI root from the configured
 * screen size and calls OnPostStart, so subclasses see initialised cameras and nodes in both
 * hooks.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Input;
using SharedEngine.UI;
using Shared.Helper;

/// 以下、MainObjでUnityの基盤クラスからとれる参照。インスペクタに記述する型は派生を持たないので、
/// どのシーンでも同じ参照先を取れるメリットがある。

namespace SharedEngine.Game
{
	[AddComponentMenu("")]
	public abstract class GameMain : MonoBehaviour
	{
		/// <summary>
		/// Static, so it holds whatever the most recently awoken GameMain set; the enable and
		/// disable helpers do nothing while it is null.
		/// </summary>
		public static Camera MainCamera = null;
		public static Camera UICamera = null;
	
		// RootのGUI(Scale変更可能、デペースの手前)
		protected GameObject m_scaledGUINode = null;
		
		// 深度UI（UICamera直下、変更不可能な子オブジェクトたち。Scale1.0が前提になるため）
		protected GameObject m_nonScaledGUINode = null;
		
		// バーチャルボタン受信ハンドラ
		protected abstract bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime);
		
		protected abstract void OnPostAwake();
		
		protected abstract void OnPostStart();
		
		public static void EnableMainCamera()
		{
			if (MainCamera != null)
        		MainCamera.enabled = true;
		}
		
		public static void DisableMainCamera()
		{
			if (MainCamera != null)
        		MainCamera.enabled = false;
		}
		
        public void Awake()
        {
            m_nonScaledGUINode = GameObject.Find("NonScaledGUI");
            m_scaledGUINode = GameObject.Find("ScaledGUI");
            UICamera = GameObject.Find("UICamera").camera;
            
            // UIManager初期化
            UIManager.Instance.SetGUINode(m_scaledGUINode, m_nonScaledGUINode, UICamera);
        	
        	// バーチャルパッドデバイス初期化
        	VirtualInputDevice.Receiver = new VirtualInputReceiver(ReceiveVirtualInput);
			ScreenDevice.s_orthCamera = UICamera;
			
			MainCamera = Camera.main;
			
			OnPostAwake();
        }
        
        public void Start()
        {		
			SingleTon<GUIScale>.Instance.CalcGUIScale( GlobalInitializer.ScreenWidth, GlobalInitializer.ScreenHeight, m_scaledGUINode.transform, UICamera );
			UIManager.Instance.UIScale = m_scaledGUINode.transform.localScale;
			
			OnPostStart();
        }
	}
}
