using System.Collections.Generic;
using Shared.Data;
using UnityEngine;

namespace SharedEngine.UI
{
	[AddComponentMenu("")]
	public sealed class PD_Canvas : PD_UIElement 
	{
		public List<PD_UIElement> ExposedList
		{
			get
			{
				return m_exposedUIList;
			}
		}

		public List<PD_UIElement> m_exposedUIList = new List<PD_UIElement>();

		/// <summary>
		/// 입력 소비 여부
		/// </summary>
		public bool m_isConsumeInput;

		/// <summary>
		/// 해당 UIElement에 대한 DataBinder  (해당 UIElement DataBinding 가능)
		/// </summary>
		public override DataBinder DataBinder
		{
			set
			{
				if(null != m_dataBinder && m_dataBinder == value)
				{
					return;
				}

				ReleaseDataBinder();

				if(null == value)
				{
					return;
				}

				m_dataBinder = value;

				// If the binder holds a nested DataBinder under this canvas's name, the children
				// follow that value. Otherwise the children share the canvas's own binder.
				m_dataBinderDelegator = m_dataBinder.GetDelegator<DataBinder>( name );

				if(null != m_dataBinderDelegator)
				{
					m_dataBinderDelegator.AddObserver(SetDatas, true);
				}
				else
				{
					SetDatas(m_dataBinder);
				}
			}
		}
		 
		/// <summary>
		/// DataBinder 해제
		/// </summary>
		internal override void ReleaseDataBinder()
		{
			if(null != m_dataBinderDelegator)
			{
				m_dataBinderDelegator.RemoveObserver(SetDatas);

				m_dataBinderDelegator = null;
			}

			// Children are always unbound, even when no nested delegator was used.
			SetDatas(null);

			m_dataBinder = null;
		}

		/// <summary>
		/// 입력 처리를 처리하는 함수
		/// </summary>
		/// <param name="message"></param>
		internal override void OnProcessMessage(PD_UIMessage message)
		{
			// The message is marked consumed before the base handling runs.
			if (m_isConsumeInput)
			{
				message.Consume();
			}

			base.OnProcessMessage(message);
		}

		/// <summary>
		/// Active Function
		/// </summary>
		/// <param name="isActive"></param>
		/// <returns></returns>
		bool SetActiveSelf(bool isActive)
		{
			IsActive = isActive;

			return true;
		}

		/// <summary>
		/// Awake이후 동작해야 할 사항을 구현
		/// </summary>
		internal override void OnPostAwake()
		{

		}

		/// <summary>
		/// Start이후 동작해야 하는 사항 구현
		/// </summary>
		internal override void OnPostStart()
		{

		}

		/// <summary>
		/// SetDataBinder 함수
		/// </summary>
		/// <param name="dataBinder"></param>
		/// <returns></returns>
		bool SetDatas( Shared.Data.DataBinder dataBinder )
		{
			try
			{
				// Destroyed or unassigned entries are dropped; Unity compares destroyed objects
				// equal to null.
				int RemoveCount = m_exposedUIList.RemoveAll( delegate( PD_UIElement rhs ) 
				{
					return null == rhs;
				});

				if(0 != RemoveCount)
				{
					Debug.Log("<color=red>Exposed Error!! </color> RemoveCount : " + RemoveCount);
				}

				foreach( PD_UIElement exposedUI in m_exposedUIList )
				{
					exposedUI.DataBinder = dataBinder;
				}
			}
			catch
			{
				// Any exception from a child's binder setter is logged with this canvas's name and
				// pauses the editor. The method still returns true.
				Debug.Log("ExposedList Error : " + name);
				Debug.Break();
			}

			return true;
		}

		DataDelegator<DataBinder> m_dataBinderDelegator;
	}
}
