/*
 * Central access point for screen UI: a lazily found singleton that creates prefabs through
 * AssetManager.UI under one of three parent nodes and tracks opened roots in a UILayerManager
 * stack. The Open family returns a root the layer manager already holds instead of creating a
 * second one, while the message-box helpers always create a new root on a new layer and wire its
 * buttons to close the top layer. Instant message boxes, the activity indicator and the loading
 * frame live under the permanent node outside the layer stack. The indicator and the loading frame
 * share touch blocking: touch comes back only when neither is showing. SetGUINode must run before
 * anything that creates, positions or colours scaled or non-scaled UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Shared.UnityDebug;
using Shared.Data;

using SharedEngine.Game;
using SharedEngine.Input;

namespace SharedEngine.UI
{
	[AddComponentMenu("CalsaNex/GUI/UIManager")]
	public sealed class UIManager : MonoBehaviour
	{
		public const	string			ScaledGUI	= "ScaledGUI";
		public const	string			NonScaledGUI = "NonScaledGUI";
		public const	string			PermanentGUI = "PermanentGUI";
		/// <summary>
		/// Filled on the first Instance access and cached from then on.
		/// </summary>
		static private	UIManager	s_uiManager = null;

		/// <summary>
		/// Prefab names indexed by the messageBoxType argument: with entries A and B, type 1 opens
		/// B.
		/// </summary>
		public List<string> m_instanceMessageBoxName = new List<string>();
		public string		m_activityIndicatorName = "";
		public string		m_loadingUIName = "";

		UILayerManager					m_layerManager = new UILayerManager();

        Camera							m_uiCamera = null;

		UIRoot							m_indicator = null;
		UIRoot							m_loadingUI = null;
		DataBinder						m_loadingProgressDataBinder = null;

		Transform						m_scaledGUINode = null;
		Transform						m_nonScaledGUINode = null;
		Transform						m_permanentGUINode = null;
		/// <summary>
		/// One cached root per instant message box name, reused on every later open instead of
		/// creating another.
		/// </summary>
		Dictionary<string, UIRoot>		m_instantMessageBox = new Dictionary<string, UIRoot>();
		/// <summary>
		/// Counts OpenIndicator calls not yet matched by CloseIndicator; the indicator hides only
		/// when this reaches 0.
		/// </summary>
		int								m_indicatorCount = 0;

		#region Set Data Binder

		public UIRoot OpenMessageBoxOK(string name, int titleID, int messageID, int okButtonNameID = 21, ButtonCallback okyes = null, ButtonCallback nocancel = null, DataBinder itemData = null)
		{
			// Each ID gets its own DataSource registered under a fixed key, which elements of the
			// prefab look up by their names.
			DataBinder dataBinder = new DataBinder();
			DataSource<int> titleData = new DataSource<int>(titleID);
			DataSource<int> messageData = new DataSource<int>(messageID);
			DataSource<int> okButtonNameData = new DataSource<int>(okButtonNameID);

			dataBinder.SetDelegator("TitleID", titleData.Delegator);
			dataBinder.SetDelegator("MessageID", messageData.Delegator);
			dataBinder.SetDelegator("OKButtonNameID", okButtonNameData.Delegator);

			UIRoot uiRoot = CreateUI(name, GUINodeType.Scaled, dataBinder);
			m_layerManager.AddUI(uiRoot, true);

			Button okButton = uiRoot.FindChild<Button>("OK");
			
			if( null != okButton ) 
			{
				// Closing the top layer is set as the callback first and the caller's callback is
				// added after it, so the box closes whether or not okyes is given; itemData is
				// bound to the button only together with okyes.
				okButton.ButtonCallback = CloseLastLayer;
				
				if( null != okyes )
				{
					okButton.AddButtonCallback(okyes);
					okButton.DataBinder = itemData;
				}
			}

			Button closeButton = uiRoot.FindChild<Button>("Close");
			
			if( null != closeButton ) 
			{
				closeButton.ButtonCallback = CloseLastLayer;

				if( null != nocancel )
				{
					closeButton.AddButtonCallback(nocancel);
				}
			}

			return uiRoot;
		}

		/// <summary>
		/// The icon form: the box is the OK box above with the default OK button text.
		/// </summary>
		public UIRoot OpenMessageBoxOK(string name, int titleID, int messageID, MessageBoxIcon icon, ButtonCallback okyes = null, ButtonCallback nocancel = null)
		{
			return OpenMessageBoxOK(name, titleID, messageID, 21, okyes, nocancel);
		}

		/// <summary>
		/// Builds the box with no binder, for prefabs whose texts are fixed; the button wiring
		/// matches the ID form.
		/// </summary>
		public UIRoot OpenMessageBoxOK(string name, ButtonCallback okyes, ButtonCallback nocancel = null, DataBinder itemData = null)
		{
			UIRoot uiRoot = CreateUI(name, GUINodeType.Scaled);
			m_layerManager.AddUI(uiRoot, true);

			Button okButton = uiRoot.FindChild<Button>("OK");
			
			if( null != okButton ) 
			{
				okButton.ButtonCallback = CloseLastLayer;
				
				if( null != okyes )
				{
					okButton.AddButtonCallback(okyes);
					okButton.DataBinder = itemData;
				}
			}

			Button closeButton = uiRoot.FindChild<Button>("Close");
			
			if( null != closeButton ) 
			{
				closeButton.ButtonCallback = CloseLastLayer;

				if( null != nocancel )
				{
					closeButton.AddButtonCallback(nocancel);
				}
			}

			return uiRoot;
		}

		/// <summary>
		/// Same wiring with Yes and No buttons; both caption ID keys are always registered.
		/// </summary>
		public UIRoot OpenMessageBoxYesNo(string name, int titleID, int messageID, int yesButtonNameID, int noButtonNameID,  ButtonCallback okyes, ButtonCallback nocancel = null, DataBinder itemData = null)
		{
			DataBinder dataBinder = new DataBinder();
			DataSource<int> titleData = new DataSource<int>(titleID);
			DataSource<int> messageData = new DataSource<int>(messageID);
			DataSource<int> yesButtonNameData = new DataSource<int>(yesButtonNameID);
			DataSource<int> noButtonNameData = new DataSource<int>(noButtonNameID);

			dataBinder.SetDelegator("TitleID", titleData.Delegator);
			dataBinder.SetDelegator("MessageID", messageData.Delegator);
			dataBinder.SetDelegator("YesButtonNameID", yesButtonNameData.Delegator);
			dataBinder.SetDelegator("NoButtonNameID", noButtonNameData.Delegator);

			UIRoot uiRoot = CreateUI(name, GUINodeType.Scaled, dataBinder);
			m_layerManager.AddUI(uiRoot, true);

			Button yesButton = uiRoot.FindChild<Button>("Yes");
			
			if( null != yesButton ) 
			{
				yesButton.ButtonCallback = CloseLastLayer;
				
				if( null != okyes )
				{
					yesButton.AddButtonCallback(okyes);
					yesButton.DataBinder = itemData;
				}
			}

			Button noButton = uiRoot.FindChild<Button>("No");
			
			if( null != noButton ) 
			{
				noButton.ButtonCallback = CloseLastLayer;

				if( null != nocancel )
				{
					noButton.AddButtonCallback(nocancel);
				}
			}

			return uiRoot;
		}

		/// <summary>
		/// Takes a caller-built binder, so which keys exist is up to the caller and the prefab.
		/// </summary>
		public UIRoot OpenMessageBox(string name, DataBinder messageBoxData, ButtonCallback okyes, ButtonCallback nocancel = null, DataBinder itemData = null)
		{
			UIRoot uiRoot = CreateUI(name, GUINodeType.Scaled, messageBoxData);
			m_layerManager.AddUI(uiRoot, true);

			Button okButton = uiRoot.FindChild<Button>("OK");

			if( null != okButton ) 
			{
				okButton.ButtonCallback = CloseLastLayer;

				if( null != okyes )
				{
					okButton.AddButtonCallback(okyes);
					okButton.DataBinder = itemData;
				}
			}

			Button closeButton = uiRoot.FindChild<Button>("Close");
			
			if( null != closeButton ) 
			{
				closeButton.ButtonCallback = CloseLastLayer;

				if( null != nocancel )
				{
					closeButton.AddButtonCallback(nocancel);
				}
			}

			return uiRoot;
		}
		#endregion

		private void CreateInstantMessageBox(string messageBoxName)
		{
			// Created once per name; the root is placed at the hotspot's x, keeps its prefab y and
			// gets z -3000.
			if( !m_instantMessageBox.ContainsKey(messageBoxName) ) 
			{
				UIRoot root = CreateUI(messageBoxName, GUINodeType.Permanent, null);
				root.transform.localScale = Vector3.one;

				Vector2 hotSpot = GUIScale.Instance.HotSpot;
				root.transform.position = new Vector3(hotSpot.x, root.transform.position.y, -3000.0f);

				m_instantMessageBox.Add(messageBoxName, root);
			}
		}

		public void OpenInstantMessageBox(int textID, int messageBoxType = 0)
		{
			// An out-of-range type is logged here, but the list indexer below still throws
			// ArgumentOutOfRangeException.
			Log.Error(messageBoxType < m_instanceMessageBoxName.Count, "인스턴스 메세지 박스 {0}이 지정되지 않았습니다.", messageBoxType);

			string messageBoxName = m_instanceMessageBoxName[messageBoxType];
			CreateInstantMessageBox(messageBoxName);

			UIRoot root = m_instantMessageBox[messageBoxName];
			// ResetState runs on every open because the root is reused; the text is set after it.
			root.ResetState();

			UnityTextBox textBox = root.GetComponentInChildren<UnityTextBox>();
			textBox.SetTextID(textID);
		}

		public void OpenInstantMessageBox(string text, int messageBoxType = 0)
		{
			string messageBoxName = m_instanceMessageBoxName[messageBoxType];
			CreateInstantMessageBox(messageBoxName);
			
			UIRoot root = m_instantMessageBox[messageBoxName];
			root.ResetState();
			
			UnityTextBox textBox = root.GetComponentInChildren<UnityTextBox>();
			textBox.Text = text;
		}

		#region Public Property
		static public UIManager Instance
		{
			get
			{
				if( null == s_uiManager ) 
				{
					// Logs when GlobalInitializer is not ready, then still looks the object up by
					// its GameObject name.
					Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");

					GameObject uiManagerObject = GameObject.Find("UIManager");
					s_uiManager = uiManagerObject.GetComponent<UIManager>();
				}

				return s_uiManager;
			}
		}

		public int LayerCount
		{
			get	{return m_layerManager.LayerCount;}
		}

		/// <summary>
		/// True only while the indicator exists and is active; IsTopLayer and CloseLoadingFrame
		/// depend on this.
		/// </summary>
		public bool IsActivityIndicator
		{
			get
			{
				if( null == m_indicator ) 
				{
					return false;
				}

				if( !m_indicator.IsActive ) 
				{
					return false;
				}

				return true;
			}
		}

		public Transform ScaleNode
		{
			get	{return m_scaledGUINode;}
		}

		public Vector3 UIScale { get; set; }

		public Transform PermanentNode
		{
			get	{return m_permanentGUINode;}
		}
		#endregion

		#region Public Function
		public void CloseAllLayer()
		{
			// Calls Restore on each returned root, where the other close paths use
			// RequestToRestore.
			UIRoot[] uiRootsToClose = m_layerManager.CloseAllLayer();
			
			foreach( UIRoot rootTo in uiRootsToClose )
			{
				rootTo.Restore();
			}
		}

		internal void ReleaseDataBinder()
		{
			m_layerManager.ReleaseDataBinder();
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region For Utility
		#region Set GUI Node
		internal void SetGUINode(GameObject scaledGUI, GameObject nonScaledGUI, Camera uiCamera)
		{
			// Must run before CreateUI, Open or SetBGColor use these nodes or the camera; the
			// permanent node is made in Awake instead.
			m_nonScaledGUINode = nonScaledGUI.transform;
			m_uiCamera = uiCamera;
			m_scaledGUINode = scaledGUI.transform;
		}
		#endregion
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region Set Background Color
		public void SetBGColor(Color color)
		{
			m_uiCamera.backgroundColor = color;
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region Create & Destory Layer
		#region Create UI
		public UIRoot CreateUI(string name, GUINodeType nodeType, DataBinder dataBinder = null)
		{
			// All three parents are passed and AssetManager picks one by nodeType; the root is not
			// added to the layer stack here.
			return AssetManager.UI.Retrieve(name, nodeType, m_scaledGUINode, m_nonScaledGUINode, m_permanentGUINode, dataBinder);
		}
		#endregion

		#region Open
		/// <summary>
		/// If a root with this name is already held, it is returned as is and dataBinder and
		/// isNewLayer are ignored.
		/// </summary>
		public UIRoot Open(string name, DataBinder dataBinder = null, bool isNewLayer = false)
		{
			UIRoot uiRoot = m_layerManager.Find(name);

			if( null == uiRoot ) 
			{
				uiRoot = CreateUI(name, GUINodeType.Scaled, dataBinder);
				m_layerManager.AddUI(uiRoot, isNewLayer);
			}

			return uiRoot;
		}

		public UIRoot Open(string name, float absPosX, float absPosY, DataBinder dataBinder = null, bool isNewLayer = false)
		{
			UIRoot uiRoot = m_layerManager.Find(name);

			if( null == uiRoot ) 
			{
				uiRoot = CreateUI(name, GUINodeType.NonScaled, dataBinder);
				m_layerManager.AddUI(uiRoot, isNewLayer);

				// absPosX and absPosY are viewport coordinates from 0 to 1, starting at the
				// camera's bottom-left, so 0.5, 0.5 is the centre; the world point becomes the
				// local position, keeping the prefab's z.
				Vector3 absViewportPos = new Vector3(absPosX, absPosY, 0.0f);
				Vector3 absWordPos = m_uiCamera.ViewportToWorldPoint(absViewportPos);

				absWordPos.z = uiRoot.transform.localPosition.z;
				uiRoot.transform.localPosition = absWordPos;
			}

			return uiRoot;
		}

		public UIRoot OpenAtPrevLast(string name, DataBinder dataBinder = null)
		{
			UIRoot uiRoot = m_layerManager.Find(name);

			if( null == uiRoot ) 
			{
				uiRoot = CreateUI(name, GUINodeType.Scaled, dataBinder);
				// Inserts just below the current top layer: with three layers the new root goes to
				// index 2.
				m_layerManager.InsertNewLayer(m_layerManager.LayerCount - 1, uiRoot);
			}

			return uiRoot;
		}

		public UIRoot OpenAtFirstLayer(string name, DataBinder dataBinder = null)
		{
			UIRoot uiRoot = m_layerManager.Find(name);

			if( null == uiRoot ) 
			{
				uiRoot = CreateUI(name, GUINodeType.Scaled, dataBinder);
				// Index 0 places the root beneath every existing layer.
				m_layerManager.InsertNewLayer(0, uiRoot);
			}

			return uiRoot;
		}
		#endregion

		#region Close
		public UIRoot Close(string name)
		{
			UIRoot uiRoot = m_layerManager.RemoveUI(name);
			Log.Error(null != uiRoot, string.Format("(UIManager.CloseUI) Name {0}에 해당하는 UI가 없는데 닫을려고 했어.", name));

			uiRoot.RequestToRestore();

			return uiRoot;
		}
		
		public void CloseLastLayer()
		{
			UIRoot[] uiRootsToClose = m_layerManager.CloseLastLayer();
			// The layer manager keeps the first layer and answers null for it: nothing to close.
			if( null == uiRootsToClose )
				return;

			foreach( UIRoot rootTo in uiRootsToClose )
			{
				rootTo.RequestToRestore();
			}
		}

		/// <summary>
		/// Has the button-callback shape, so message-box buttons can take CloseLastLayer directly;
		/// both arguments are ignored.
		/// </summary>
		public void CloseLastLayer(UIElement button, DataBinder dataBinder = null)
		{
			CloseLastLayer();
		}
		#endregion
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region Doing the Activity Indicator
		public void OpenIndicator()
		{
			// Checks the count before incrementing, so a count that went negative is reported.
			Log.Error(0 <= m_indicatorCount, "(OpenActivityIndicator) : m_accumActivityIndicatorCount가 {0}이야. 이상해..", m_indicatorCount);
			
			++m_indicatorCount;

			Log.Info("(OpenIndicator) : IndicatorCount : " + m_indicatorCount);

			Log.Error(0 != m_activityIndicatorName.Length, "(UIManager.OpenActivityIndicator) 액티비티인디케이터가 지정되지 않았습니다.");

			// Created on first use and kept, so later calls only reactivate it; it sits at the
			// hotspot with z -3000.
			if( null == m_indicator ) 
			{
				m_indicator = CreateUI(m_activityIndicatorName, GUINodeType.Permanent, null);
				
				Vector2 hotSpot = GUIScale.Instance.HotSpot;
				m_indicator.transform.position = new Vector3(hotSpot.x, hotSpot.y, -3000.0f);
			}
			
			m_indicator.IsActive = true;

			// Touch stays disabled until CloseIndicator brings the count to 0 and no loading frame
			// is up.
			Touchable.DisableTouchUI();
		}

		public void CloseIndicator()
		{
			// Clamped at 0 so extra closes cannot push the count negative: after two opens, one
			// close leaves 1 and the indicator stays visible.
			m_indicatorCount = Mathf.Max(0, m_indicatorCount - 1);

			Log.Info("(CloseIndicator) : IndicatorCount : " + m_indicatorCount);

			if( 0 == m_indicatorCount ) 
			{
				if( null != m_indicator ) 
				{
					m_indicator.IsActive = false;
				}

				// The loading frame may still be up, in which case touch stays disabled until
				// CloseLoadingFrame.
				if( null == m_loadingUI ) 
				{
					Touchable.EnableTouch();
				}
			}
		}
		#endregion

		#region Doing the Loading Frame
		public void OpenLoadingFrame()
		{
			Log.Error(0 != m_loadingUIName.Length, "(UIManager.OpenLoadingUI) LoadingUI가 지정되지 않았습니다.");

			// A new root is created on every call; its first child takes the scaled node's scale
			// so it matches the scaled UI, and the bar starts at 0 of 100.
			m_loadingUI = CreateUI(m_loadingUIName, GUINodeType.Permanent, null);
			m_loadingUI.transform.GetChild(0).transform.localScale = m_scaledGUINode.localScale;

			ProgressBar progressBar = m_loadingUI.GetComponentInChildren<ProgressBar>();
			progressBar.SetMax(100);
			progressBar.SetCurrent(0);
			
			Touchable.DisableTouchUI();
		}

		public void CloseLoadingFrame()
		{
			if( null == m_loadingUI ) 
			{
				return;
			}

			m_loadingUI.RequestToRestore();
			// Cleared so CloseIndicator and BindLoadingData see that no loading frame is up.
			m_loadingUI = null;

			if( !IsActivityIndicator ) 
			{
				Touchable.EnableTouch();
			}
		}

		public void BindLoadingData(DataDelegator<int> max, DataDelegator<int> current)
		{
			// Does nothing without an open loading frame, so it must follow OpenLoadingFrame.
			if( null == m_loadingUI ) 
			{
				return;
			}

			// The frame's children read the two values under these keys; a new binder replaces any
			// earlier one.
			m_loadingProgressDataBinder = new DataBinder();
			m_loadingProgressDataBinder.SetDelegator("LoadingProgressMax", max);
			m_loadingProgressDataBinder.SetDelegator("LoadingProgressCurrent", current);

			m_loadingUI.DataBinder = m_loadingProgressDataBinder;
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region For Utility
		public bool IsTopLayer(UIRoot rootUI)
		{
			// While the indicator is active no root counts as top.
			if( null != m_indicator && m_indicator.IsActive ) 
			{
				return false;
			}

			return m_layerManager.IsTopLayer(rootUI);
		}
		#endregion

		////////////////////////////////////////////////////////////////////////////////
		#region Open, Close Checker & Utility
		/// <summary>
		/// (UIManager.IsOpen) 입력한 이름의 UIRoot가 열려있는지에 대한 유틸.
		/// </summary>
		/// <param name="name"> UIRoot Name </param>
		public bool IsOpen(string name)
		{
			// Because Find also returns inactive roots, this is true for any root the layer
			// manager still holds.
			UIRoot uiRoot = Find(name);

			if( null != uiRoot ) 
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// (UIManager.Find) 입력한 이름의 UIRoot를 찾아 반환합니다.(활성화 상태가 아니여도 반환함!!)
		/// </summary>
		/// <param name="name"> UIRoot Name </param>
		public UIRoot Find(string name)
		{
			return m_layerManager.Find(name);
		}
		#endregion
		
		////////////////////////////////////////////////////////////////////////////////
		#region Monobeahviour Events
		public void Awake()
		{
			// Keeps the manager across scene loads; the permanent node is made once and also
			// survives loads, so the roots under it persist.
			DontDestroyOnLoad(this);

			if( null == m_permanentGUINode )
			{
				GameObject permanentGUI = new GameObject(PermanentGUI);
				m_permanentGUINode = permanentGUI.transform;

				m_permanentGUINode.position = Vector3.zero;
				m_permanentGUINode.localScale = Vector3.one;

				DontDestroyOnLoad(permanentGUI);
			}
		}
		#endregion
	}
}
