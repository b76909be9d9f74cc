/*
 * Text input field. A tap opens the touch keyboard, and the text lives in a string delegator taken
 * from the bound DataBinder by this object's name. Update polls the keyboard and writes the
 * finished text into the delegator. Its observer SetText filters, truncates and displays the text,
 * masking passwords with asterisks, and then stores the filtered text back.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using SharedEngine.States;
using Shared.Data;

namespace SharedEngine.UI
{
	[AddComponentMenu("")]
	[RequireComponent(typeof(TouchableUI))]
	public sealed class EditBox : UIElement
	{
		TouchScreenKeyboard m_keyboard = null;

		/// <summary>
		/// Longest text kept; SetText cuts anything beyond it.
		/// </summary>
		public int						m_maxLength = 8;
		public string					m_visibleText = "";
		public UnityTextBox				m_textBox = null;
		public TouchScreenKeyboardType	m_keyboardType = TouchScreenKeyboardType.ASCIICapable;
		public InputMode				m_inputMode = InputMode.Alphabet;
		public bool						m_isPassword = false;
		public bool						m_isLowerCase = false;
		public bool						m_isSpace = false;
		public enum InputMode{Alphabet=0, Number, ASCII, Any}
		KeyboardCallback				m_keyboardCallback = null;
		EditBoxCallback					m_editBoxCallback = null;

		public string VisibleText { get { return m_visibleText; } set { m_visibleText = value; } }
		public KeyboardCallback KeyboardCallback { set { m_keyboardCallback = value; } }
		public EditBoxCallback EditBoxCallback { set { m_editBoxCallback = value; } }

		DataDelegator<string> m_editTextDelegate = null;
		public override DataBinder DataBinder
		{
			set
			{
				if( m_dataBinder == value )
					return;

				ReleaseDataBinder();
				m_dataBinder = value;

				if( m_dataBinder == null )
					return;

				// A DataBinder must be set before the box is tapped, because OpenKeyboard reads
				// this delegator.
				m_editTextDelegate = m_dataBinder.GetDelegator<string>(name);
				m_editTextDelegate.AddObserver(SetText, true);
			}
		}

		internal override void OnNotifyState(ObserveStateInfo observedStateInfo) { }

		internal override void ReleaseDataBinder()
		{
			if( m_editTextDelegate != null )
				m_editTextDelegate.RemoveObserver(SetText);
			m_dataBinder = null;
		}

		internal override void OnPostAwake() { }

		internal override void OnPostStart() { m_textBox.Text = m_visibleText; }

		internal override void OnLateUpdate() { ExecuteClip(); }

		internal override void OnProcessMessage(Message message)
		{
			switch( message.Type )
			{
			case MessageType.Tap:
				OpenKeyboard();
				message.Consume();
				break;
			}

			base.OnProcessMessage(message);
		}

		void OpenKeyboard()
		{
			// Password fields open with empty text and the default keyboard type instead of
			// showing the stored value.
			if( !m_isPassword ) m_keyboard = TouchScreenKeyboard.Open(m_editTextDelegate.GetData(), m_keyboardType, false, false, m_isPassword);
			else m_keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, m_isPassword);
			if(m_keyboardCallback != null) m_keyboardCallback(true);
		}

		public void Update()
		{
			if(m_keyboard != null)
			{
				if(m_keyboard.done)
				{
					string text = m_keyboard.text;
					m_keyboard = null;
					if(m_isLowerCase) text = text.ToLower();
					// Notifying observers here runs SetText, which applies the input-mode filter
					// and the length limit.
					m_editTextDelegate.SetData(text, true);
					if(m_editBoxCallback != null) m_editBoxCallback(text);
					if(m_keyboardCallback != null) m_keyboardCallback(false);
				}
				else
				{
					// While typing, the case and space rules are applied live to the keyboard's
					// own text.
					if(m_isLowerCase) m_keyboard.text = m_keyboard.text.ToLower();
					if(!m_isSpace) m_keyboard.text = m_keyboard.text.Replace(" ", "");
				}
			}
		}

		bool SetText(string text)
		{
			if(text == null)
				return true;

			if(m_isLowerCase) text = text.ToLower();
			if(!m_isSpace) text = text.Replace(" ", "");

			switch(m_inputMode)
			{
			// Example in Alphabet mode with spaces off and a length of 8: "Hello World!" becomes
			// "HelloWorld!", then "HelloWorld", then "HelloWor". Any mode applies no character
			// filter.
			case InputMode.Alphabet:	text = Regex.Replace(text, "[^a-zA-Z0-9]", "");		break;
			case InputMode.Number:		text = Regex.Replace(text, "[^0-9]", "");			break;
			case InputMode.ASCII:		text = Regex.Replace(text, @"[^\u0020-\u007e]", "");	break;
			}

			if(text.Length > m_maxLength) text = text.Remove(m_maxLength);
			if(!m_isPassword)
			{
				m_visibleText = text;
			}
			else
			{
				m_visibleText = "";
				// The display shows one asterisk per kept character.
				for(int i=0;i<text.Length;++i) m_visibleText += "*";
			}
			m_textBox.Text = m_visibleText;
			m_editTextDelegate.SetData(text, false);
			return true;
		}
	}
}
