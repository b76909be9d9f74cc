/*
 * Runs the loading screen. On enable it shows a random background and a random tip image.
 * GoToNextScene then moves the game state machine along the transition stored in the static
 * NextTransition field. If NextSceneName was also set, that scene name is first written into the
 * target state.
 */
using SharedEngine.Game;
using SharedEngine.UI;
using UnityEngine;

public class UILoading : SharedEngine.States.StateEventScript
{
    public static string NextTransition = "";
    public static string NextSceneName = "";

    private const int MaxBGCount = 6;
    private const int TipCount = 18;

    private ImageBox m_backImage;
    private ImageBox m_tip;
    private UIElement m_root;

    public void Awake()
    {
        m_root = GetComponent<UIElement>();
        m_backImage = m_root.FindChild<ImageBox>("Background");
        m_tip = m_root.FindChild<ImageBox>("Tip");
    }

    public override void OnEnableUI()
    {
        // The integer Random.Range excludes its upper bound, so this picks 1 to 6 inclusive;
        // format "00" pads to two digits, e.g. 3 becomes "03".
        int num = Random.Range(1, MaxBGCount + 1);
        string bgName = string.Format("mp_ui_loading_{0:00}", num);
        m_backImage.ChangeImage(AssetManager.ImageCompositor.Retrieve(bgName));

        // Same scheme for tips, giving 1 to 18 inclusive.
        num = Random.Range(1, TipCount + 1);
        string tipName = string.Format("mp_ui_loading_tip_{0:00}", num);
        m_tip.ChangeImage(AssetManager.ImageCompositor.Retrieve(tipName));
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void GoToNextScene()
    {
        // The current state's name is recorded before the transition replaces it.
        GlobalData.PreviousGameState = GameStateManager.Instance.CurrentState.name;

        // An empty NextSceneName leaves the target state's scene untouched.
        if (NextSceneName.Length > 0)
        {
            var state = GameStateManager.Instance.CurrentState.FindTransition(NextTransition).State as GameState;
            state.m_sceneNameToLoad = NextSceneName;
            // Clearing the name makes it apply to one transition only; NextTransition is not
            // cleared.
            NextSceneName = "";
        }

        GameStateManager.Instance.SetTransition(NextTransition);
    }
}
