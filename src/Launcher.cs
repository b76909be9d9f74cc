/*
 * The startup object turns off multi-touch after awake. On start it registers a coroutine that
 * shows the logo once, then opens the patch frame and instantiates the title prefab from
 * Resources.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Input;
using SharedEngine.Patch;
using SharedEngine.UI;
using SharedEngine.NativeBinder;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Timer;

public class Launcher : GameMain
{
    private bool m_isViewLogo = false;

    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        // Returns true for every signal, whatever the code or state.
        return true;
    }

    protected override void OnPostAwake()
    {
        TouchScreen.IsMultiTouch = false;
    }

    protected override void OnPostStart()
    {
        // The logo sequence runs as a registered coroutine on the Unity timer.
        SingleTon<SharedEngine.Command.CoroutineManager>.Instance.Register(StartLogo(), TimerType.Unity, true);
    }

    private System.Collections.Generic.IEnumerator<SharedEngine.Command.CoroutinePhase> StartLogo()
    {
        // The logo runs only while m_isViewLogo is false. The sequence waits 0.5 s on a white
        // background, fades the logo in, holds it 2.5 s, fades out for 0.15 s and then closes it.
        if (false == m_isViewLogo)
        {
            UIManager.Instance.SetBGColor(Color.white);
            yield return SharedEngine.Command.Suspend.Do(0.5f);
            UIRoot uiRoot = UIManager.Instance.Open("Logo_CI", null, false);
            uiRoot.SetTransition("FadeIn");
            yield return SharedEngine.Command.Suspend.Do(2.5f);
            uiRoot.SetTransition("FadeOut");
            yield return SharedEngine.Command.Suspend.Do(0.15f);
            UIManager.Instance.Close("Logo_CI");
        }
        
        // The flag is set after the logo, so any later run of this coroutine goes straight to the
        // patch frame.
        m_isViewLogo = true;
        UIManager.Instance.SetBGColor(Color.black);
        UIManager.Instance.Open("PatchFrame", null, true);

        Object titleObject = Resources.Load ("Global/title");
        Instantiate(titleObject);
    }
}
