using Xunit;

/// <summary>The PVP, colosseum, world boss and raid screens the village HUD opens, on the console.</summary>
public class ModeTests
{
    [Fact]
    public void ThePvpScreenShowsThePlayersTeamAndTheRanking()
    {
        // The ranking opens from inside the PvP frame after its info reply.
        string output = VillageTests.FromTheVillage("tap PvPButton;wait 30;show;tap RankingButton;wait 30;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.PVP_NORMAL_INFO + ": replied", output);
        Assert.Contains("[PVPFrame]", output);
        Assert.Contains("Point \"1320\"", output);
        Assert.Contains("Name \"Knight\"", output);
        Assert.Contains("[PVPRankingFrame]", output);
        Assert.Contains("Nickname \"Tamsin\"", output);
    }

    [Fact]
    public void TheColosseumShowsTheSeasonTheDeckAndTheRanking()
    {
        // The colosseum frame is shown before its ranking request is sent.
        string output = VillageTests.FromTheVillage("tap ColosseumButton;wait 30;show;tap RankingButton;wait 30;show");

        Assert.Contains("[ColosseumFrame]", output);
        Assert.Contains("Score \"1450\"", output);
        Assert.Contains("ElementCount \"2\"", output);
        Assert.Contains("Name \"Knight's Guard\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.PVP_EVENT_RANKING_LIST + ": replied", output);
        Assert.Contains("[ColosseumRankingFrame]", output);
        Assert.Contains("PVPPoint \"2600\"", output);
    }

    [Fact]
    public void TheWorldBossShowsTheLiveBossAndItsRanking()
    {
        // One show after the boss info loads lists the boss, the challenge count and the ranking
        // damage.
        string output = VillageTests.FromTheVillage("tap WorldBossButton;wait 30;show");

        Assert.Contains("[WorldBossFrame]", output);
        Assert.Contains("ChallengeCount \"#ff0000#2/3\"", output);
        Assert.Contains("NameText \"Nyx\"", output);
        Assert.Contains("DamageText \"85000\"", output);
    }

    [Fact]
    public void ARaidOfTheListOpensItsDetail()
    {
        // The first raid item opens its detail through a WORLD_RAID_INFO request.
        string output = VillageTests.FromTheVillage("tap RaidButton;wait 30;show;tap RaidItem(Clone)#1;wait 30;show");

        Assert.Contains("[RaidFrame]", output);
        Assert.Contains("Discoverer \"Sera\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.WORLD_RAID_INFO + ": replied", output);
        Assert.Contains("[RaidDetailInfoFrame]", output);
        Assert.Contains("Damage \"120000\"", output);
    }

    [Fact]
    public void AWorldBossFightEndsAtItsTimeWithItsResult()
    {
        // The long wait lets the fight run to its time limit, so the end request and the result
        // follow on their own.
        string output = VillageTests.FromTheVillage("tap WorldBossButton;wait 30;tap StartButton;tap Yes;wait 2200;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.WORLDBOSS_START + ": replied", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.WORLDBOSS_END + ": replied", output);
        Assert.Contains("[WorldBossResult]", output);
        Assert.Contains("TotalScoreText \"97000\"", output);
    }

    [Fact]
    public void APvpFightInAutoModeEndsWithItsResult()
    {
        // The second SearchButton tap starts the match after the opponent is shown; the auto
        // toggle then lets it finish unattended.
        string output = VillageTests.FromTheVillage("tap PvPButton;wait 30;tap SearchButton;tap Yes;wait 30;show;tap SearchButton;wait 300;show;" +
            "tap ToggleAutoButton;wait 5000;show");

        Assert.Contains("EnemyNickname \"Tamsin\"", output);
        Assert.Contains("[DeckPvPHUD]", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.PVP_NORMAL_END + ": replied", output);
        Assert.Contains("[PVPResultFrame]", output);
    }
}
