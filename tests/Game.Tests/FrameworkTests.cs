using System;
using System.Collections.Generic;
using System.IO;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.UI;
using UnityEngine;
using Xunit;
using Canvas = SharedEngine.UI.Canvas;

/// <summary>
/// Each test gets its own instance, so the constructor and Dispose bracket every test with a fresh
/// engine state and its own data folder.
/// </summary>
public class FrameworkTests : IDisposable
{
    /// <summary>
    /// The GUID keeps each instance's config folder apart from the others.
    /// </summary>
    readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "fwtest-" + Guid.NewGuid().ToString("N"));

    public FrameworkTests()
    {
        EnginePlayer.Reset();
        Directory.CreateDirectory(m_dataPath);
        // Set only after the folder exists, since startup writes into it.
        EnginePlayer.DataPath = m_dataPath; // GlobalInitializer.Awake writes its config here
    }

    public void Dispose()
    {
        // Cleared before the folder is deleted so nothing goes on pointing at a removed path; the
        // delete is recursive because startup leaves files there.
        EnginePlayer.DataPath = null;
        Directory.Delete(m_dataPath, true);
    }

    // The scene objects FirstScene makes for the per-frame driver: Global with MRInitializer.
    static void StartGlobal()
    {
        new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
        new GameObject("MusicPlayer").AddComponent<MusicPlayer>();
        new GameObject("Global").AddComponent<MRInitializer>();
    }

    /// <summary>
    /// One call is one frame. The comments below count 10 frames as 1/3 s, that is 30 frames a
    /// second.
    /// </summary>
    static void Steps(int frames)
    {
        for (int i = 0; i < frames; ++i) EnginePlayer.Step();
    }

    /// <summary>
    /// Logs once before and once after its single suspension, so the log shows whether the wait has
    /// ended.
    /// </summary>
    static IEnumerator<CoroutinePhase> Waiter(List<string> log, CoroutinePhase wait)
    {
        log.Add("start");
        yield return wait;
        log.Add("resumed");
    }

    [Fact]
    public void CoroutinesWaitTheirTimeOrTheirResumeAndAreDroppedWhenDoneOrRemoved()
    {
        StartGlobal();
        List<string> timed = new List<string>(), held = new List<string>(), kept = new List<string>(), dropped = new List<string>();
        CoroutineManager coroutines = SingleTon<CoroutineManager>.Instance;
        CoroutineCommand timedCommand = coroutines.Register(Waiter(timed, Suspend.Do(0.5f)));
        // Suspend.Do() with no time waits for Resume rather than a clock.
        CoroutineCommand heldCommand = coroutines.Register(Waiter(held, Suspend.Do()));
        coroutines.Register(Waiter(dropped, Suspend.Do(1f)));
        // Only this non-volatile registration survives RemoveVolatileCommand below.
        coroutines.Register(Waiter(kept, Suspend.Do(1f)), isVolatile: false);

        // The 0.5 s wait needs 15 frames, so 10 frames (0.33 s) is too early and 20 frames (0.67
        // s) is enough.
        Steps(10); // 1/3 s
        Assert.Equal(new[] { "start" }, timed);
        Steps(10); // 2/3 s
        Assert.Equal(new[] { "start", "resumed" }, timed);
        Assert.True(timedCommand.IsExpired);

        Assert.Equal(new[] { "start" }, held);
        heldCommand.Resume();
        // A single frame after Resume is enough for the held coroutine to continue.
        EnginePlayer.Step();
        Assert.Equal(new[] { "start", "resumed" }, held);
        Assert.True(heldCommand.IsExpired);

        // Both 1 s waiters have run only 21 frames (0.7 s) so far; 20 more frames (1.37 s) pass
        // their time, yet only the kept one resumes.
        coroutines.RemoveVolatileCommand(); // as GameState.BeginState does on a scene change
        Steps(20);
        Assert.Equal(new[] { "start" }, dropped);
        Assert.Equal(new[] { "start", "resumed" }, kept);
    }

    [Fact]
    public void TimeCommandFiresOnceAfterItsTime()
    {
        StartGlobal();
        int fired = 0;
        // After 10 frames (0.33 s) it has not fired; after 30 frames (1 s) it has fired exactly
        // once and does not repeat.
        TimeCommand command = SingleTon<TimeCommandManager>.Instance.RegisterCommand(new Action(() => fired++), 0.5f);
        Steps(10);
        Assert.Equal(0, fired);
        Steps(20);
        Assert.Equal(1, fired);
        Assert.True(command.IsExpired);
    }

    // A view's root: a Canvas element with UIRoot (no UI prefab exists to load).
    static UIRoot MakeRoot(string name)
    {
        // Canvas here is SharedEngine.UI.Canvas through the alias, not Unity's.
        return new GameObject(name).AddComponent<Canvas>().gameObject.AddComponent<UIRoot>();
    }

    [Fact]
    public void UILayersOpenFindAndClose()
    {
        var layers = new UILayerManager();
        UIRoot shop = MakeRoot("Shop"), bag = MakeRoot("Bag"), popup = MakeRoot("Popup");
        // One frame runs the roots' Start, which they need before AddUI.
        EnginePlayer.Step(); // their Start puts them in use, as a view is
        layers.AddUI(shop, false);
        // Without the popup flag a view joins the current layer, so two views still make one
        // layer.
        layers.AddUI(bag, false);
        Assert.Equal(1, layers.LayerCount);
        Assert.Same(shop, layers.Find("Shop")); // UIManager.Open returns what Find gives

        // A popup opens a new layer and disables the views of the layer under it.
        layers.AddUI(popup, true);
        Assert.Equal(2, layers.LayerCount);
        Assert.True(layers.IsTopLayer(popup));
        Assert.False(shop.IsEnable);

        // Closing returns the closed layer's views and re-enables the layer below.
        Assert.Equal(new[] { popup }, layers.CloseLastLayer());
        Assert.Equal(1, layers.LayerCount);
        Assert.Null(layers.Find("Popup"));
        Assert.True(shop.IsEnable && layers.IsTopLayer(bag));
        // With only the base layer left, this returns null, not an empty array.
        Assert.Null(layers.CloseLastLayer()); // the base layer stays

        layers.AddUI(popup, true);
        // Removing the top popup by name also re-enables the layer under it.
        Assert.Same(popup, layers.RemoveUI("Popup")); // UIManager.Close
        Assert.True(shop.IsEnable);
    }

    [Fact]
    public void UIStateTransitionsMoveToTheirTargetOnly()
    {
        GameObject go = new GameObject("OKButton");
        // Kept inactive while states and the default are added, so the component only becomes
        // active once they exist.
        go.SetActive(false);
        UIStateManager states = go.AddComponent<UIStateManager>();
        var normal = new UIState("Normal") { isBroadCast = true };
        normal.AddTransition("Press", "Pressed");
        var pressed = new UIState("Pressed") { isBroadCast = true, nextTransition = "Release" };
        pressed.AddTransition("Release", "Normal");
        states.AddState(normal); states.AddState(pressed);
        states.DefaultStateName = "Normal";
        go.SetActive(true);
        var log = new List<string>();
        // Set before ResetState so the first "Begin Normal" is logged too.
        states.Observer = info => log.Add(info.phase + " " + info.stateName);
        states.ResetState(); // as UIRoot.ActiveUI does

        Assert.True(states.SetTransition("Press"));
        Assert.Same(pressed, states.CurrentState);
        Assert.Same(normal, states.PreviousState);
        // An unknown transition returns false and leaves the current state alone.
        Assert.False(states.SetTransition("Press")); // Pressed has no such transition
        Assert.Same(pressed, states.CurrentState);
        EnginePlayer.Step(); // Pressed's nextTransition runs from the frame's Update
        Assert.Same(normal, states.CurrentState);
        // Each move logs End for the old state before Begin for the new one.
        Assert.Equal(new[] { "Begin Normal", "End Normal", "Begin Pressed", "End Pressed", "Begin Normal" }, log);
    }

    [Fact]
    public void BoundTextFollowsItsDataSourceUntilReleased()
    {
        UIRoot panel = MakeRoot("GoldPanel");
        UnityTextBox gold = new GameObject("Gold").AddComponent<UnityTextBox>();
        panel.GetComponent<Canvas>().m_exposedUIList.Add(gold);
        var source = new DataSource<int>(100);
        var binder = new DataBinder();
        // The binder finds the element "Gold" under the key "GoldNumber".
        binder.SetDelegator("GoldNumber", source.Delegator); // key: element name + "Number"

        // Assigning the binder writes the current value at once; later changes follow.
        panel.DataBinder = binder; // as UIManager.Open(name, binder) does
        Assert.Equal("100", gold.Text);
        source.Data = 250;
        Assert.Equal("250", gold.Text);

        panel.ReleaseDataBinder();
        source.Data = 300;
        // After release the text is empty, not the last bound value, and later changes no longer
        // reach it.
        Assert.Equal("", gold.Text);
    }
}
