/*
 * Shows a string-table entry as UI text. The ID is resolved through StringTable to a format
 * string, font index and size, and any stored parameters are filled in with string.Format. The
 * result goes to UIRenderer, is clipped and is applied as a mesh. A bound DataBinder drives the ID
 * through SetTextID, which rebuilds at once through GenerateSelf, and ID 0 means empty text.
 */
using UnityEngine;

using Shared.UnityDebug;
using Shared.Data;

using SharedEngine.States;

namespace SharedEngine.UI
{
	[AddComponentMenu("")] // 게임오브젝트 탐색기에서 숨기기
    public sealed class TextBox : BaseTextBox
    {
		/// <summary>
		/// The default -1 differs from 0 and from every real ID, so even a first SetTextID(0) sees
		/// a change and builds the text.
		/// </summary>
		public int								m_textID = -1;

		private DataDelegator<int>				m_textIDDelegator = null;
		private string							m_text = "";
		private object[]						m_parameters = null;

        ////////////////////////////////////////////////////////////////////////////////
		#region Properties
		public int TextID
		{
			get { return m_textID; }
			set { m_textID = value; }
		}

		public override DataBinder DataBinder
		{
			set
			{
				// Rebinding the same binder does nothing; any other value first drops the old
				// binder's observer, and null stops there, leaving the box unbound.
				if( m_dataBinder == value )
				{
					return;
				}
				else
				{
					ReleaseDataBinder();
					
					if( null == value )
					{
						return;
					}
					else
					{
						m_dataBinder = value;
						
						// The key is this GameObject's name, so a child named like TitleID picks
						// up the matching delegator that UIManager puts in message-box binders;
						// with no such entry the box is left as it is.
						m_textIDDelegator = m_dataBinder.GetDelegator<int>(this.name);
						
						if( null != m_textIDDelegator )
						{
							m_textIDDelegator.AddObserver(SetTextID, true);
						}
					}
				}
			}
		}
		#endregion
		
        ////////////////////////////////////////////////////////////////////////////////
		#region State Change Notify Event
		internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
		{
		}
		#endregion
		
        ////////////////////////////////////////////////////////////////////////////////
		#region Data Binder
		internal override void ReleaseDataBinder()
		{
			if( null != m_textIDDelegator )
			{
				// Set to 0 before unhooking so the box ends up empty rather than still showing the
				// old binder's text.
				SetTextID(0);
				
				m_textIDDelegator.RemoveObserver(SetTextID);
				m_textIDDelegator = null;
			}

			m_dataBinder = null;
		}
		#endregion

        ////////////////////////////////////////////////////////////////////////////////
		#region Monobehaviour Events
		internal override void OnPostAwake()
		{
		}

		internal override void OnPostStart()
		{
		}

		internal override void OnLateUpdate()
		{
			ExecuteClip();

			// 한 번만 텍스트를 갱신하므로 Monobehaviour Evnts 처리를 종료한다.
			enabled = false;
		}
		#endregion

        ////////////////////////////////////////////////////////////////////////////////
		#region Text Set For This Instance
		public void GatherTextInfo()
		{
			StringProperty prop = StringTable.GetProperty(m_textID, out m_text, out m_fontIndex, out m_fontSize);

			Log.Error(null != prop, string.Format("(TextBox.GatherTextInfo) ID({0}) StringProperty를 찾을 수 없습니다.  Name : {1}", m_textID, name));
		}

        /// <summary>
        /// Rebuilds only when the ID differs, so repeating the current ID costs nothing; the result
        /// is always true.
        /// </summary>
        public bool SetTextID(int id)
        {
			if( m_textID != id ) 
			{
				m_textID = id;
				GenerateSelf();
			}

			return true;
		}

        /// <summary>
        /// Only stores the arguments; they apply at the next Generate or GenerateSelf and stay for
        /// every later ID until replaced, so a format string with more placeholders than arguments
        /// makes string.Format throw.
        /// </summary>
        public void SetParameters(params object[] parameters)
        {
			m_parameters = parameters;
        }
		
        /// <summary>
        /// Writes the field directly so no in-between rebuild runs, and formats with these
        /// arguments without storing them; unlike GenerateSelf it has no ID 0 shortcut.
        /// </summary>
        public void BuildParameterText(int textID, params object[] parameters)
		{
			m_textID = textID;

			GatherTextInfo();

			m_visibleText = string.Format(m_text, parameters);
			m_buildedText = m_visibleText;

			UIRenderer.IsColorChangeable = false;

			UIRenderer.Generate();
			Clip();

			UIRenderer.ApplyMeshInfoAtOnce();

			Util.SetLayerRecursively(gameObject, gameObject.layer);
		}
		#endregion

        ////////////////////////////////////////////////////////////////////////////////
		#region Build Temp Text
		internal override void Generate()
        {
			// Same text building as GenerateSelf, with the mesh work left to base.Generate; text
			// "Lv {0}" with stored parameters {5} gives "Lv 5".
			if( m_textID == 0 ) 
			{
				m_visibleText = "";
			}
			else
			{
				GatherTextInfo();

				m_visibleText = m_text;
			}

			if (m_parameters != null)
				m_visibleText = string.Format(m_visibleText, m_parameters);
			
			m_buildedText = m_visibleText;
			
			UIRenderer.IsColorChangeable = false;
			
			base.Generate();
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////
		#region Generate Text Without base.Generate()
		public void GenerateSelf()
		{
			if( m_textID == 0 ) 
			{
				m_visibleText = "";
			}
			else
			{
				GatherTextInfo();

				m_visibleText = m_text;
			}

			if (m_parameters != null)
				m_visibleText = string.Format(m_visibleText, m_parameters);

			m_buildedText = m_visibleText;

			UIRenderer.IsColorChangeable = false;

			UIRenderer.Generate();
			Clip();

			UIRenderer.ApplyMeshInfoAtOnce();

			Util.SetLayerRecursively(gameObject, gameObject.layer);
		}
		#endregion
	}
}
