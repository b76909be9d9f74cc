using UnityEngine;
using Shared.Data;
using SharedEngine;

namespace SharedEngine.UI
{
	/// <summary>
	/// Text 박스... 늘리거나 숨기거나 할 수 있다.
	/// 늘릴 때, 혹은 숨길 때 어떻게 할지는 사용자가 정해야 한다.
	/// </summary>
	[AddComponentMenu("")]
	public sealed class PD_ResizeTextBox : PD_BaseTextBox
	{
		/// assignment ///
		public string			m_stringFormat		= "";
		public bool				m_isViewLessZero	= false;
		public int				m_decimalPoint		= 2;
		public bool				m_isUnityText		= false;

    	public string Text { get { return m_visibleText; } }
		public bool IsUnityText { get { return m_isUnityText; } }

		/// property ///
		private DataDelegator<string> m_textDelegator;

		public override DataBinder DataBinder {
			set {
				if(m_dataBinder == value) return;
				
				ReleaseDataBinder();

				if(null == value) return;

				m_dataBinder	= value;

				// The "(Clone)" suffix is stripped from the object name so instantiated copies
				// bind under the same key.
				name			= name.Replace("(Clone)", string.Empty);
				m_textDelegator	= m_dataBinder.GetDelegator<string>(name);
				
				if(null != m_textDelegator) {
					// Registered with true as the second argument, and SetText must return true,
					// the result the observer callbacks here always give.
					m_textDelegator.AddObserver(SetText, true);
				}				
			}
		}

		internal override void ReleaseDataBinder() {
			if (null != m_textDelegator) {
				// Text is cleared before unbinding so stale bound text does not stay shown.
				SetText("");
				m_textDelegator.RemoveObserver(SetText);
				m_textDelegator = null;
			}
			this.m_dataBinder = null;
		}

		/// implement ///
		internal override void OnPostAwake() {
		}

		internal override void OnPostStart() {
		}
		
		/// <summary>
		/// 텍스트 이미지 정보를 생성한다.
		/// </summary>
		/// <param name="isRecursive"></param>
		internal override void Generate(bool isRecursive = true) {
			// Alignment is forced to Left on every generate, overriding any setting.
			m_textAlign = PD_TextAlignType.Left;
			
			// Format is applied only when both format and text are non-empty, so an empty value
			// shows nothing instead of the bare format.
			if (0 != m_stringFormat.Length && 0 != m_visibleText.Length) {
				m_buildedText = string.Format(m_stringFormat, m_visibleText);
			} else {
				m_buildedText = m_visibleText;
			}
			
			this.IsAlphaOnly = true;
			base.Generate(isRecursive);
		}		
		
		#region function
		private bool SetText(string text) {
			// 텍스트 변경 여부 체크
			if (0 != m_visibleText.Length && text == m_visibleText) return true;

			// 텍스트가 변경됌
			m_visibleText = text;
			
			// 텍스트 이미지 정보 생성
			Generate(false);
			return true;
		}
		#endregion function
	} // class PD_ResizeTextBox
} // namespace SharedEngine.UI
