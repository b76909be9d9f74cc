using System;
using Xunit;

/// <summary>The guild defense from the guild screen's StartDefense, on the console.</summary>
public class GuildDefenseTests
{
    /// <summary>
    /// Prefix for every test: it opens the guild screen, then the defense screen, with 30 frames
    /// after each for the server's reply.
    /// </summary>
    const string Lobby = "tap GuildButton;wait 30;tap StartDefense;wait 30;";

    [Fact]
    public void TheRankingsListGuildsAndMembersAndAMembersCardOpens()
    {
        // Closing and reopening the ranking before tapping the fifth record opens that member's
        // card through a FRIEND_CARD_INFO request.
        string output = VillageTests.FromTheVillage(Lobby + "show;tap RankingButton;wait 30;show;" +
            "tap PrevRankingButton;wait 30;show;tap CloseButton;tap RankingButton;wait 30;tap GuildDefenseRecordItem(Clone)#5;wait 30;show");

        Assert.Contains("[GuildDefenseFrame]", output);
        Assert.Contains("ArenaName \"Guild Gate\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_DEFENSE_MEMBER_RECORD + ": replied", output);
        Assert.Contains("[GuildDefenseRankingFrame]", output);
        // 18000 comes from the current ranking, and 51000 below from the previous one.
        Assert.Contains("DamageText \"18000\"", output);
        Assert.Contains("[GuildDefensePrevRankingFrame]", output);
        Assert.Contains("DamageText \"51000\"", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.FRIEND_CARD_INFO + ": replied", output);
        Assert.Contains("[FriendDeckFrame]", output);
    }

    [Fact]
    public void TheRewardsListTheGuildsAndTheMembers()
    {
        string output = VillageTests.FromTheVillage(Lobby + "tap RewardButton;wait 30;show");

        Assert.Contains("[GuildDefenseRewardFrame]", output);
        Assert.Contains("RewardRange \"Rank 2 - 3\"", output);
        Assert.Contains("Description \"30000 gold\"", output);
        Assert.Contains("Desc \"Cubic\"", output);
        Assert.Contains("ItemCount \"20000\"", output);
    }

    [Fact]
    public void AnAutoFightClearsTheThreeWavesThenTheResultGoesBackToTheVillage()
    {
        // The 1100-frame wait gives the auto fight time to clear all three waves before the result
        // screen is shown.
        string output = VillageTests.FromTheVillage(Lobby + "tap AttackButton;wait 200;tap ToggleAutoButton;wait 300;show;" +
            "wait 1100;show;tap CloseButton;wait 400;show");

        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_DEFENSE_START + ": replied", output);
        Assert.Contains("[GuildDefenseHUD]", output);
        Assert.Contains("ToggleAutoButton (Auto)", output);
        Assert.Contains("[server] " + (int)MR_PROTOCOL.GUILD_DEFENSE_END + ": replied", output);
        Assert.Contains("[GuildDefenseResultFrame]", output);
        Assert.Contains("WaveCount \"3\"", output);
        Assert.Contains("Score \"8300\"", output);
        // The earlier show lists the defense HUD, so only the output after the last close tap
        // shows whether the village replaced it.
        string back = output.Substring(output.LastIndexOf("tapped CloseButton", StringComparison.Ordinal));
        Assert.Contains("[VillageHUD]", back);
        Assert.DoesNotContain("[GuildDefenseHUD]", back);
    }
}
