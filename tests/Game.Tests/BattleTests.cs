using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The stage battle as a player runs it from the returning player's village, on the console.</summary>
public class BattleTests
{
    static string RunStart(string commands)
    {
        return TheStart.RunAs("ReturningPlayer.json", commands);
    }

    [Fact]
    public void AStageFromTheVillageStartsTheDungeonWithTheDeck()
    {
        string output = RunStart("tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap ExploreButton;wait 30;"
            + "tap ExploreStageGroupItem(Clone);wait 10;show;tap StartButton;tap Yes;wait 200;show");
        // The stage select shows the group's stage and its difficulties.
        Assert.Contains("[StageSelectFrame]", output);
        Assert.Contains("Normal (Selected) [tap]", output);
        // The start reply loads the stage's scene: the HUD with the deck's waiting heroes (levels 18 and 15).
        Assert.Contains("[DungeonHUD]", output);
        Assert.Contains("StartText \"Stage Start!\"", output);
        Assert.Contains("Level \"18\"", output);
        Assert.Contains("Level \"15\"", output);
    }

    /// <summary>The village to stage 101 (Forest Road, Normal) and its start.</summary>
    const string ToStage101 = "tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap ExploreButton;wait 30;"
        + "tap ExploreStageGroupItem(Clone);wait 10;tap StartButton;tap Yes;";

    [Fact]
    public void TheDeckClearsStage101AndTheResultShowsTheRewardScreen()
    {
        string output = RunStart(ToStage101 + "wait 1500;show;tap VillageButton;wait 400;show");
        // The last monster's death ends the stage: the end request goes out and its reply comes.
        Assert.Contains("[server] 38: replied", output);
        // The reward screen: the stage, the deck's actors, the clear time and the reply's gold.
        Assert.Contains("[StageRewardFrame]", output);
        Assert.Contains("Name \"Forest Road\"", output);
        Assert.Contains("Name \"Knight\"", output);
        Assert.Contains("Name \"Griffin\"", output);
        Assert.Contains("ClearTime \"00:00:", output);
        Assert.Contains("AcquireGold \"150\"", output);
        // Back to the village from the result.
        Assert.Contains("tapped VillageButton", output);
        Assert.Contains("[VillageHUD]", output);
    }

    [Fact]
    public void TheBossStageIsLostInAutoPlayAndTheLoseScreenShows()
    {
        // From stage 101's result to the next group (Forest Keeper, the golem boss); auto play
        // once the HUD takes touches; the team falls to the boss.
        string output = RunStart(ToStage101 + "wait 1500;tap NextButton;wait 60;show;tap StartButton;tap Yes;wait 400;"
            + "tap ToggleAutoButton;wait 10;show;wait 3000;show;tap RetryButton;wait 200;show");
        Assert.Contains("Name \"Forest Keeper (Boss)\"", output);
        Assert.Contains("ToggleAutoButton (Auto) [tap]", output);
        Assert.Contains("[StageRewardLoseFrame]", output);
        Assert.Contains("Lose \"Stage Failed\"", output);
        // A retry reopens the stage select for the same group.
        Assert.Contains("[StageReselectFrame]", output);
    }

    [Fact]
    public void TheAttackButtonMakesTheLeaderAttack()
    {
        // The boss stage on manual control: the leader (the Knight, the statistics' first row) stands
        // idle while the cardmons fight; a tap on the attack button is an attack once the golem is in
        // reach. The golem picks its targets at random and in some fights never comes to the Knight:
        // such a fight is tried again.
        string taps = string.Concat(Enumerable.Repeat(string.Concat(Enumerable.Repeat("tap AttackButton;wait 30;", 4)) + "show;", 10));
        for (int fight = 1; ; ++fight)
        {
            string output = RunStart("tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap ExploreButton;wait 30;"
                + "tap ExploreStageGroupItem(Clone)#2;wait 10;tap StartButton;tap Yes;wait 300;"
                + "tap SettingButton;tap BattleStatsCheckBox;tap CloseButton;show;" + taps);
            MatchCollection leader = Regex.Matches(output, "DamageView\\s+DungeonDamageItem\\(Clone\\)\\s+Icon\\s+ValueCurrent \"([0-9]*)\"");
            Assert.True(leader.Count > 1, output);
            Assert.Equal("", leader[0].Groups[1].Value);
            if (leader.Cast<Match>().Any(row => row.Groups[1].Value != "") || fight == 4)
            {
                Assert.Contains(leader.Cast<Match>(), row => row.Groups[1].Value != "");
                return;
            }
        }
    }

    [Fact]
    public void AStageThatOpensARaidShowsTheRaidNoticeAndGoesOnToTheVillage()
    {
        // The STAGE_END reply of RaidOpeningStage.json opens Hero's raid: the reward's Village
        // button shows the raid notice first, and its close goes on to the village.
        string output = TheStart.RunAs("RaidOpeningStage.json", ToStage101 + "wait 1500;tap VillageButton;wait 150;show;"
            + "tap RaidHappenFrame/CloseButton;wait 400;show");
        int notice = output.IndexOf("[RaidHappenFrame]", StringComparison.Ordinal);
        Assert.True(notice > 0, output);
        Assert.Contains("Discoverer \"Hero\"", output.Substring(notice));
        Assert.Contains("[VillageHUD]", output.Substring(output.IndexOf("tapped CloseButton", notice, StringComparison.Ordinal)));
    }

    [Fact]
    public void ATapOnTheGroundOrAMonsterReachesTheScene()
    {
        // A tap on no UI is a ray into the scene: the ground, or the leader the camera follows.
        string output = RunStart(ToStage101 + "wait 250;tap 640 300;tap @knight_character;show");
        Assert.Contains("tapped (640, 300)", output);
        Assert.Contains("tapped knight_character at (", output);
    }

    [Fact]
    public void TheTimeEventFromTheHudRunsItsStageToTheEventsResultScreen()
    {
        // The data file names a running event (preset 1): the HUD's Event button lists its stages.
        string output = RunStart("tap LoginButton;wait 1500;tap CloseButton;tap CloseButton;tap TimeEventButton;wait 10;show;"
            + "tap TimeEventMapItem(Clone);wait 5;tap Yes;wait 1500;show");
        Assert.Contains("[TimeEventFrame]", output);
        Assert.Contains("TitleNameID \"Christmas Event\"", output);
        Assert.Contains("NameID \"Snowy Village\"", output);
        // Stage 1001 starts and ends; an event stage's result is StageRewardFrame02.
        Assert.Contains("[server] 38: replied", output);
        Assert.Contains("[StageRewardFrame02]", output);
        Assert.Contains("Name \"Snowy Village\"", output);
    }

    [Fact]
    public void TheOptionsPauseTheStageTheirCloseResumesItAndTheStatisticsSwitchToHeals()
    {
        string output = RunStart(ToStage101 + "wait 100;tap SettingButton;wait 300;show;tap BattleStatsCheckBox;tap CloseButton;"
            + "wait 1;show;tap ChangeModeButton;wait 1;show;wait 1500;show");
        int paused = output.IndexOf("tapped SettingButton", StringComparison.Ordinal);
        int resumed = output.IndexOf("tapped CloseButton", paused, StringComparison.Ordinal);
        int switched = output.IndexOf("tapped ChangeModeButton", resumed, StringComparison.Ordinal);
        Assert.True(paused > 0 && resumed > paused && switched > resumed, output);
        // Nothing moves while the options are open: the stage ends only after their close.
        Assert.Contains("[OptionFrame]", output.Substring(paused, resumed - paused));
        Assert.True(output.IndexOf("[server] 38: replied", StringComparison.Ordinal) > resumed);
        Assert.Contains("[StageRewardFrame]", output.Substring(resumed));
        // The battle stats option shows the team's damage; the switch shows its heals (none yet).
        string damage = output.Substring(resumed, switched - resumed);
        Assert.Contains("StatisticsFrame", damage);
        Assert.Matches("ValueCurrent \"[1-9][0-9]*\"", damage);
        string heals = output.Substring(switched, output.IndexOf("[StageRewardFrame]", switched, StringComparison.Ordinal) - switched);
        Assert.Contains("StatisticsFrame", heals);
        Assert.DoesNotMatch("ValueCurrent \"[1-9][0-9]*\"", heals);
    }
}
