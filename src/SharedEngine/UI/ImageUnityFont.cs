/*
 * Renders a text box's string as image elements from one of several Unity fonts.
 * CreateImageElements reads the text, color, size and font index from the renderer's BaseTextBox
 * and hands glyph building to the chosen UnityFont. SetRect then lays out the existing elements
 * with TextSorter, using a ResizeTextBox's settings when the renderer has one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    public sealed class ImageUnityFont : ImageCompositor
    {
        /// <summary>
        /// Fonts selectable by a text box's m_fontIndex; the index must lie in [0, Count).
        /// </summary>
        public List< UnityFont > m_unityFonts = new List< UnityFont >();

        public override void Initialize( params object[] parameters )
        {
        }

        public override void CreateImageElements( ref Transform parent, ref List< ImageElement > imageElements, UIRenderer uiRenderer = null )
        {
            // uiRenderer must carry a BaseTextBox, and the default null argument cannot be used
            // here.
            BaseTextBox textBox = uiRenderer.GetComponent< BaseTextBox >();

            // The color prefix counts toward the length check, so only an empty color with empty
            // text takes the clearing path.
            string temp = textBox.m_textColor + textBox.m_buildedText;
            int fontSize = textBox.m_fontSize;
            int fontIndex = textBox.m_fontIndex;

            // With nothing to draw, every element is restored and the list is emptied.
            if ( 0 == temp.Length )
            {
                foreach ( ImageElement element in imageElements )
                {
                    element.Restore();
                }

                imageElements.Clear();

                return;
            }

            Shared.UnityDebug.Log.Error( fontIndex < m_unityFonts.Count, "(ImageCompositorUnityFont.CreateImageElements) FontIndex가 Font Count보다 큽니다." );
            Shared.UnityDebug.Log.Error( 0 != fontSize && ( 0 <= fontIndex ), "(ImageCompositorUnityFont.CreateImageElements) 폰트사이즈가 0 입니다." );

            // The font is chosen by index; an index outside the list throws when read.
            UnityFont font = m_unityFonts[ fontIndex ];

            Shared.UnityDebug.Log.Error( null != font, "(ImageCompositorUnityFont.CreateImageElements) 폰트가 지정되지 않았습니다." );
            font.CreateImageElements( parent, imageElements, temp, fontSize );
        }

        public override void SetRect( ref UIRect rect, ref List< ImageElement > imageElements, UIRenderer uiRenderer = null )
        {
            // 이미지가 없으면 SetRect를 지원하지 않습니다.
            if ( 0 == imageElements.Count )
            {
                return;
            }

            Shared.UnityDebug.Log.Error( null != uiRenderer, "(UnityTextImage.SetRect) uiRenderer 값이 null입니다." );

            // A ResizeTextBox takes priority and passes true and its own m_isUp to the sort. Other
            // text boxes pass false and true.
            ResizeTextBox resizeTextbox = uiRenderer.GetComponent< ResizeTextBox >();

            if ( null != resizeTextbox )
            {
                TextSorter.Sort( resizeTextbox.m_buildedText, imageElements, resizeTextbox.m_scale, resizeTextbox.m_fontSize, resizeTextbox.m_textAlign, rect, true, resizeTextbox.m_isUp );
                return;
            }

            BaseTextBox unityTextBox = uiRenderer.GetComponent< BaseTextBox >();

            TextSorter.Sort( unityTextBox.m_buildedText, imageElements, unityTextBox.m_scale,
                                                           unityTextBox.m_fontSize,
                                                           unityTextBox.m_textAlign,
                                                           rect,
            false,
            true );
        }
    }
}
