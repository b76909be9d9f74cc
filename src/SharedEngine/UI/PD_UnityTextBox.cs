/*
 * Shows text in a text box and keeps it in sync with a DataBinder. Up to four delegators, found by
 * the element's name plus a suffix, push a string, a string table ID, an int or a float into
 * m_visibleText. Each change calls Generate(false), which applies the format string and the color
 * prefix before the base Generate runs. Releasing the binder blanks the text and detaches every
 * observer.
 */
using Shared.Data;
using UnityEngine;

namespace SharedEngine.UI
{
	/// <summary>
	/// Text UI 나타내 주는 컴포넌트
	/// </summary>
	[AddComponentMenu("")]
	public sealed class PD_UnityTextBox : PD_BaseTextBox 
	{
		/// <summary>
		/// TextMesh에 보여지는 표시용 Text 
		/// </summary>
		public string Text
		{
			get { return m_visibleText; }
		}

		/// <summary>
		/// 해당 UIElement에 대한 DataBinder  (해당 UIElement DataBinding 가능)
		/// </summary>
		public override DataBinder DataBinder
		{
			set
			{
				// Binding the same binder again does nothing. Any other value first releases the
				// old binder, so assigning null only unbinds.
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

				// For an element named Gold, the keys are GoldID, Gold, GoldNumber and GoldFloat.
				// A key the binder lacks yields no delegator and is skipped.
				m_textIDDelegator = m_dataBinder.GetDelegator<int>( name + "ID" );

				if(null != m_textIDDelegator)
				{
					m_textIDDelegator.AddObserver(SetTextID, true);
				}

				m_textDelegator = m_dataBinder.GetDelegator<string>( name );

				if(null != m_textDelegator)
				{
					m_textDelegator.AddObserver( SetText, true );
				}

				m_textNumberDelegator = m_dataBinder.GetDelegator<int>( name + "Number" );

				if(null != m_textNumberDelegator)
				{
					m_textNumberDelegator.AddObserver( SetText, true );
				}

				m_textFloatDelegator = m_dataBinder.GetDelegator<float>( name + "Float" );

				if(null != m_textFloatDelegator)
				{
					m_textFloatDelegator.AddObserver( SetText, true );
				}
			}
		}
		 
		/// <summary>
		/// DataBinder 해제
		/// </summary>
		internal override void ReleaseDataBinder()
		{
			if(null != m_textDelegator)
			{
				// The text is blanked before each observer is removed. The int and float resets
				// give empty text only while m_isViewLessZero is false.
				SetText( string.Empty );

				m_textDelegator.RemoveObserver(SetText);

				m_textDelegator = null;
			}

			if(null != m_textIDDelegator)
			{
				SetTextID(0);

				m_textIDDelegator.RemoveObserver(SetTextID);

				m_textIDDelegator = null;
			}

			if(null != m_textNumberDelegator)
			{
				SetText(0);

				m_textNumberDelegator.RemoveObserver( SetText );

				m_textNumberDelegator = null;
			}

			if(null != m_textFloatDelegator)
			{
				SetText(0.0f);

				m_textFloatDelegator.RemoveObserver( SetText );

				m_textFloatDelegator = null;
			}

			m_dataBinder = null;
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
		/// Text 생성함수 구현
		/// </summary>
		internal override void Generate( bool isResursive = true )
		{
			// Formatting is skipped for empty text, so with a format of "{0} Gold" an empty value
			// stays empty instead of showing " Gold".
			if(!string.IsNullOrEmpty(m_stringFormat) && !string.IsNullOrEmpty(m_visibleText))
			{
				m_buildedText = string.Format(m_stringFormat, m_visibleText);
			}
			else
			{
				m_buildedText = m_visibleText;
			}
			
			if(!string.IsNullOrEmpty(m_textColor))
			{
				// m_textColor is prepended unchanged, ahead of the formatted text.
				m_buildedText = string.Format("{0}{1}", m_textColor, m_buildedText);
			}
			
			IsAlphaOnly = true; 	// 텍스트는 알파만 적용시키면 된다. 
			base.Generate(isResursive);
		}


		public string m_stringFormat = string.Empty;
		/// <summary>
		/// Used as the precision of the N format: with 2, the float 3.14159 shows as 3.14.
		/// </summary>
		public int m_decimalPoint = 2;		// 소숫점 자리수

		/// <summary>
		/// When false, zero and negative numbers show as empty text.
		/// </summary>
		public bool m_isViewLessZero;

		DataDelegator<string> m_textDelegator;
		DataDelegator<int> m_textIDDelegator;
		DataDelegator<int> m_textNumberDelegator;
		DataDelegator<float> m_textFloatDelegator;

		public bool SetText( string text )
		{
			// An unchanged string skips the rebuild.
			if(text == m_visibleText)
			{
				return true;
			}

			m_visibleText = text;

			Generate(false);

			return true;
		}
		
		public bool SetText( int number )
		{
			if (number <= 0 && !m_isViewLessZero)
                m_visibleText = string.Empty;
			else
                m_visibleText = number.ToString();

			Generate(false);

			return true;
		}

		bool SetText( float value )
		{
			if (value <= 0.0f && !m_isViewLessZero)
                m_visibleText = string.Empty;
			else
                m_visibleText = value.ToString(string.Format("N{0}", m_decimalPoint));

			Generate(false);

			return true;
		}

		public bool SetTextID( int textID )
		{
			// ID 0 clears the text. An ID missing from the table returns false and leaves the text
			// and font size unchanged.
			if(0 == textID)
			{
				m_visibleText = string.Empty;
			}
			else
			{
				StringProperty Property = StringTable.GetProperty(textID);

				if (null == Property)
					return false;

				m_visibleText = Property.Korean;
				m_fontSize = Property.KoreanFontSize;
			}

			Generate(false);

			return true;
		}

		public bool SetTextID( int textID, params object[] parameters )
		{
			StringProperty Property = StringTable.GetProperty(textID);
			if( null == Property)
				return false;
			
			// Parameters fill the table string's placeholders, so "{0} left" with 5 shows "5
			// left". Unlike the single-argument overload, ID 0 gets no special case here.
			if (null != parameters && 0 < parameters.Length)
			{
				m_visibleText = string.Format( Property.Korean, parameters );
			}
			else
			{
				m_visibleText = Property.Korean;
			}
			m_fontSize = Property.KoreanFontSize;

			Generate(false);
			
			return true;
		}
	}
}
