/*
 * Gives UI buttons public methods that each close one popup frame through UIManager; the state
 * lifecycle hooks are empty, so enabling or focusing this script does nothing.
 */
using MR;
using SharedEngine.NativeBinder;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.UI;

using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// Button targets that close popup frames by their fixed UI names; the names must match the
/// registered frame names.
/// </summary>
class UIBinFrame : StateEventScript
{
    //......................................................................................................
    public override void OnEnableUI() { }

    /// <summary>
    /// Disabling and focus changes need no handling, because the class keeps no fields or state
    /// between openings.
    /// </summary>
    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    //......................................................................................................
    public void CloseWhiteFrame()
    {
        UIManager.Instance.Close("WhiteFrame");
    }

    //........................................................
    public void CloseFirstPurchaseEventFrame()
    {
        // The frame name is "FirstPurchaseFrame", not the method's "FirstPurchaseEventFrame", so
        // search by this string when renaming.
        UIManager.Instance.Close("FirstPurchaseFrame");
    }

    //........................................................
    public void CloseConversionResultFrame()
    {
        UIManager.Instance.Close("ConversionResultFrame");
    }
}
