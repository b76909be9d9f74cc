/*
 * Makes an image box show a string value from a data binder, looked up under the component's own
 * name. Setting DataBinder drops any earlier binding, subscribes SetImage to the new delegator and
 * fires it once, so the image updates at once. Releasing the binding unsubscribes and falls back
 * to the image name captured in OnPostAwake.
 */
using UnityEngine;

namespace SharedEngine.UI
{
	// 어떤 데이터 형식을 얼마나 표시해야 하는지 명시할 수 있는 ImageBox
	/// <summary>
	/// Class <c>PD_ImageBox</c> models an image box widget
	/// </summary>	
	[AddComponentMenu("")]
	public sealed class
	PD_ImageBox
	 : PD_UIElement
	{
		#region Member Fields
		private Shared.Data.DataDelegator<string>	m_imageDelegator = null;
		#endregion

		// public methods
		#region Data Binders
		public override Shared.Data.DataBinder
		DataBinder
		{
			set
			{
				// Assigning the same binder again does nothing, so the observer is never added
				// twice.
				if( m_dataBinder == value )
				{
					return;
				}
						
				// Releasing first also resets the image to the default, so a null binder leaves
				// the default image showing.
				ReleaseDataBinder();
				
				m_dataBinder = value;
				if( null == m_dataBinder )
				{
					return;
				}
				
				m_imageDelegator = m_dataBinder.GetDelegator<string>( this.name );
				if( m_imageDelegator != null )
				{
					m_imageDelegator.AddObserver( SetImage );
					// Invoking right after subscribing pushes the delegator's present value into
					// SetImage.
					m_imageDelegator.InvokeEvent();
				}
			}
		}
		
		internal override void
		ReleaseDataBinder()
		{			
			if( m_imageDelegator != null )
			{
				m_imageDelegator.RemoveObserver( SetImage );
				m_imageDelegator = null;
			}
			
			m_dataBinder = null;
			
			SetImage( m_defaultImage );
		}
		#endregion
		
		// nonpublic methods
		internal override void
		OnPostAwake()
		{
			// The image name held at awake becomes the fallback used whenever the binding is
			// released.
			m_defaultImage = m_imageName;
		}		

		internal override void
		OnPostStart()
		{
		}

		private bool
		SetActiveSelf(bool isActive)
		{
			IsActive = isActive;
			return ( true );
		}

		#region Member Fields
		private string				m_defaultImage = string.Empty;		
		#endregion
	}
}
