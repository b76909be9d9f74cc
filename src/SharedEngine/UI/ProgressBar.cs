using UnityEngine;
using SharedEngine.UI;
using Shared.Data;
using SharedEngine.States;

namespace SharedEngine.UI
{
	/// <summary>
	/// Hidden from the component menu; the gauge and text children are set through the properties
	/// below, each only once.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class ProgressBar : UIElement
	{
        /// <summary>
        /// Marks max and current as not yet set, so the first real value from a binder always
        /// differs and triggers an update.
        /// </summary>
        const int InvalidValue = -1;

		public string		m_formatText = "{0}/{1}";
		public ProgressType m_progressType;
		public bool			m_isShowText = false;
		public bool			m_isPercentText = false;

		public int			m_max = InvalidValue;
		public int			m_current = InvalidValue;
		public float		m_ratio = 1.0f;

		public ImageBox	m_gaugeImageBox;
		public UnityTextBox m_textBox;

		private UIRect		m_originalRect = new UIRect();
		private bool		m_isRatioPending = false;

		private DataDelegator<int> m_maxDelegator;
		private DataDelegator<int> m_currentDelegator;

		public UnityTextBox TextBox
		{
			set
			{
				// Only the first assignment is kept and added as a child; later sets are ignored,
				// so a second text box never becomes a child.
				if( null != m_textBox )
				{
					return;
				}
				m_textBox = value;
				AddChild( m_textBox );
			}
		}

		public ImageBox GaugeImageBox
		{
			set
			{
				// Same rule as the text box: the first gauge wins, later ones are ignored.
				if( null != m_gaugeImageBox )
				{
					return;
				}
				m_gaugeImageBox = value;
				AddChild( m_gaugeImageBox );
			}
		}

		public override DataBinder DataBinder
		{
			set
			{
				// release previous binded data first
				ReleaseDataBinder();
				
				// guard, check argument validation
				if (null == value)
				{
					return;
				}
				
				m_dataBinder = value;
				
				// attach new data on event
				m_maxDelegator = m_dataBinder.GetDelegator<int>(name + "Max");
				if (null != m_maxDelegator)
				{
					// The observer is added with true, which may push the current value at once,
					// so max should be bound before current.
					m_maxDelegator.AddObserver(SetMax, true);
				}
				
				m_currentDelegator = m_dataBinder.GetDelegator<int>(name + "Current");
				if (null != m_currentDelegator)
				{
					m_currentDelegator.AddObserver(SetCurrent, true);
				}
			}
		}

		public float CurrentRatio
		{
			get
			{
				return m_ratio;
			}
		}

		// in this event function, you may have transform, rect, element info,
		// but renderer still may be null
		internal override void OnPostAwake()
		{
			// save original rect
			m_originalRect.CopyRect(m_gaugeImageBox.UIRenderer.OriginalRect);
		}

		// most values are verified, for example, transform, renderer, and data.
		// you may not use .Rect, it's not checked
		internal override void OnPostStart()
		{
		}

		// values pushed while inactive are drawn once the bar is shown
		private void OnEnable()
		{
			if( !m_isRatioPending )
				return;

			m_isRatioPending = false;
			UpdateRatio();
		}

		internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
		{
		}

		internal override void OnLateUpdate()
		{
			ExecuteClip();
			enabled = false;
		}

		/// <summary>
		/// Removes both observers before dropping the binder, so an old data source no longer calls
		/// into this bar.
		/// </summary>
		internal override void ReleaseDataBinder()
		{
			if (null != m_maxDelegator)
			{
				m_maxDelegator.RemoveObserver(SetMax);
				m_maxDelegator = null;
			}
			
			if (null != m_currentDelegator)
			{
				m_currentDelegator.RemoveObserver(SetCurrent);
				m_currentDelegator = null;
			}

			m_dataBinder = null;
		}

		/// <summary>
		/// Returns true even when the value is unchanged; an equal value skips the redraw.
		/// </summary>
		public bool SetCurrent(int current)
		{
			if( current == m_current )
				return true;

			m_current = current;
			UpdateRatio();

			return true;
		}

		public bool SetMax(int max)
		{
			if( max == m_max )
				return true;

			m_max = max;
			UpdateRatio();

			return true;
		}

		private void UpdateRatio()
		{
			// no show actually
			if( !gameObject.activeSelf )
			{
				m_isRatioPending = true;
				// The bar turns itself off after each LateUpdate; on again, it gets OnEnable when shown.
				enabled = true;
				return;
			}

			// divided by zero, drawing is not possible
			if( 0 == m_max )
				m_ratio = 0;
			else
			{
				// division of integer element must be multiplied by 1.0f
				m_ratio = 1.0f*m_current/m_max;
				// Current above max or below zero is clamped, e.g. 150 of 100 gives 1.0.
				m_ratio = Mathf.Clamp( m_ratio, 0.0f, 1.0f );
			}

			UpdateGauge();
			UpdateText();
		}

		private void UpdateGauge()
		{
			UIRect uiRect = m_gaugeImageBox.UIRenderer.OriginalRect;

			switch( m_progressType )
			{
			case ProgressType.RightLeft:
				// Only the width shrinks; e.g. width 200 at ratio 0.25 draws 50.
				uiRect.Width = m_originalRect.Width*m_ratio;
				break;
			case ProgressType.LeftRight:
				// Shifts X so the gauge stays right-aligned; width 200 at 0.25 gives X 150 and
				// width 50.
				uiRect.X = m_originalRect.Width - m_originalRect.Width*m_ratio;
				uiRect.Width = m_originalRect.Width*m_ratio;
				break;
			case ProgressType.UpDown:
				uiRect.Height = m_originalRect.Height*m_ratio;
				break;
			case ProgressType.DownUp:
				// Y shift mirrors the LeftRight case on the vertical axis.
				uiRect.Y = m_originalRect.Height - m_originalRect.Height*m_ratio;
				uiRect.Height = m_originalRect.Height*m_ratio;
				break;
			default:
				break;
			}

			// update gauge size and position
			m_gaugeImageBox.SetRect( uiRect );
		}

		/// <summary>
		/// Sets the ratio directly without touching current or max, so count-style text still shows
		/// the old numbers.
		/// </summary>
		public void SetRatio( float ratio )
		{
			m_ratio = Mathf.Clamp( ratio, 0.0f, 1.0f );

			UpdateGauge();
			UpdateText();
		}

		private void UpdateText()
		{
			if( !m_isShowText )
				return;

			if( !m_isPercentText )
			{
				m_textBox.Text = string.Format(m_formatText, m_current, m_max);
				return;
			}

			// A zero ratio shows empty text rather than "0".
			if( 0.0f == m_ratio )
			{
				m_textBox.Text = "";
				return;
			}

			// Floors to whole percent, so 0.999 shows 99.
			int ratioToInt = Mathf.FloorToInt( 100*m_ratio );
			m_textBox.Text = ratioToInt.ToString();
		}

		public void CopyOriginalRect( UIRect rect )
		{
			m_originalRect.CopyRect( rect );
		}
	}
}
