/*
 * Holds the shared string constants used as state names, message names and parts of data keys
 * across the UI code, such as the Min and Max suffixes NumberEditBox appends to its element name
 * to find its limits.
 */
using UnityEngine;

namespace SharedEngine.UI
{
public sealed class ReservedWord
{
    /// <summary>
    /// Opening, Idle and Closing are the state names listed beside Transition.stateName.
    /// </summary>
    public const string Opening = "Opening";
    public const string Idle = "Idle";
    public const string Closing = "Closing"; 
    public const string Destroy = "Destroy";
    public const string Invoke = "Invoke";
    public const string Checked = "Checked";
    public const string Unchecked = "Unchecked";
    public const string Next = "Next";
    public const string Up = "Up";
    public const string Down = "Down";
    public const string Tap = "Tap";
    public const string Cancel = "Cancel";
    public const string End = "End";
    public const string Toggle = "Toggle";
    public const string DoubleTap = "DoubleTap";
    public const string SelectedChange = "SelectedChange";
    public const string ChildNodeName = "ChildNode";
    /// <summary>
    /// Max and Min are appended to an element name to form a data key, so an element named Count
    /// reads CountMax and CountMin.
    /// </summary>
    public const string Max = "Max";
    public const string Min = "Min";
    public const string Current = "Current";
    public const string NameText = "NameText";
    public const string Select = "Select";
    public const string Selected = "Selected";
    public const string ItemName = "ItemName";
    public const string SelectedName = "SelectedName";
    public const string Color = "Color";
    public const string IsActive = "IsActive";
    public const string Transition = "Transition";
    public const string Title = "Title";
    public const string Close = "Close";
    public const string Message = "Message";
    public const string OK = "OK";
    public const string OKButtonName = "OKButtonName";
    public const string Yes = "Yes";
    public const string YesButtonName = "YesButtonName";
    public const string No = "No";
    public const string NoButtonName = "NoButtonName";
    public const string Number = "Number";
    public const string String = "String";
}
}
