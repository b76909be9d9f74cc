/*
 * Guild view screen whose lifecycle hooks do nothing; its only action closes the most recently
 * opened UI layer.
 */
using UnityEngine;

using SharedEngine.UI;
using SharedEngine.States;

using Shared.Data;
using Shared.Helper;
using MR;

public class UIGuildViewFrame : StateEventScript
{
    public void Awake()
    {
    }

    public override void OnEnableUI()
    {
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
}
