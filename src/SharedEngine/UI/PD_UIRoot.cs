using System.Collections.Generic;
using Shared.Data;
using SharedEngine.Game;
using SharedEngine.States;
using Shared.UnityDebug;
using Shared.Helper;
using UnityEngine;

namespace SharedEngine.UI
{
	/// <summary>
	/// PD UI Root Class 
	/// </summary>
	[AddComponentMenu("")]
	public sealed class PD_UIRoot : CachedResource 
	{
		/// <summary>
		/// UIElement Property
		/// </summary>
		public PD_UIElement UIElement 
		{ 
			get
			{
				if(null == m_uiElement)
				{
					// The element is cached on first access, and a check confirms it is the root
					// element.
					m_uiElement = GetComponent<PD_UIElement>();

					Log.Error( UIElement.IsRoot(), "UIRoot 컴포넌트는 Root UIElement에만 붙어 잇어야 해용.. 확인해보세요.   Name : {0}", name );
				}
					
				return m_uiElement; 
			} 
		}

		/// <summary>
		/// Is Active Self Property
		/// </summary>
		public bool IsActive
		{
			get { return UIElement.IsActive; }
			set { UIElement.IsActive = value; }
		}

		/// <summary>
		/// Whether is Touchable of UI Hierarchy Property
		/// </summary>
		public bool IsTouchable
		{
			set { UIElement.IsTouchable = value; }
		}

		/// <summary>
		/// Whether is Enable of UI Hierarchy Property
		/// </summary>
		public bool IsEnable
		{
			get { return UIElement.IsEnable; }
			set { UIElement.IsEnable = value; }
		}

		public PD_HitCallback HitCallback
		{
			set { UIElement.HitCallback = value; }
		}

		public bool IsFocus
		{
			get { return m_isFocus; }
		}

		#region IDataBind member

		/// <summary>
		/// Data Binder Property
		/// </summary>
		public DataBinder DataBinder
		{
			get { return UIElement.DataBinder; }
			set { UIElement.DataBinder = value; }
		}

		#endregion

		#region CachedResource member

		/// <summary>
		/// Called On Initialize
		/// </summary>
		/// <param name="parameters">UIElement's parent or GUINodeType or DataBinder</param>
		internal override void OnInitialize(params object [] parameters)
		{
			// parameters
			// 0 : GUINodeType
			// 1 : UINode - Scaled
			// 2 : UINode - NonScaled
			// 3 : UINode - Permanent

			PD_GUINodeType uiNodeType = (PD_GUINodeType)parameters[0];

			// Only the parameter index that matches the node type is read, but that index must
			// exist. Scaled keeps its local position and resets its scale after reparenting.
			switch (uiNodeType)
			{
			case PD_GUINodeType.Scaled:
				{
					Vector3 LocalPosition = transform.localPosition;
					transform.parent = parameters[1] as Transform;
					transform.localScale = Vector3.one;
					transform.localPosition = LocalPosition;
				}
				break;
			case PD_GUINodeType.NonScaled:
				transform.parent = parameters[2] as Transform;
				break;

			case PD_GUINodeType.Permanent:
				transform.parent = parameters[3] as Transform;
				break;
			}

			// A fifth entry, when present and not null, binds data; otherwise the binding is left
			// as it is.
			if(5 > parameters.Length || null == parameters[4])
			{
				return;
			}

			DataBinder dataBinder = parameters[4] as DataBinder;

			DataBinder = dataBinder;
		}

		/// <summary>
		/// Called Use
		/// </summary>
		protected override void OnUse()
		{
			// Update stays off while shown. It only runs after RequestToRestore starts a "Closing"
			// transition.
			enabled = false;
			IsActive = true;
			IsEnable = true;

			UIElement.Generate();

			ResetState();

			if(null != m_stateEventScript)
			{
				m_stateEventScript.OnEnableUI();
			}

			UIElement.OnEnableUI();
		}

		/// <summary>
		/// Called Restore
		/// </summary>
		protected override void OnRestore()
		{
			// Data observers are detached before the root goes back to the pool. Outside play mode
			// the object is destroyed immediately instead.
			UIElement.ReleaseDataBinderRecursive();

			if (Application.isPlaying)
            {
                Vector3 LocalPosition = transform.localPosition;
                transform.parent = ResourceNode;
                transform.localPosition = LocalPosition;

                IsActive = false;
            }
            else
            {
				Object.DestroyImmediate(gameObject, true);
            }
		}

		#endregion



		#region MonoBehaviour Member

		/// <summary>
		/// Awake Funtion
		/// </summary>
		public void Awake()
		{
			m_stateEventScript = GetComponent<StateEventScript>();
		}

		/// <summary>
		/// Start Function
		/// </summary>
		public void Start()
		{
			// Roots placed directly in a scene activate themselves; file-loaded ones wait for Use.
			if (false == IsLoadedFromFile)
			{
				Use();
			}
		}

		/// <summary>
		/// Update Function
		/// </summary>
		public void Update()
		{
			PD_UIState CloseState = UIElement.StateManager.CurrentState as PD_UIState;
			// This restores the root unless the current state is "Closing" and its animation is
			// still playing.
			if( null == CloseState ||
				("Closing" != CloseState.name || ("Closing" == CloseState.name && !CloseState.IsPlayingAnimation ) ) )
			{
				Restore();

				enabled = false;

				return;
			}
			
		}

		#endregion



		#region Control Functions

		/// <summary>
		/// UI Element를 자식으로 찾는 함수
		/// </summary>
		/// <param name="name">찾고자 하는 UI Element 이름</param>
		/// <returns>찾은 UI Element</returns>
		public T FindChild<T>( string name ) where T : PD_UIElement
		{
			return UIElement.FindChild<T>(name);
		}

		/// <summary>
		/// UI Element들을 자식으로 찾는 함수
		/// </summary>
		/// <param name="containsString">찾고자 하는 UI Element 이름에 포함된 단어 (해당 단어 포함하는 객체 모두 리턴)</param>
		/// <returns>찾은 UI Element</returns>
		public void FindChildren<T>( string containsString, ref List<T> children, bool isIncludedDeactive = true) where T : PD_UIElement
		{
			UIElement.FindChildren<T>( containsString, ref children, isIncludedDeactive );
		}

		/// <summary>
		/// State 리셋 함수
		/// </summary>
		public void ResetState()
		{
			UIElement.ResetState();
		}
		
		/// <summary>
		/// State 변경 요청 
		/// </summary>
		/// <param name="name">State 이름</param>
		public bool SetTransition( string name )
		{
			return UIElement.SetTransition( name );
		}
		
		/// <summary>
		/// Called RequetToRestore
		/// </summary>
		internal void RequestToRestore()
		{
			// The state script is told first. If the "Closing" transition is refused, the root is
			// restored at once without waiting.
			if(null != m_stateEventScript)
			{
				m_stateEventScript.OnDisableUI();
			}

			if( SetTransition( "Closing" ))
			{
				enabled = true;
			}
			else
			{
				Restore();
			}
		}

		/// <summary>
		/// 화면에 포커스를 줌
		/// </summary>
		internal void OnFocus()
		{
			m_isFocus = true;

			if(null != m_stateEventScript)
			{
				m_stateEventScript.OnFocus();
			}
		}

		/// <summary>
		/// 화면에 포커스를 제거
		/// </summary>
		internal void OnLostFocus()
		{
			m_isFocus = false;

			if(null != m_stateEventScript)
			{
				m_stateEventScript.OnLostFocus();
			}
		}

		#endregion



		#region Variable

		PD_UIElement m_uiElement;
		StateEventScript m_stateEventScript;

		bool m_isFocus;

		#endregion
	}
}
