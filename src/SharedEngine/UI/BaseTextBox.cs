/*
 * Abstract UI text element that holds the font size, alignment, font index, scale, visible text
 * and a colour string. SetTextColor regenerates only when the colour actually changes and the
 * caller asks for it. GetClippedStringIndex passes the visible text and layout settings, together
 * with the renderer's image elements and clip rectangle, to TextCalculate.
 */
namespace SharedEngine.UI
{
	using UnityEngine;

	[AddComponentMenu("")]
    public abstract class BaseTextBox : UIElement
    {
        public int m_fontSize;
        public TextAlignType m_textAlign;
        public int m_fontIndex;

        // 取代 TextCurTip 等
        public string m_visibleText = "";

        public float m_scale = 1;

        // "#RGB"
        public string m_textColor = "";

        // 以原始字符顺序拼接的的文本，应该包含：
        // 1. 文字
        // 2. 表情
        // 3. Tag
        internal string m_buildedText = "";

        protected BaseTextBox() { }

        public void SetTextColor(string textColor, bool isGenerate)
        {
            // Skipping an unchanged colour avoids a needless Generate call.
            if (m_textColor != textColor)
            {
                m_textColor = textColor;
                
                if (isGenerate)
                {
                    Generate();
                }
            }
        }

		//   由于利用了 m_visibleText 等属性，这个方法可能除了图文表情Label，其它实际用不到了。
        // line 参数是倒数的行数，最高是 0，然后是 -1，-2...
        public int GetClippedStringIndex(int line)
        {
            return TextCalculate.GetClippedStringIndex(m_visibleText, m_textAlign, UIRenderer.ImageElements, m_scale, m_fontSize,
                UIRenderer.ClippedRect, line);
        }
    }

}
