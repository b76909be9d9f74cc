/*
 * Result screen shown after guild defense. It binds a copy of the guild's defense data together
 * with the wave reached and the score. Closing it re-enables the back button and loads the
 * village.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;

public class UIGuildDefenseResult : StateEventScript
{
    private UIRoot m_uiRoot = null;
    private DataBinder m_dataBinder = null;

	private DataSource<string> m_waveCount = new DataSource<string>(string.Empty);
    private DataSource<int> m_score = new DataSource<int>(0);

    /// <summary>
    /// Every read builds a new binder: the guild defense binder is copied into it, then the wave
    /// string and the score are added.
    /// </summary>
    private DataBinder DataBinder
    {
        get
        {
            m_dataBinder = new DataBinder();

            m_dataBinder.Copy(SingleTon<UserData>.Instance.Guild.GuildDefenseDataBinder);
			m_dataBinder.SetDelegator("WaveCountString", m_waveCount.Delegator);
            m_dataBinder.SetDelegator("ScoreNumber", m_score.Delegator);

            return m_dataBinder;
        }
    }

    public void Awake()
    {
        m_uiRoot = this.GetComponent<UIRoot>();
    }

    public override void OnEnableUI()
    {
        // The binder is attached first, and the wave and score values are written afterwards
        // through the delegators it holds.
        m_uiRoot.DataBinder = this.DataBinder;

        m_waveCount.Data = PlayData.GuildDefenseWave.ToString();
        m_score.Data = MRResult.GuildDefenseScore;
    }

    public override void OnDisableUI()
    {
        GlobalData.IsAbleBackButton = true;
    }

    public override void OnFocus() { }
    public override void OnLostFocus() { }

    /// <summary>
    /// The layer is closed and the back button is re-enabled before the village transition starts.
    /// </summary>
    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
        GlobalData.IsAbleBackButton = true;
        GoToVillage();
    }

    private void GoToVillage()
    {
        // The next transition is set before the loading frame opens.
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }
}
