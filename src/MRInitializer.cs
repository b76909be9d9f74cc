/*
 * Plugs into GlobalInitializer's lifecycle with empty post-awake and post-start hooks and advances
 * RenderTimer on each update.
 */
using Shared.Data;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.UI;
using UnityEngine;


public sealed class MRInitializer : GlobalInitializer
{
    protected override void OnPostAwake() { }
    protected override void OnPostStart() { }

    protected override void OnUpdate()
    {
        RenderTimer.Update();
    }
}
