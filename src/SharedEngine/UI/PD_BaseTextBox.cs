/*
 * Abstract text box base that holds editor-set text properties and the runtime built text.
 * SetTextColor stores a new color and regenerates only when asked.
 */
using UnityEngine;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public abstract class PD_BaseTextBox : PD_UIElement
    {
        //Editor
        public string m_visibleText = "";
        public int m_fontSize = 0;
        public float m_scale = 1.0f;
        public string m_textColor = "";
        public PD_TextAlignType m_textAlign;

        //Runtime
        internal string m_buildedText = "";

        public void SetTextColor(string textColor, bool isGenerate)
        {
            // An identical color returns early, so no regeneration happens even when isGenerate is
            // true.
            if (m_textColor == textColor)
                return;

            m_textColor = textColor;

            if (isGenerate)
                Generate(true);
        }
    }
}
