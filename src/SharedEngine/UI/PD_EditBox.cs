/*
 * Single-line text input bound to a string delegator that is looked up by this element's name. A
 * tap opens the platform touch keyboard. Update polls the keyboard each frame, applying the
 * lowercase and space rules while typing; once done, it hands the text to the delegator and fires
 * the edit-box and keyboard callbacks. SetText, registered as the delegator's observer, filters
 * the text by input mode, cuts it to the byte limit, shows it (masked for passwords) and writes
 * the filtered text back.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions; // Regular Expression
using Shared.Data;
using UnityEngine;

namespace SharedEngine.UI
{
    /// <summary>
    /// 한줄 입력을 가능케 한다.
    /// 입력받은 데이터에 이벤트를 줄 수도 있다.
    /// </summary>
    [AddComponentMenu( "" )]
    [RequireComponent( typeof( PD_TouchableUI ) )]
    public sealed class PD_EditBox : PD_UIElement
    {
        public enum InputMode
        {
            Alphabet, ///< 문자만
            Number, ///< 수자만
            ASCII, ///< 아스키 128개
            Any
        }; ///< 입력 모드

        private TouchScreenKeyboard m_keyboard;

        /// <summary>
        /// Compared against the UTF-8 byte count, not the character count.
        /// </summary>
        public int m_maxLength = 8; ///< 입력 문자열 길이 제한
        public string m_visibleText = ""; ///< 보여줄 문자열
        public PD_UnityTextBox m_textBox;
        public TouchScreenKeyboardType m_keyboardType = TouchScreenKeyboardType.ASCIICapable;
        public InputMode m_inputMode;
        public bool m_isPassword;
        public bool m_isLowerCase;
        public bool m_isSpace;

        private PD_KeyboardCallback m_keyboardCallback;
        private PD_EditBoxCallback m_editBoxCallback;
        private DataDelegator<string> m_editTextDelegate;

        protected override bool IsUpdate
        {
            get { return true; }
        }

        public override DataBinder DataBinder
        {
            set
            {
                // Setting the same binder again is ignored; setting null only releases the old
                // binding.
                if( m_dataBinder == value )
                    return;

                // 기존 Binder 정보 제거
                ReleaseDataBinder();

                m_dataBinder = value;
                if( null == m_dataBinder )
                    return;

                // 데이터 설정
                m_editTextDelegate = m_dataBinder.GetDelegator<string>( name );
                // The delegator is looked up under the GameObject's name. When the binder has no
                // entry under that name, nothing is observed.
                if( null != m_editTextDelegate )
                    m_editTextDelegate.AddObserver( SetText, true );
            }
        }

        /// <summary>
        /// 보여줄 텍스트를 가져오거나 설정합니다.
        /// </summary>
        public string VisibleText
        {
            get { return m_visibleText; }
            set { m_visibleText = value; }
        }

        /// <summary>
        /// 키보드 콜백함수를 설정합니다.
        /// </summary>
        public PD_KeyboardCallback KeyboardCallback
        {
            set { m_keyboardCallback = value; }
        }

        /// <summary>
        /// 에디트 박스 콜백함수를 설정합니다.
        /// </summary>
        public PD_EditBoxCallback EditBoxCallback
        {
            set { m_editBoxCallback = value; }
        }

        internal override void ReleaseDataBinder()
        {
            if( m_editTextDelegate != null )
                m_editTextDelegate.RemoveObserver( SetText );

            m_dataBinder = null;
        }

        internal override void OnPostAwake()
        {
        }

        internal override void OnPostStart()
        {
            m_textBox.SetText( m_visibleText );
        }

        internal override void OnProcessMessage( PD_UIMessage message )
        {
            switch( message.Type )
            {
            // Only taps are handled here. The tap is consumed, and every message still reaches the
            // base handler afterwards.
            case PD_UIMessageType.Tap:
                OpenKeyboard();
                message.Consume();
                break;
            }

            base.OnProcessMessage( message );
        }

        private void OpenKeyboard()
        {
            // Non-password input opens prefilled with the bound value and uses the configured
            // keyboard type. Password input always opens empty with the default type. A bound
            // delegator is required, since its data is read here.
            if( !m_isPassword )
                m_keyboard = TouchScreenKeyboard.Open( m_editTextDelegate.GetData(), m_keyboardType, false, false, m_isPassword );
            else
                m_keyboard = TouchScreenKeyboard.Open( "", TouchScreenKeyboardType.Default, false, false, m_isPassword );

            if( null != m_keyboardCallback )
                m_keyboardCallback( true );
        }

        public void Update()
        {
            if( null == m_keyboard )
                return;

            // The keyboard reference is dropped once done, so later frames return early until the
            // next tap opens a new keyboard.
            if( m_keyboard.done )
            {
                string text = m_keyboard.text;
                m_keyboard = null;

                // The raw keyboard text goes to the delegator; mode filtering and the length limit
                // are applied only in SetText.
                m_editTextDelegate.SetData( text, true );

                if( null != m_editBoxCallback )
                    m_editBoxCallback( text );

                if( null != m_keyboardCallback )
                    m_keyboardCallback( false );
            }
            else
            {
                // While the user is still typing, the keyboard's own text is rewritten each frame
                // so the lowercase and no-space rules show immediately.
                if( true == m_isLowerCase )
                    m_keyboard.text = m_keyboard.text.ToLower();

                if( false == m_isSpace )
                    m_keyboard.text = m_keyboard.text.Replace( " ", "" );
            }
        }

        /// <summary>
        /// 텍스트를 설정합니다.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool SetText( string text )
        {
            // Null leaves the current text unchanged and still reports success.
            if( null == text )
                return true;

            if( true == m_isLowerCase )
                text = text.ToLower();

            if( false == m_isSpace )
                text = text.Replace( " ", "" );

            switch( m_inputMode )
            {
            case InputMode.Alphabet:
                // Alphabet mode keeps ASCII letters and digits. Number keeps digits only. ASCII
                // keeps NUL and the printable range 0x20 to 0x7E. Any skips filtering.
                text = Regex.Replace( text, "[^a-zA-Z0-9]", "" );
                break;

            case InputMode.Number:
                text = Regex.Replace( text, @"[^0-9]", "" );
                break;

            case InputMode.ASCII:
                text = Regex.Replace( text, @"[^\0\u0020-\u007e]", "" );
                break;
            }

            // Drops the last character until the UTF-8 encoding fits. With a limit of 8, three
            // Hangul syllables (3 bytes each, 9 in total) become two syllables, or 6 bytes.
            while( true )
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes( text );
                if( data.Length <= m_maxLength )
                    break;

                text = text.Remove( text.Length - 1, 1 );
            }

            // Passwords show one asterisk per character of the filtered text.
            if( false == m_isPassword )
                m_visibleText = text;
            else
            {
                m_visibleText = "";
                for( int i = 0; i < text.Length; ++i )
                    m_visibleText += "*";
            }

            m_textBox.SetText( m_visibleText );
            // Writes the filtered text back so the bound value matches what is shown.
            m_editTextDelegate.SetData( text, false );

            return true;
        }
    }
}
