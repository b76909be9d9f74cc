/*
 * Builds bitmap-font glyph elements from a text box's string, then lays them out in a rect.
 * CreateImageElements reads settings from the renderer's BaseTextBox and has the BitmapFont build
 * the glyphs, which SetRect then hands to TextSorter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Shared;
using Shared.UnityDebug;

namespace SharedEngine.UI
{
	/// <summary>
	/// 비트맵 폰트를 사용합니다.
	/// </summary>
	public sealed class ImageBitmapFont : ImageCompositor
	{
		public const int InvalidID = -1;

		#region public SharedEngine.UI.ImageCompositor implement.
		public override void Initialize(params object[] parameters)
		{
			// do nothing.
		}
		public override void CreateImageElements(
			ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
		{
			Log.Error(null != m_bitmapFont, "(ImageCompositorBitmapFont.CreateImageElements) 폰트가 지정되지 않았습니다.");

			var buildedText = uiRenderer.GetComponent<BaseTextBox>();
			// The color value is prepended to the built text, so the font receives both as one
			// string.
			var str = buildedText.m_textColor + buildedText.m_buildedText;
			var fontSize = buildedText.m_fontSize;
			var fontIndex = buildedText.m_fontIndex;
			var scale = buildedText.m_scale;

			// A size of zero counts as unset, so with m_defaultFontSize 24 glyphs are built at 24.
			if (fontSize == 0)
			{
				fontSize = m_defaultFontSize;
			}

			m_bitmapFont.CreateTextMesh(parent, str, fontIndex, fontSize, scale, imageElements);
		}
		public override void SetRect(
			ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
		{
			// With no glyphs there is nothing to arrange, so the elements are left as they are.
			if (0 == imageElements.Count)
			{
				Log.Info("(ImageCompositorBitmapFont) ImageElement Count가 0입니다.");
				return;
			}

			var resizeTextBox = uiRenderer.GetComponent<ResizeTextBox>();
			// A ResizeTextBox takes precedence and returns early, using its stored size and a true
			// first flag.
			if (null != resizeTextBox)
			{
				TextSorter.Sort(
					resizeTextBox.m_buildedText,
					imageElements,
					resizeTextBox.m_scale,
					resizeTextBox.m_fontSize,
					resizeTextBox.m_textAlign,
					rect,
					true,
					true);
				return;
			}

			var buildedText = uiRenderer.GetComponent<BaseTextBox>();
			var fontSize = buildedText.m_fontSize;

			if (fontSize == 0)
			{
				fontSize = m_defaultFontSize;
			}

			TextSorter.Sort(
				buildedText.m_buildedText,
				imageElements,
				buildedText.m_scale,
				fontSize,
				buildedText.m_textAlign,
				rect,
				false,
				true);
		}
		#endregion

		#region public custom.
		public BitmapFont Font
		{
			// Write-only, and it must be set before CreateImageElements runs.
			set { m_bitmapFont = value; }
		}
		#endregion

		#region public member variable.
		public BitmapFont m_bitmapFont;
		public int m_defaultFontSize;
		#endregion
	}
}
