/*
 * Shows text that a DataBinder pushes in, in four forms looked up by this GameObject's name plus a
 * suffix: a text ID, a string, an int or a float. Each observer lands in a SetText or SetTextID
 * overload, which stores m_visibleText and rebuilds the mesh at once through GenerateSelf.
 * ReleaseDataBinder blanks the text and unsubscribes before a new binder is attached.
 */
using System;
using SharedEngine.States;
using Shared.Data;
using UnityEngine;

namespace SharedEngine.UI
{
	[AddComponentMenu("")]
	public class UnityTextBox : BaseTextBox
	{
		public string Text
		{
			get { return m_visibleText; }
			set { SetText(value); }
		}
		
		private DataDelegator<string> m_textDelegator = null;
		private DataDelegator<int> m_textIDDelegator = null;
		public bool m_isViewLessZero = false;
		private DataDelegator<int> m_textNumberDelegator = null;
		private DataDelegator<float> m_textFloatDelegator = null;
		public string m_stringFormat = "";
		public int m_decimalPoint = 2;

		public override DataBinder DataBinder
		{
			set
			{
				if(m_dataBinder == value)
					return;
				
				// Releasing first removes observers from the old binder, so assigning null just
				// detaches and clears the text.
				ReleaseDataBinder();
				if(null == value)
					return;
				
				m_dataBinder = value;
				// For a GameObject named "Score", the keys are "ScoreID", "ScoreString",
				// "ScoreNumber" and "ScoreFloat"; a null result skips that form.
				m_textIDDelegator = m_dataBinder.GetDelegator<int>(name + "ID");
				if (null != m_textIDDelegator)
					m_textIDDelegator.AddObserver(SetTextID, true);

				m_textDelegator = m_dataBinder.GetDelegator<string>(name + "String");
				if (null != m_textDelegator)
					m_textDelegator.AddObserver(SetText, true);
				
				m_textNumberDelegator = m_dataBinder.GetDelegator<int>(name + "Number");
				if (null != m_textNumberDelegator)
					m_textNumberDelegator.AddObserver(SetText, true);

				m_textFloatDelegator = m_dataBinder.GetDelegator<float>(name + "Float");
				if (null != m_textFloatDelegator)
					m_textFloatDelegator.AddObserver(SetText, true);
			}
		}

		internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
		{
		}
		
		internal override void ReleaseDataBinder()
		{
			if (null != m_textDelegator)
			{
				SetText("");
				m_textDelegator.RemoveObserver(SetText);
				m_textDelegator = null;
			}
			if (null != m_textIDDelegator)
			{
				SetTextID(0);
				m_textIDDelegator.RemoveObserver(SetTextID);
				m_textIDDelegator = null;
			}

			if (null != m_textNumberDelegator)
			{
				SetText(0);
				m_textNumberDelegator.RemoveObserver(SetText);
				m_textNumberDelegator = null;
			}

			if (null != m_textFloatDelegator)
			{
				SetText(0f);
				m_textFloatDelegator.RemoveObserver(SetText);
				m_textFloatDelegator = null;
			}
			m_dataBinder = null;
		}

		internal override void OnPostAwake()
		{
		}
		
		internal override void OnPostStart()
		{
		}
		
		internal override void OnLateUpdate()
		{
			// In play mode the component disables itself after one clip pass, so a later pass
			// needs it re-enabled; in edit mode it keeps running.
			ExecuteClip();
			if(Application.isPlaying)
				enabled = false;
		}
		
		internal override void Generate()
		{
			// The format applies only when both strings are non-empty: "{0} pts" with "12" builds
			// "12 pts", while empty text stays empty instead of becoming " pts".
			if(0 < m_stringFormat.Length && 0 < m_visibleText.Length)
			{
				m_buildedText = string.Format(m_stringFormat, m_visibleText);
			}
			else
			{
				m_buildedText = m_visibleText;
			}

			UIRenderer.IsColorChangeable = false;
			
			base.Generate ();
		}

		internal void GenerateSelf()
		{
			if(0 < m_stringFormat.Length && 0 < m_visibleText.Length)
			{
				m_buildedText = string.Format(m_stringFormat, m_visibleText);
			}
			else
			{
				m_buildedText = m_visibleText;
			}
			
			UIRenderer.IsColorChangeable = false;
			UIRenderer.Generate();

			Clip();
			UIRenderer.ApplyMeshInfoAtOnce();

			Util.SetLayerRecursively(gameObject, gameObject.layer);
		}

		public bool SetText(string text)
		{
			// Non-empty text equal to the current text is skipped without a rebuild; empty text
			// always rebuilds.
			if(0 < m_visibleText.Length && text == m_visibleText)
				return true;

			m_visibleText = text;
			GenerateSelf();
			return true;
		}

		public bool SetText(int number)
		{
			// Zero and negatives show as blank unless m_isViewLessZero is set: -3 gives "" by
			// default and "-3" with the flag.
			if(0 >= number && false == m_isViewLessZero)
			{
				m_visibleText = "";
			}
			else
			{
				m_visibleText = number.ToString();
			}
			GenerateSelf();
			return true;
		}

		private bool SetText(float value)
		{
			if(0f >= value && false == m_isViewLessZero)
			{
				m_visibleText = "";
			}
			else
			{
				// With m_decimalPoint 2 the format is "N2", so 1234.5 becomes "1,234.50" under a
				// culture that groups with commas.
				m_visibleText = value.ToString( string.Format("N{0}", m_decimalPoint) );
			}
			GenerateSelf();
			return true;
		}
		
		public bool SetTextID(int textID)
		{
			if(textID == 0)
				m_visibleText = string.Empty;
			else
				StringTable.GetProperty(textID, out m_visibleText, out m_fontIndex, out m_fontSize);

			GenerateSelf();
			return true;
		}
	}
}
