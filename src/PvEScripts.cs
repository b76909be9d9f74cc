/*
 * Plays the end of a colosseum match and describes VIP benefits for binding. ColosseumResult.Do
 * points the camera at the player's team leader, blocks the back button, records the outcome and
 * registers a Win or Lose coroutine. Each waits one second, plays result effects and music, waits
 * 1.5 seconds more and opens the pooled result frame. VIPBenefitData pairs a benefit with its
 * value and exposes itself and a description text ID through a lazily built binder.
 */
using Shared.Helper;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Timer;
using Shared.Data;

public class ColosseumResult
{
	public static void Do(bool isWin) 
    {
        PlayData.CameraScroll.Target = PlayData.MyTeam.Leader.transform;

        // Cleared before the coroutine starts, so back input is off for the whole result sequence.
        GlobalData.IsAbleBackButton = false;
        PlayData.IsPVPWin = isWin;
        CoroutineManager.Instance.Register(
            isWin ? Win() : Lose(), 
            TimerType.Unity, 
            true);
    }

    static IEnumerator<CoroutinePhase> Lose()
    {
        yield return Suspend.Do(1.0f);

        EffectPlayer.Play("fx_ui_stagelose_01", new Vector2(0.5f, 0.5f));

        EffectPlayer.Play("fx_stagefail_01", new Vector2(0.5f, 0.5f));
        MusicPlayer.Instance.Play("bgm_stagefail");

        yield return Suspend.Do(1.5f);
            
        UIManager.Instance.Open(
            "ColosseumResultFrame",            // UIName
            null,                               // DataBinder
            true);                              // isPooling

        // Only the losing path resets the outlines of the enemy team's characters and cardmons,
        // after the frame opens.
        foreach (var character in PlayData.EnemyTeam.Characters)
        {
            character.PartsSystem.ResetOutline();
        }

        foreach (var cardmon in PlayData.EnemyTeam.Cardmons)
        {
            cardmon.PartsSystem.ResetOutline();
        }
    }

    static IEnumerator<CoroutinePhase> Win()
    {
        yield return Suspend.Do(1.0f);

        EffectPlayer.Play("fx_ui_stagewin_01", new Vector2(0.5f, 0.5f));

        EffectPlayer.Play("fx_stagesuccess_01", new Vector2(0.5f, 0.5f));
        MusicPlayer.Instance.Play("bgm_result");

        yield return Suspend.Do(1.5f);

        UIManager.Instance.Open(
            "ColosseumResultFrame",            // UIName
            null,                               // DataBinder
            true);                              // isPooling
    }

}



class VIPBenefitData
{
    DataBinder m_dataBinder = null;

    VIPBenefit m_benefit = VIPBenefit.BenefitCount;
    int        m_value = 0;
    DataSource<int> m_descID = new DataSource<int>(0);
    DataSource<VIPBenefitData> m_self = new DataSource<VIPBenefitData>(null);

    public VIPBenefitData(VIPBenefit benefit, int value)
    {
        m_benefit = benefit;
        m_value = value;
        m_self.Data = this;
        // Description text IDs follow the enum value from 9000, so a benefit whose value is 3 maps
        // to 9003.
        m_descID.Data = 9000 + (int)m_benefit;
    }

    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<VIPBenefitData>("Self", m_self.Delegator);
                m_dataBinder.SetDelegator<int>("VIPDescComponent(Clone)", m_descID.Delegator);
            }
            return m_dataBinder;
        }
    }

    public void UpdateDesc()
    {
        // The benefit's lowercase name becomes the StringMap key for its value; Notify then makes
        // bound text re-read the description so the value shows.
        StringMap.RegisterString(m_benefit.ToString().ToLower(), m_value.ToString());
        m_descID.Delegator.Notify();
    }
}
