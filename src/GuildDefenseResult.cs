/*
 * Ends a guild defense battle by sending the stage key, score and guild defense season to the game
 * server, then reacting to the reported result once the reply is handled. On success a coroutine
 * plays a short effect sequence and opens the result frame. Each listed failure opens an OK
 * message box whose callback sends the player to the village through the loading screen.
 */
using System.Collections.Generic;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.UI;
using UnityEngine;

public class GuildDefenseResult {
    static public void Do(bool isClear) {
        // The back button is turned off before the request goes out, so the player cannot leave
        // while the reply is pending.
        GlobalData.IsAbleBackButton = false;

        PKT_MR_CS_GUILD_DEFENSE_END packet = new PKT_MR_CS_GUILD_DEFENSE_END();
        packet.battleKey = PlayData.StageKey;
        packet.score = PlayData.Score;
        packet.season = SingleTon<UserData>.Instance.Guild.GuildDefenseSeason;

        // The callback reads the outcome from MRResult.GuildDefenseEndResult rather than from the
        // packet.
        MRNetwork.GameServer.Enqueue(packet, () => {
            switch (MRResult.GuildDefenseEndResult) {
            case MR.GuildDefenseEnd.Success:
                {
                    SingleTon<CoroutineManager>.Instance.Register(Result());
                }
                break;
            case MR.GuildDefenseEnd.isLocked:
                {
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, 21, GoToVillage);
                }
                break;
            case MR.GuildDefenseEnd.OldSeason:
                {
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 406, 21, GoToVillage);
                }
                break;
            case MR.GuildDefenseEnd.NotInGuild:
            case MR.GuildDefenseEnd.NotMember:
                {
                    // Leaving or losing membership clears the cached guild before the message box
                    // is shown.
                    SingleTon<UserData>.Instance.Guild = null;
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 788, 21, GoToVillage);
                }
                break;
            case MR.GuildDefenseEnd.InvalidBattleKey:
                {
                    UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 791, 21, GoToVillage);
                }
                break;
            }
        });
    }

    /// <summary>
    /// Waits 1 second, plays the stage success effect at (0.5, 0.5), waits another 1.5 seconds,
    /// then opens GuildDefenseResultFrame, for 2.5 seconds in all before the frame appears.
    /// </summary>
    static private IEnumerator<CoroutinePhase> Result() {
        yield return Suspend.Do(1.0f);
        EffectPlayer.Play("fx_stagesuccess_01", new Vector2(0.5f, 0.5f));
        yield return Suspend.Do(1.5f);
        UIManager.Instance.Open("GuildDefenseResultFrame", null, true);
    }

    /// <summary>
    /// Its signature matches the message box button callback; both parameters are ignored.
    /// </summary>
    static private void GoToVillage(UIElement button, DataBinder dataBinder = null) {
        // The transition target is set before the loading frame is opened.
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }
}
