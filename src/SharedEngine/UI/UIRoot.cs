/*
 * Sits on the root UIElement and passes most calls through to it, while driving the pooled
 * lifecycle of CachedResource. OnInitialize reparents the UI and may attach a DataBinder, OnUse
 * activates and builds it, and OnRestore releases it back under ResourceNode. Closing is deferred:
 * a request starts the "Closing" transition, stores the matching callback and enables the
 * component, and Update runs that callback once the transition has ended, then disables itself.
 * The StateEventScript on the same object, when present, receives enable, disable and focus calls.
 */
#region Header

using System;
using System.Collections.Generic;

using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.States;

using UnityEngine;

using Component = UnityEngine.Component;
using Object = UnityEngine.Object;

#endregion

namespace SharedEngine.UI
{
	/// <summary>
	/// 3D GUI의 최상위 루트 클래스 
	/// Root UIElement에만 장착되어 전체 UI를 관리한다.
	/// </summary>
	public sealed class UIRoot : CachedResource
	{
		private UIElement m_uiElement;
		private StateEventScript m_stateEventScript;
		private Executer m_closeExecuter;

		public UIElement UIElement
		{
			get
			{
				// Looked up lazily on first use and cached; an error is logged when the element is
				// not the root.
				if (null == m_uiElement)
				{
					m_uiElement = GetComponent<UIElement>();
					Log.Error(UIElement.IsRoot(), "UIRoot 컴포넌트는 Root UIElement에만 붙어 잇어야 해용.. 확인해보세요.   Name : {0}", name);
				}

				return m_uiElement;
			}
		}

		public bool IsActive { get { return UIElement.IsActive; } set { UIElement.IsActive = value; } }
		public bool IsTouchable { set { UIElement.IsTouchable = value; } }
		internal bool IsEnable { get { return UIElement.IsEnable; } set { UIElement.IsEnable = value; } }
		public DataBinder DataBinder
		{
			get
			{
				return UIElement.DataBinder;
			}
			set
			{
				// Skips the assignment when the binder is already set, so it is not rebound.
				if (UIElement.DataBinder == value)
				{
					return;
				}

				UIElement.DataBinder = value;
			}
		}

		internal override void OnInitialize(params object[] parameters)
		{
			// Expects the node type at index 0 and the three candidate parents at indices 1 to 3;
			// only the one matching the type is used.
			GUINodeType type = (GUINodeType)parameters[0];
			switch (type)
			{
				case GUINodeType.Scaled:
					// The local position is saved and restored around the reparent, and scale is
					// reset to one.
					Vector3 pos = transform.localPosition;
					transform.parent = parameters[1] as Transform;
					transform.localScale = Vector3.one;
					transform.localPosition = pos;
					break;
				case GUINodeType.NonScaled:
					transform.parent = parameters[2] as Transform;
					break;
				case GUINodeType.Permanent:
					transform.parent = parameters[3] as Transform;
					break;
			}

			UIElement.Initialize();

			// Index 4 is an optional DataBinder; a shorter array or null keeps the current binder.
			if (5 > parameters.Length)
			{
				return;
			}

			if (null == parameters[4])
			{
				return;
			}

			DataBinder dataBinder = parameters[4] as DataBinder;
			DataBinder = dataBinder;
		}

		protected override void OnUse()
		{
			IsActive = true;
			UIElement.Generate();
			// Disabled here so Update does not run before a close request has stored a callback.
			enabled = false;
			ActiveUI();
			UIElement.ApplyMeshInfoAtOnce();
		}

		protected override void OnRestore()
		{
			UIElement.ReleaseDataBinderRecursively();
			UIElement.RestoreImageElement();

			// During play the object goes back under ResourceNode for reuse; outside play mode it
			// is destroyed outright.
			if (Application.isPlaying)
			{
				Vector3 pos = transform.localPosition;
				transform.parent = ResourceNode;
				transform.localPosition = pos;
				DeactiveUI();
			}
			else
			{
				DestroyImmediate(gameObject, true);
			}
		}

		void OnEnableUI()
        {
			if (null != m_stateEventScript)
			{
				m_stateEventScript.OnEnableUI();
			}
			UIElement.OnEnableUI();
		}

		void OnDisableUI()
		{
			if (null != m_stateEventScript)
			{
				m_stateEventScript.OnDisableUI();
			}
		}

		/// <summary>
		/// 사라져추현
		/// </summary>
		internal void RequestToRestore()
		{
			// If the transition starts, the callback waits for Update; otherwise it runs at once.
			if (SetTransition("Closing"))
			{
				m_closeExecuter = Restore;
				enabled = true;
			}
			else
			{
				Restore();
			}
		}

		/// <summary>
		/// 비활성화 만
		/// </summary>
		internal void RequestToDeactive()
		{
			if (SetTransition("Closing"))
			{
				m_closeExecuter = DeactiveUI;
				enabled = true;
			}
			else
			{
				DeactiveUI();
			}
		}

		internal void ActiveUI()
		{
			IsEnable = true;
			IsActive = true;
			// State is reset before listeners are told, so they see the fresh state.
			ResetState();

			OnEnableUI();
		}

		internal void DeactiveUI()
		{
			// Listeners are told before the element goes inactive.
			OnDisableUI();
			IsActive = false;
		}

		internal void OnFocus()
		{
			if (null == m_stateEventScript)
			{
				return;
			}

			m_stateEventScript.OnFocus();
		}

		internal void OnLostFocus()
		{
			if (null == m_stateEventScript)
			{
		   		return;
			}

			m_stateEventScript.OnLostFocus();
		}

		internal void ReleaseDataBinder()
		{
			UIElement.ReleaseDataBinderRecursively();
		}

		public UIElement FindChild(string findName)
		{
			return UIElement.FindChild(findName);
		}

		public T FindChild<T>(string name) where T : UIElement
		{
			return UIElement.FindChild<T>(name);
		}

		public void FindChildren<T>(string containsString, ref List<T> children) where T : UIElement
		{
			UIElement.FindChildren(containsString, ref children);
		}

		public void ResetState()
		{
			UIElement.ResetState();
		}

		public bool SetTransition(string name)
		{
			return UIElement.SetTransition(name);
		}

		#region MonoBehaviour methods

		public void Awake()
        {
			// May stay null when the object has no StateEventScript, which is why each caller
			// checks it.
			m_stateEventScript = GetComponent<StateEventScript>();
        }

		public void Start()
		{
			// An object not loaded from file is put into use as soon as it starts.
			if (false == IsLoadedFromFile)
			{
				Use();
			}	
		}

        public void Update()
		{
			UIState state = UIElement.StateManager.CurrentState as UIState;
			// Runs once the current state is missing or is no longer "Closing", then disables
			// itself until the next close request.
			if (null == state || "Closing" != state.name || ("Closing" != state.name && !state.IsPlayingAnimation))
			{
				m_closeExecuter();
				enabled = false;
			}
		}

        #endregion MonoBehaviour methods

		#region Private implementation

		private delegate void Executer();

		#endregion Private implementation
	}
}
