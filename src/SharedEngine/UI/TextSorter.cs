using UnityEngine;
using System.Collections.Generic;
using Shared.UnityDebug;

namespace SharedEngine.UI
{
/// <summary>
/// Places the glyph elements of a text holding inline color codes and "\\n" line breaks, so one
/// element is consumed per visible glyph, as the fonts create them.
/// </summary>
public sealed class TextSorter
{
    /// <summary>
    /// A color code is '#' followed by seven more characters, eight in total.
    /// </summary>
    const int ColorStrLen = 8;
    const int ImageNameStrLen = 8;
    const int LineFeedStrLen = 2;

    struct CharInfo
    {
        public int charIdx;
        public Color color;
    }

    public static bool IsSkip(char character)
    {
        if (character == '\n') return true;
        if (character == '\r') return true;
        if (character == '\0') return true;
        return false;
    }

    /// <summary>
    /// Checks the length before Substring so a '#' near the end is not read past the string.
    /// </summary>
    public static bool IsColor(string text, int startIdx, out string outColor)
    {
        outColor = "";
        char character = text[startIdx];
        if (character != '#') return false;
        if (text.Length - startIdx < ColorStrLen) return false;

        outColor = text.Substring(startIdx, ColorStrLen);
        return ColorString.IsColorString(outColor);
    }
    
    public static bool IsLineFeed(string text, int startIdx)
    {
        char character = text[startIdx];
        if (character != '\\') return false;
        if (text.Length - startIdx < LineFeedStrLen) return false;

        string lineFeed = text.Substring(startIdx, LineFeedStrLen);
        // This matches the two-character escape backslash and n, not a real newline.
        return lineFeed == "\\n";
    }

    public static bool IsSpace(char character)
    {
        return ' ' == character;
    }

    public static bool IsImage(string text, int startIdx, out string imageName, out int totalLength)
    {
        imageName = string.Empty;
        totalLength = 0;

        char character = text[startIdx];
        if (character != '#') return false;
        if (text.Length < startIdx + ImageNameStrLen) return false;

        string imagePrefix = text.Substring(startIdx, ImageNameStrLen);
        if (imagePrefix != "#Image?=") return false;

        int startImageNameIdx = startIdx + ImageNameStrLen;
        int endImageNameIdx = text.IndexOf('#', startImageNameIdx);
        if (-1 == endImageNameIdx) return false;

        imageName = text.Substring(startImageNameIdx, endImageNameIdx - startImageNameIdx);
        // Counts from the opening '#' up to the closing one; the caller's loop increment then
        // steps past the closing '#'.
        totalLength = endImageNameIdx - startIdx;

        return true;
    }

    /// <summary>
    /// Only the Left alignment resizes the rect; isUp then picks whether the rect grows upward
    /// from its bottom or downward from its top.
    /// </summary>
    public static void Sort(string text, List<ImageElement> imageElements, float scale, int size, TextAlignType alignType, UIRect rect, bool isResizeRect, bool isUp)
    {
        switch (alignType)
        {
            case TextAlignType.Left:
                SortTextLeft(imageElements, text, scale, size, rect, isResizeRect, isUp);
                break;
            case TextAlignType.Center:
                SortTextCenter(imageElements, text, scale, size, rect);
                break;
            case TextAlignType.Right:
                // Right takes rect before scale and size, unlike the other two.
                SortTextRight(imageElements, text, rect, scale, size, isResizeRect);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// An out-of-range index logs an error and yields 0 instead of throwing.
    /// </summary>
    private static float GetAdvance(List<ImageElement> imageElements, int index)
    {
        if (index >= imageElements.Count) {
            Log.Error("GetAdvance(index) Idx : {0} is over ImageElement Count : {1}", index, imageElements.Count);
            return 0.0f;
        }
        return imageElements[index].Advance;
    }

    private static float GetHeight(List<ImageElement> imageElements, int index)
    {
        if (index >= imageElements.Count) {
            Log.Error("GetHeight(index) Idx : {0} is over ImageElement Count : {1}", index, imageElements.Count);
            return 0.0f;
        }
        return imageElements[index].OriginalRect.Height;
    }

    /// <summary>
    /// Moves the element inside its text box; its depth is kept.
    /// </summary>
    private static void SetPosition(List<ImageElement> imageElements, int index, float x, float y)
    {
        if (index >= imageElements.Count) {
            Log.Error("SetPosition(index, x, y) Idx : {0} is over ImageElement Count : {1}", index, imageElements.Count);
            return;
        }
        Vector3 position = imageElements[index].transform.localPosition;
        position.x = x;
        position.y = y;
        imageElements[index].transform.localPosition = position;
    }

    private static void SetColor(List<ImageElement> imageElements, int index, Color color)
    {
        if (index >= imageElements.Count) return;
        imageElements[index].SetColor(color);
    }
    
    private static void SortTextLeft(List<ImageElement> imageElements, string text, float scale, int size, UIRect rect, bool isResizeRect, bool isUp)
    {
        if (0 == imageElements.Count) return;

        Vector2 startPos = Vector2.zero;
        startPos.x = rect.XMin;
        // Starts at the top edge, one line height down.
        startPos.y = rect.YMax - size * scale;

        int stackCharIdx = 0;
        int stackLength = 0;
        int lineFeedChecker = 0;
        Color currentColor = Color.white;
        for (int idx = 0; idx < text.Length; ++idx) {
            string color = "";
            if (IsColor(text, idx, out color)) {
                currentColor = ColorString.GetColorFromString(color);
                idx += ColorStrLen - 1;
                continue;
            }
            
            if (IsLineFeed(text, idx)) {
                startPos.y -= size * scale * 1.1f;
                // After an explicit line break x returns to rect.XMin.
                startPos.x = rect.XMin;
                idx += LineFeedStrLen - 1;
                continue;
            } 
            
            char character = text[idx];
            if (IsSkip(character)) continue;
            if (IsSpace(character)) {
                lineFeedChecker = idx;
                stackCharIdx = stackLength;
                // A space advances the pen by half the glyph size but does not take an element.
                startPos.x += size * 0.5f * scale;
                continue;
            }

            float imageAdvance = GetAdvance(imageElements, stackLength);
            float currentWidth = startPos.x + imageAdvance;
            
            // 이미지가 넘어가지 않는지 확인
            if (currentWidth > rect.Width) {
                // 넘어가면, 다음 줄로 위치 이동
                startPos.x = rect.XMin;
                startPos.y -= size * scale * 1.1f;
                
                // 마지막으로 공백문자를 찾은 값이 0보다 크다.(그리고 마지막 문자가 공백 문자가 아님)
                // 이런 경우마지막으로 공백을 찾은 스택으로 idx 를 되돌려서 줄바꿈 처리를 한다.
                if (0 != lineFeedChecker && lineFeedChecker != idx-1) {
                    // 마지막 공백 문자 스택으로 되돌려 줌.
                    idx = lineFeedChecker;
                    stackLength = stackCharIdx;
                    lineFeedChecker = 0;

                    // 마지막 문자가 넘어가면 끝낸다.
                    if (idx >= text.Length) break;
                    continue;
                }
            }

            SetPosition(imageElements, stackLength, startPos.x, startPos.y);
            SetColor(imageElements, stackLength, currentColor);
            startPos.x += imageAdvance;
            ++stackLength;
        }
        
        if (isResizeRect) {
            if (isUp) {
                // startPos.y ends at or below zero after wrapping, so subtracting it grows the
                // height by the total drop.
                rect.Height -= startPos.y;
                rect.y = -size * 0.5f;
            } else {
                // The top edge stays and the bottom moves to half a glyph below the last line.
                float top = rect.YMax;
                rect.y = startPos.y - size * 0.5f;
                rect.Height = top - rect.y;
            }
        } 
    }
    
    private static void SortTextCenter(List<ImageElement> imageElements, string text, float scale, int size, UIRect rect)
    {
        if (0 == imageElements.Count) return;
        
        // Center layout runs in two passes: it first splits the text into lines of element indices,
        // then places each line centered.
        List<List<CharInfo>> lines = new List<List<CharInfo>>();
        int charIdx = 0;
        float lineWidth = 0.0f;
        Color currentColor = Color.white;

        List<CharInfo> chars = new List<CharInfo>();
        lines.Add(chars);

        for (int idx = 0; idx < text.Length; ++idx) {
            string color = "";
            if (IsColor(text, idx, out color)) {
                currentColor = ColorString.GetColorFromString(color);
                idx += ColorStrLen - 1;
                continue;
            } 
            
            if (IsLineFeed(text, idx)) {
                chars = new List<CharInfo>();
                lines.Add(chars);
                lineWidth = 0f;
                idx += LineFeedStrLen - 1;
                continue;
            } 

            char character = text[idx];
            if (IsSkip(character)) continue;
            if (IsSpace(character)) {
                lineWidth += (size * 0.5f * scale);
                CharInfo spaceInfo;
                // charIdx -1 marks a space, which has width but no element.
                spaceInfo.charIdx = -1;
                spaceInfo.color = currentColor;

                chars.Add(spaceInfo);

                if (lineWidth > rect.Width) {
                    chars = new List<CharInfo>();
                    lines.Add(chars);
                    lineWidth = 0f;
                }

                continue;
            }
            
            lineWidth += GetAdvance(imageElements, charIdx);
            // The glyph that overflows opens the new line.
            if (lineWidth > rect.Width) {
                chars = new List<CharInfo>();
                lines.Add(chars);
                lineWidth = 0f;
            }

            CharInfo info;
            info.charIdx = charIdx;
            info.color = currentColor;
            chars.Add(info);
            ++charIdx;
        }

        float maxHeight = 0f;
        float allHeight = 0f;
        float maxY = 0f;

        for (int i = 0; i < lines.Count; ++i) {
            List<CharInfo> content = lines[i];

            // 한줄당 이미지 높이를 구한다.
            for (int j = 0; j < content.Count; ++j) {
                CharInfo charInfo = content[j];
                if (-1 == charInfo.charIdx) continue;
                
                maxHeight = Mathf.Max(maxHeight, GetHeight(imageElements, charInfo.charIdx));
            }

            // 각줄의 높이를 더하면, 전체 (Text) 의 Height 가 나옴.
            allHeight += maxHeight;
            maxHeight = 0f;

            if (0 == i) {
                // The height of the first line is kept to drop the baseline below the top.
                maxY = allHeight;
            }
        }

        // Y 시작 값 을 구한다.
        float startPosY = Mathf.Max(rect.YMin, rect.YMax - (rect.Height - allHeight) / 2.0f - maxY);

        for (int i = 0; i < lines.Count; ++i) {
            List<CharInfo> content = lines[i];

            // 각 줄마다 길이 값을 구한다.
            float currentWidth = 0f;
            for (int j = 0; j < content.Count; ++j) {
                CharInfo charInfo = content[j];
                if (-1 == charInfo.charIdx) {
                    currentWidth += size * 0.5f * scale;
                } else {
                    currentWidth += GetAdvance(imageElements, charInfo.charIdx);
                }
            }

            // A line wider than the rect starts at XMin rather than to its left.
            float startPosX = Mathf.Max(rect.XMin, rect.XMin + (rect.Width - currentWidth) / 2.0f);
            Vector2 startPos = new Vector2(startPosX, startPosY);

            for (int j = 0; j < content.Count; ++j) {
                CharInfo charInfo = content[j];

                if (-1 == charInfo.charIdx) {
                    startPos.x += size * 0.5f * scale;
                } else {
                    SetPosition(imageElements, charInfo.charIdx, startPos.x, startPos.y);
                    SetColor(imageElements, charInfo.charIdx, charInfo.color);
                    startPos.x += GetAdvance(imageElements, charInfo.charIdx);
                }
            }
            
            // Lines step down by exactly size times scale, unlike the 1.1 spacing of Left.
            startPosY -= size * scale;
        }
    }
    
    private static void SortTextRight(List<ImageElement> imageElements, string text, UIRect rect, float scale, int size, bool isResizeRect)
    {
        Vector2 startPos = Vector2.zero;
        startPos.x = rect.XMax;
        startPos.y = rect.YMax - (size * scale);

        // Right layout walks backward from the last element, pairing elements with characters
        // from the end.
        int stackTextIdx = imageElements.Count - 1;
        // Color codes are removed first, but "\\n" is not handled, so text containing it will not
        // line up with the elements.
        string normalizeText = ColorString.RemoveColorString(text);

        // Stops when either the characters or the elements run out, and everything is placed on one
        // line, with no wrapping or color.
        for (int idx = normalizeText.Length - 1; (idx >= 0 && stackTextIdx >= 0); --idx) {
            char character = normalizeText[idx];
            
            if (IsSkip(character)) continue;
            if (IsSpace(character)) {
                startPos.x -= (size * 0.5f * scale);
                continue;
            }

            startPos.x -= GetAdvance(imageElements, stackTextIdx);
            SetPosition(imageElements, stackTextIdx, startPos.x, startPos.y);
            --stackTextIdx;
        }
    }

}
}
