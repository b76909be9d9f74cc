/*
 * Scene-persistent component reached through a static Instance that opens, stacks and closes UI
 * windows. Create builds windows through AssetManager.PD_UI under a scaled, non-scaled or
 * permanent parent node, and PD_UILayerManager tracks them for Open, Close, Find and the
 * message-box helpers. SetGUINode must supply the scaled and non-scaled nodes and the camera
 * before windows are created, positioned or recolored; Awake makes the permanent node. The
 * activity indicator and loading screen sit on the permanent node and turn touch off while shown.
 * Message boxes wire their buttons to close the top layer and then run caller callbacks, and
 * instant message boxes are made once per name and reset on reuse.
 */
using UnityEngine;
using SharedEngine.Game;
using Shared.Helper;
using Shared.Data;
using SharedEngine.Input;
using System.Collections.Generic;

namespace SharedEngine.UI
{
    [AddComponentMenu("CalsaNex/GUI/UIManager")]
    public sealed class PD_UIManager : MonoBehaviour
    {
        /// <summary>
        /// These names are also used with GameObject.Find by PD_ImageUnityFont to reach the GUI
        /// roots; PermanentGUI names the node made in Awake.
        /// </summary>
        public const string ScaledGUI = "ScaledGUI";
        public const string NonScaledGUI = "NonScaledGUI";
        public const string PermanentGUI = "PermanentGUI";

        /// <summary>
        /// Filled on the first Instance read and returned afterwards.
        /// </summary>
        private static PD_UIManager s_uiManager = null;
        private PD_UILayerManager m_layerManager = new PD_UILayerManager();

        private Camera m_uiCamera;

        private PD_UIRoot m_activityIndicator;
        private PD_UIRoot m_loadingUI;

        private Transform m_scaledGUINode;          // 계열별로 묶여 있음.
        private Transform m_nonScaledGUINode;       // 계열별로 묶여 있음.
        private Transform m_permanentGUINode = null;

        /// <summary>
        /// Index is the messageBoxType passed to OpenInstantMessageBox; each entry names the window
        /// to build.
        /// </summary>
        public List<string> m_instanceMessageBoxName = new List<string>();
        public string m_activityIndicatorName = "";
        public string m_loadingUIName = "";
        /// <summary>
        /// One window per name, kept so later messages reuse it instead of creating another.
        /// </summary>
        private Dictionary<string, PD_UIRoot> m_instantMessageBox = new Dictionary<string, PD_UIRoot>();


        public static PD_UIManager Instance
        {
            get
            {
                // GlobalInitializer must have run first; the component is then found on a
                // GameObject named "UIManager".
                if(null == s_uiManager)
                {
                    Shared.UnityDebug.Log.Error(GlobalInitializer.IsInitialized, "GlobalInitialize isn't initialized..!");

                    // GameObject.Find returns null for a missing or inactive object, and the
                    // GetComponent call below then throws.
                    GameObject uiManager = GameObject.Find("UIManager");
                    s_uiManager = uiManager.GetComponent<PD_UIManager>();
                }

                return s_uiManager;
            }
        }

        public int LayerCount
        {
            get
            {
                return m_layerManager.LayerCount;
            }
        }

        //액티비티인디케이터가 켜져 있는지 여부
        public bool IsActivityIndicator
        {
            get
            {
                // False until OpenIndicator has created the indicator.
                if (null == m_activityIndicator)
                    return false;

                return m_activityIndicator.IsActive;
            }
        }

        public void CloseAllLayer()
        {
            // The layer manager hands back every closed window, and each is restored here.
            PD_UIRoot[] windows = m_layerManager.CloseAllLayer();

            foreach (PD_UIRoot window in windows)
            {
                window.Restore();
            }
        }

        public PD_UIRoot Create(string name, PD_GUINodeType nodeType, DataBinder dataBinder = null)
        {
            Debug.Log(AssetManager.PD_UI);
            // All three parent nodes are passed and nodeType picks which one the window goes
            // under.
            PD_UIRoot uiRoot = AssetManager.PD_UI.Retrieve(name, nodeType, m_scaledGUINode, m_nonScaledGUINode, m_permanentGUINode, dataBinder);
            Debug.Log("PD UIManager Create : " + uiRoot);
            return uiRoot;
        }

        #region Open And Close 풀링되어있는 오브젝트를 가져옴
        public PD_UIRoot Open(string name, bool isNewLayer = true)
        {
            // An already open window is returned as is; isNewLayer is used only when a new window
            // is created.
            PD_UIRoot uiRoot = m_layerManager.Find(name);

            if (null == uiRoot)
            {
                // New windows go under the scaled node by default.
                uiRoot = Create(name, PD_GUINodeType.Scaled);       // 보통은 ScaledGUI에 나타냄
                m_layerManager.AddUI(uiRoot, isNewLayer);
            }

            return uiRoot;
        }

        /// <summary>
        /// absPosX and absPosY are viewport coordinates, so (0.5, 0.5) is the screen center; the
        /// position is applied even when the window was already open.
        /// </summary>
        public PD_UIRoot Open(string name, float absPosX, float absPosY, bool isNewLayer = true)
        {
            PD_UIRoot uiRoot = m_layerManager.Find(name);

            if (null == uiRoot)
            {
                uiRoot = Create(name, PD_GUINodeType.NonScaled);
                m_layerManager.AddUI(uiRoot, isNewLayer);
            }

            Vector3 vecPos = new Vector3(absPosX, absPosY, 0.0f);
            Vector3 worldPos = m_uiCamera.ViewportToWorldPoint(vecPos);
            // The window keeps its own depth; only the viewport-derived x and y are taken.
            worldPos.z = uiRoot.transform.localPosition.z;
            uiRoot.transform.localPosition = worldPos;

            return uiRoot;
        }
        #endregion

        /// <summary>
        /// The window is inserted at layerIndex, and dataBinder is used only when a new window is
        /// created.
        /// </summary>
        public PD_UIRoot Open(int layerIndex, string name, DataBinder dataBinder = null)
        {
            PD_UIRoot uiRoot = m_layerManager.Find(name);

            if (null == uiRoot)
            {
                uiRoot = Create(name, PD_GUINodeType.Scaled, dataBinder);
                m_layerManager.InsertUI(layerIndex, uiRoot);
            }

            return uiRoot;
        }

        public void Close(string name)
        {
            m_layerManager.RemoveUI(name);
        }
        
        public void CloseLastLayer()
        {
            m_layerManager.CloseLastLayer();
        }

        #region ButtonCallback용으로 만든 함수들..
        /// <summary>
        /// Takes the button and binder arguments so it can be assigned as a button callback.
        /// </summary>
        public void CloseLastLayer(PD_UIElement button, DataBinder dataBinder = null)
        {
            CloseLastLayer();
        }
    
        #endregion

        #region 액티비티 인디케이터
        public void OpenIndicator()
        {
            // m_activityIndicatorName must be set in the inspector before the first call.
            Shared.UnityDebug.Log.Error(0 != m_activityIndicatorName.Length, "(UIManager.OpenActivityIndicator) 액티비티인디케이터가 지정되지 않았습니다.");
            if (null == m_activityIndicator)
            {
                // Built once on the permanent node, placed at the GUI scale hot spot, then only
                // toggled.
                m_activityIndicator = Create(m_activityIndicatorName, PD_GUINodeType.Permanent);
                Vector2 hotSpot = SingleTon<PD_GUIScale>.Instance.HotSpot;
                m_activityIndicator.UIElement.SetPos(hotSpot);
            }
            m_activityIndicator.IsActive = true;
            // Touch is turned off while the indicator is active.
            Touchable.DisableTouchUI();
        }
        public void CloseIndicator()
        {
            // Does nothing to the indicator if it was never opened.
            if (null != m_activityIndicator)
                m_activityIndicator.IsActive = false;
            // Touch stays off while the loading frame is up.
            if (null == m_loadingUI)
                Touchable.EnableTouch();
        }
        #endregion

        #region 로딩UI
        public void OpenLoading()
        {
            // Hides any indicator first. With no loading UI yet this re-enables touch, and the
            // call at the end of this method turns it off again.
            CloseIndicator();

            Shared.UnityDebug.Log.Error(0 != m_loadingUIName.Length, "(UIManager.OpenLoadingUI) LoadingUI가 지정되지 않았습니다.");

            // Parented on the permanent node, but given the scaled node's scale so it matches the
            // scaled GUI.
            m_loadingUI = Create(m_loadingUIName, PD_GUINodeType.Permanent);
            m_loadingUI.transform.localScale = m_scaledGUINode.localScale;

            PD_ProgressBar progressBar = m_loadingUI.GetComponentInChildren<PD_ProgressBar>();
            if( null != progressBar )
            {
                // Any progress bar in the loading UI starts at 0 of 100.
                progressBar.SetMax(100);
                progressBar.SetCurrent(0);
            }
            Touchable.DisableTouchUI();
        }
        public void CloseLoading()
        {
            if (null != m_loadingUI)
            {
                // The window is asked to restore, the reference is cleared and touch comes back;
                // with no loading UI this does nothing.
                m_loadingUI.RequestToRestore();
                m_loadingUI = null;
                Touchable.EnableTouch();
            }
        }
        /// <summary>
        /// Max and current are bound under keys the loading window reads. Nothing happens if no
        /// loading UI is open or it has no progress bar.
        /// </summary>
        public void BindLoadingData(DataDelegator<int> max, DataDelegator<int> current)
        {
            if (null == m_loadingUI)
                return;

            PD_ProgressBar progressBar = m_loadingUI.GetComponentInChildren<PD_ProgressBar>();
            if (null == progressBar)
                return;

            // A new binder replaces whatever the loading UI had before.
            DataBinder data = new DataBinder();
            data.SetDelegator<int>("LoadingProgressMax", max);
            data.SetDelegator<int>("LoadingProgressCurrent", current);
            m_loadingUI.DataBinder = data;
        }
        #endregion

        public bool IsOpen(string name)
        {
            PD_UIRoot uiRoot = Find(name);
            if (null == uiRoot)
                return false;

            return true;
        }

        public PD_UIRoot Find(string name)
        {
            return m_layerManager.Find(name);
        }

        #region 초기화 시 설정한 값 반환하기
        /// <summary>
        /// Must run before Create or positioned Open, which read these nodes and the camera.
        /// </summary>
        internal void SetGUINode(GameObject scaledGUI, GameObject nonScaledGUI, Camera uiCamera)
        {
            m_nonScaledGUINode = nonScaledGUI.transform;
            m_uiCamera = uiCamera;
            m_scaledGUINode = scaledGUI.transform;
        }

        public void SetBGColor(Color color)
        {
            // Requires SetGUINode to have set the camera.
            Shared.UnityDebug.Log.Error(null != m_uiCamera, "SetBGColor(Color color) UI카메라가 아직 세팅되지 않았습니다.");

            m_uiCamera.backgroundColor = color;
        }
        #endregion

        public void Awake()
        {
            // Passing the component keeps its whole GameObject alive across scene loads.
            DontDestroyOnLoad(this);

            // The permanent node is made once at the origin with unit scale and persists across
            // scenes, so indicator, loading and instant windows survive loads.
            if (null == m_permanentGUINode)
            {
                GameObject node = new GameObject(PermanentGUI);
                m_permanentGUINode = node.transform;
                m_permanentGUINode.position = Vector3.zero;
                m_permanentGUINode.localScale = Vector3.one;

                DontDestroyOnLoad(node);
            }
        }

        #region MessageBox
        public PD_UIRoot OpenMessageBoxOK(string name, int titleID, int messageID, int okButtonNameID, PD_ButtonCallback okyes, PD_ButtonCallback nocancel = null, DataBinder itemData = null)
        {
            // Each ID is wrapped in a DataSource, and its delegator is bound under the key the
            // window's elements read.
            DataBinder MSGData = new DataBinder();
            DataSource<int> titleData = new DataSource<int>(titleID);
            DataSource<int> messageData = new DataSource<int>(messageID);
            DataSource<int> okData = new DataSource<int>(okButtonNameID);
            MSGData.SetDelegator<int>("Title", titleData.Delegator);
            MSGData.SetDelegator<int>("MessageID", messageData.Delegator);
            MSGData.SetDelegator<int>("OKButtonNameID", okData.Delegator);

            PD_UIRoot window = Create(name, PD_GUINodeType.Scaled, MSGData);
            // The box becomes a new top layer, which is why CloseLastLayer on its buttons closes
            // it while it is still on top.
            m_layerManager.AddUI(window, true);

            PD_Button okButton = window.FindChild<PD_Button>("OK");
            if (null != okButton)
            {
                // Assignment replaces any existing callback with CloseLastLayer, and the caller's
                // callback is added to it; itemData is bound only when okyes is given.
                okButton.ButtonCallback = CloseLastLayer;
                if (null != okyes)
                {
                    okButton.AddButtonCallback(okyes);
                    okButton.DataBinder = itemData;
                }
            }
            // A Close button is optional; when present it also closes the top layer and then runs
            // nocancel if given.
            PD_Button closeButton = window.FindChild<PD_Button>("Close");
            if (null != closeButton)
            {
                closeButton.ButtonCallback = CloseLastLayer;
                if (null != nocancel)
                {
                    closeButton.AddButtonCallback(nocancel);
                }
            }

            return window;
        }

        /// <summary>
        /// Same wiring as above without title or message data, so the window shows its own content.
        /// </summary>
        public PD_UIRoot OpenMessageBoxOK(string name, PD_ButtonCallback okyes, PD_ButtonCallback nocancel = null, DataBinder itemData = null)
        {
            PD_UIRoot window = Create(name, PD_GUINodeType.Scaled);
            m_layerManager.AddUI(window, true);

            PD_Button okButton = window.FindChild<PD_Button>("OK");
            if (null != okButton)
            {
                okButton.ButtonCallback = CloseLastLayer;
                if (null != okyes)
                {
                    okButton.AddButtonCallback(okyes);
                    okButton.DataBinder = itemData;
                }
            }
            PD_Button closeButton = window.FindChild<PD_Button>("Close");
            if (null != closeButton)
            {
                closeButton.ButtonCallback = CloseLastLayer;
                if (null != nocancel)
                {
                    closeButton.AddButtonCallback(nocancel);
                }
            }
            return window;
        }

        /// <summary>
        /// Yes and No take the roles of OK and Close, with their label IDs bound under their own
        /// keys.
        /// </summary>
        public PD_UIRoot OpenMessageBoxYesNo(string name, int titleID, int messageID, int yesButtonNameID, int noButtonNameID, PD_ButtonCallback okyes, PD_ButtonCallback nocancel = null, DataBinder itemData = null)
        {
            DataBinder MSGData = new DataBinder();
            DataSource<int> titleData = new DataSource<int>(titleID);
            DataSource<int> messageData = new DataSource<int>(messageID);
            DataSource<int> yesData = new DataSource<int>(yesButtonNameID);
            DataSource<int> noData = new DataSource<int>(noButtonNameID);
            MSGData.SetDelegator<int>("Title", titleData.Delegator);
            MSGData.SetDelegator<int>("MessageID", messageData.Delegator);
            MSGData.SetDelegator<int>("YesButtonNameID", yesData.Delegator);
            MSGData.SetDelegator<int>("NoButtonNameID", noData.Delegator);

            PD_UIRoot window = Create(name, PD_GUINodeType.Scaled, MSGData);
            m_layerManager.AddUI(window, true);

            PD_Button yesButton = window.FindChild<PD_Button>("Yes");
            if (null != yesButton)
            {
                yesButton.ButtonCallback = CloseLastLayer;
                if (null != okyes)
                {
                    yesButton.AddButtonCallback(okyes);
                    yesButton.DataBinder = itemData;
                }
            }
            PD_Button noButton = window.FindChild<PD_Button>("No");
            if (null != noButton)
            {
                noButton.ButtonCallback = CloseLastLayer;
                if (null != nocancel)
                {
                    noButton.AddButtonCallback(nocancel);
                }
            }

            return window;
        }

        /// <summary>
        /// The caller supplies the whole binder, so its keys must match what the window reads.
        /// </summary>
        public PD_UIRoot OpenMessageBox(string name, DataBinder messageBoxData, PD_ButtonCallback okyes, PD_ButtonCallback nocancel = null, DataBinder itemData = null)
        {
            PD_UIRoot window = Create(name, PD_GUINodeType.Scaled, messageBoxData);
            m_layerManager.AddUI(window, true);

            PD_Button okButton = window.FindChild<PD_Button>("OK");
            if (null != okButton)
            {
                okButton.ButtonCallback = CloseLastLayer;
                if (null != okyes)
                {
                    okButton.AddButtonCallback(okyes);
                    okButton.DataBinder = itemData;
                }
            }
            PD_Button closeButton = window.FindChild<PD_Button>("Close");
            if (null != closeButton)
            {
                closeButton.ButtonCallback = CloseLastLayer;
                if (null != nocancel)
                {
                    closeButton.AddButtonCallback(nocancel);
                }
            }
            return window;
        }
        #endregion

        #region 인스턴스 메세지 박스(전투 등에서 데미지, 경고 등을 보여주도록 함 여러개를 연속으로 보여줄 수 있어 보여줌)
        private void CreateInstantMessageBox(string messageBoxName)
        {
            // First use builds the window on the permanent node; later uses only reset its state.
            if (false == m_instantMessageBox.ContainsKey(messageBoxName) )
            {
                PD_UIRoot messageBox = Create(messageBoxName, PD_GUINodeType.Permanent);
                // Scale is forced to one whatever the parent node's scale is.
                messageBox.transform.localScale = Vector3.one;      // 어차피 스케일을 무시하고 만들거야, 그러니까 localScale = 1인 놈을 만들어두면 편하지
                m_instantMessageBox.Add(messageBoxName, messageBox);
            }
            else
            {
                m_instantMessageBox[messageBoxName].ResetState();
            }
        }

        //인스턴스 메세지 박스를 만드는 함수
        public void OpenInstantMessageBox(int textID, int messageBoxType, params object[] parameters)
        {
            // messageBoxType must index m_instanceMessageBoxName.
            Shared.UnityDebug.Log.Error(messageBoxType < m_instanceMessageBoxName.Count, "인스턴스 메세지 박스 {0}이 지정되지 않았습니다.", messageBoxType);

            string messageBoxName = m_instanceMessageBoxName[messageBoxType];
            CreateInstantMessageBox(messageBoxName);

            PD_UIRoot messageBox = m_instantMessageBox[messageBoxName];

            // The first PD_UnityTextBox under the window receives the text, so every instant box
            // needs one.
            PD_UnityTextBox textBox = messageBox.GetComponentInChildren<PD_UnityTextBox>();
            textBox.SetTextID(textID, parameters);
        }

        public void OpenInstantMessageBox(string text, int messageBoxType = 0)
        {
            // There is no prior check here; an out-of-range type throws
            // ArgumentOutOfRangeException from the list indexer.
            string messageBoxName = m_instanceMessageBoxName[messageBoxType];
            CreateInstantMessageBox(messageBoxName);

            PD_UIRoot messageBox = m_instantMessageBox[messageBoxName];

            PD_UnityTextBox textBox = messageBox.GetComponentInChildren<PD_UnityTextBox>();
            textBox.SetText(text);
        }
        #endregion
    }
}
