using System;
using UnityEngine;
using SharedEngine.States;
using Shared.Data;

namespace SharedEngine.UI
{
    /// <summary>
    /// 크기가 변경되는 텍스트 박스 입니다.
    /// 입력받은 텍스트의 문구에 따라 크기를 변함니다.
    /// 텍스트의 크기에 맞도록 Clip은 하지 않습니다(기본 m_clip의 크기는 반드시 설정 하셔야 합니다)
    /// </summary>
    [AddComponentMenu( "" )]
    public sealed class ResizeTextBox : BaseTextBox
    {
        public string m_stringFormat = ""; ///< 출력을 위한 기본 string 포멧
        public int m_decimalPoint = 2; ///< ? 소수점 자리
        public bool m_isViewLessZero = false; ///< 0보다 작은 숫자도 표시할 것인가?
        public bool m_isUp = true; ///< 지정한 숫자보다 큰지 검사할 떄, true면 더 작은 수, false이면 더 큰 수

        /// <summary>
        /// 출력할 순수한 텍스트를 읽거나 설정합니다.
        /// </summary>
        public string Text
        {
            get { return m_visibleText; }
            set { SetText( value ); }
        }

        /// <summary>
        /// DataBinder 를 설정합니다.
        /// </summary>
        public override DataBinder DataBinder
        {
            set
            {
                if( m_dataBinder == value )
                    return;

                // 기존 Binder 정보 제거
                ReleaseDataBinder();

                // Passing null only releases the old binding; m_dataBinder was already cleared by
                // ReleaseDataBinder.
                if( null == value )
                    return;

                m_dataBinder = value;

                // TextBox에 연결하는 Key 값은 자신의 이름을 사용함.
                name = name.Replace( "(Clone)", "" ); // Clone 제거

                // 글자 크기 설정
                int size = m_dataBinder.Get<int>( name + "Size" );
                if( 0 != size )
                    m_fontSize = size; // 글자 크기 덮어씌우기

                m_textDelegator = m_dataBinder.GetDelegator<string>( name );
                if( null != m_textDelegator )
                    m_textDelegator.AddObserver( SetText, true );
            }
        }

        private DataDelegator<string> m_textDelegator;

        internal override void OnNotifyState( ObserveStateInfo observedStateInfo )
        {
        }

        /// <summary>
        /// 데이터바인더를 제거합니다.
        /// </summary>
        internal override void ReleaseDataBinder()
        {
            if( null != m_textDelegator )
            {
                // The text is cleared before the observer is detached, so an unbound box shows
                // nothing.
                SetText( "" );
                m_textDelegator.RemoveObserver( SetText );
                m_textDelegator = null;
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
            // Clips once and then disables itself in play mode, so late updates only run again if
            // something re-enables the box.
            ExecuteClip();

            if( Application.isPlaying )
                enabled = false;
        }

        /// <summary>
        /// 출력을 위한 텍스트를 설정합니다.
        /// 데이터 바인더의 텍스트가 변경 되었을 때, 다시 재 생성 됩니다
        /// </summary>
        internal override void Generate()
        {
            // Generate always forces left alignment, overriding any alignment set on the
            // component.
            m_textAlign = TextAlignType.Left;

            // 텍스트 새로 설정.
            if( 0 != m_stringFormat.Length && 0 != m_visibleText.Length )
                m_buildedText = string.Format( m_stringFormat, m_visibleText );
            else
                m_buildedText = m_visibleText;

            UIRenderer.IsColorChangeable = false;

            base.Generate();

            UIRenderer.UpdateRect();
        }

        internal void GenerateSelf()
        {
            // 출력을 위한 기본이 되는 텍스트를 추가
            if( 0 != m_stringFormat.Length && 0 != m_visibleText.Length )
                m_buildedText = string.Format( m_stringFormat, m_visibleText );
            else
                m_buildedText = m_visibleText;

            UIRenderer.IsColorChangeable = false;

            UIRenderer.Generate();

            Clip();

            UIRenderer.ApplyMeshInfoAtOnce();

            Util.SetLayerRecursively( gameObject, gameObject.layer );
        }

        private bool SetText( string text )
        {
            // Skips regenerating when the text is unchanged, but an empty string is always
            // regenerated.
            if( 0 != m_visibleText.Length && text == m_visibleText )
                return true;

            m_visibleText = text;
            GenerateSelf();

            return true;
        }
    }
}
